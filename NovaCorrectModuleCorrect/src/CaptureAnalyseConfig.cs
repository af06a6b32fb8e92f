/*
 * Holds the ordered capture-and-analysis steps and a result per step type; the step list starts
 * null and must be assigned, while the result map starts empty and can be replaced through its
 * setter.
 */
using System;
using System.Collections.Generic;
using Nova.Correct.Application;
using Nova.Correct.Base;

namespace Nova.Correct.ModuleCorrect
{
    public class CaptureAnalyseConfig
    {
        /// <summary>
        /// 一个方向上的采集分析步骤
        /// </summary>
        private List<StepsType> _captureAnalyseStep;
        public List<StepsType> CaptureAnalyseStep
        {
            get { return _captureAnalyseStep; }
            set { _captureAnalyseStep = value; }
        }
        private Dictionary<StepsType, UInt32> _captureAnalyseResult = new Dictionary<StepsType, UInt32>();
        /// <summary>
        /// 采集分析结果
        /// </summary>
        public Dictionary<StepsType, UInt32> CaptureAnalyseResult
        {
            get { return _captureAnalyseResult; }
            set { _captureAnalyseResult = value; }
        }
    }
}
