namespace Nova.Correct.RegularCalibration
{
    /// <summary>
    /// 校正配置
    /// </summary>
    public class ConfigInfo
    {
        private bool _isUploadCoefSteady = false;

        /// <summary>
        /// true 循环上传系数，false 一次上传
        /// </summary>
        public bool IsUploadCoefSteady
        {
            get { return _isUploadCoefSteady; }
            set { _isUploadCoefSteady = value; }
        }
    }
}
