namespace Nova.Correct.Application
{
    /// <summary>
    /// 程序全局数据
    /// </summary>
    public static class PublicData
    {
        /// <summary>
        /// This starts true, so controller settings apply until something sets it to false.
        /// </summary>
        private static bool _isEnable = true;

        /// <summary>
        /// 采集每张图前是否按采集参数设置控制器的校正开关与模式（默认是）
        /// </summary>
        public static bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; }
        }
    }
}
