using System;

namespace Nova.Correct.Application
{
    /// <summary>
    /// 步骤开始
    /// </summary>
    public delegate void CurrentStepStartEventHandler(object sender, CurrentStepStartEventArgs e);

    /// <summary>
    /// 步骤结束
    /// </summary>
    public delegate void CurrentStepEndEventHandler(object sender, CurrentStepEndEventArgs e);

    /// <summary>
    /// 步骤开始事件参数
    /// </summary>
    public class CurrentStepStartEventArgs : EventArgs
    {
        private StepsType _stepType;

        /// <summary>
        /// The step type is set only here and has no setter, so every handler sees the same value.
        /// </summary>
        public CurrentStepStartEventArgs(StepsType stepType)
        {
            _stepType = stepType;
        }

        public StepsType StepType
        {
            get { return _stepType; }
        }
    }

    /// <summary>
    /// 步骤结束事件参数：ErrType 为 0 表示成功，否则为错误码
    /// </summary>
    public class CurrentStepEndEventArgs : EventArgs
    {
        private StepsType _stepType;
        private uint _errType;

        /// <summary>
        /// An errType of 0 means success. Any other value is stored as the error code without
        /// checking.
        /// </summary>
        public CurrentStepEndEventArgs(StepsType stepType, uint errType)
        {
            _stepType = stepType;
            _errType = errType;
        }

        public StepsType StepType
        {
            get { return _stepType; }
        }

        public uint ErrType
        {
            get { return _errType; }
        }
    }
}
