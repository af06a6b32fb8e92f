/*
 * Groups the red, green and blue LedCameraPro settings. Each is created with the object and
 * exposed read-only, so the properties are never null and callers edit the settings in place
 * rather than replacing them.
 */
namespace Nova.Correct.Base
{
    /// <summary>
    /// 红、绿、蓝三色拍照参数
    /// </summary>
    public class RGBCameraPro
    {
        private LedCameraPro _rLed = new LedCameraPro();
        private LedCameraPro _gLed = new LedCameraPro();
        private LedCameraPro _bLed = new LedCameraPro();

        /// <summary>
        /// 红色
        /// </summary>
        public LedCameraPro RLed
        {
            get { return _rLed; }
        }

        /// <summary>
        /// 绿色
        /// </summary>
        public LedCameraPro GLed
        {
            get { return _gLed; }
        }

        /// <summary>
        /// 蓝色
        /// </summary>
        public LedCameraPro BLed
        {
            get { return _bLed; }
        }
    }
}
