using System;

namespace Nova.Correct.Application
{
    /// <summary>
    /// 定义了步骤调度器的作用对象
    /// </summary>
    public class StepInfo
    {
        /// <summary>
        /// Used only for the trace messages before and after a step runs, so it must not be null.
        /// </summary>
        public object StepValue;//步骤值
        public object StepParamValue;//参数
        public EventHandler StepProcedure;//步骤

    }
}
