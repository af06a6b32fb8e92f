/*
 * Holds one colour's display brightness and camera exposure settings. Brightness and exposure each
 * have one value for the normal/Y filter and one each for the X and Z filters. Exposure, aperture
 * and ISO are kept as text, and every value starts at a fixed default and can be changed freely.
 */
namespace Nova.Correct.Base
{
    /// <summary>
    /// 单色拍照参数：显示亮度（0~100）与曝光时间（毫秒，文本），正常/Y 滤片与 X、Z 滤片各一组
    /// </summary>
    public class LedCameraPro
    {
        /// <summary>
        /// All three brightness values default to 100, the top of the 0~100 range.
        /// </summary>
        private int _lum = 100;
        private int _xLum = 100;
        private int _zLum = 100;
        /// <summary>
        /// The exposure defaults are the text "100", meaning 100 ms under the property
        /// descriptions.
        /// </summary>
        private string _tv = "100";
        private string _xTv = "100";
        private string _zTv = "100";
        /// <summary>
        /// Aperture and ISO have one value each, shared by all three filters.
        /// </summary>
        private string _av = "8";
        private string _iso = "100";

        /// <summary>
        /// 显示亮度
        /// </summary>
        public int lum
        {
            get { return _lum; }
            set { _lum = value; }
        }

        /// <summary>
        /// X滤片时的显示亮度
        /// </summary>
        public int XLum
        {
            get { return _xLum; }
            set { _xLum = value; }
        }

        /// <summary>
        /// Z滤片时的显示亮度
        /// </summary>
        public int ZLum
        {
            get { return _zLum; }
            set { _zLum = value; }
        }

        /// <summary>
        /// 曝光时间（毫秒）
        /// </summary>
        public string Tv
        {
            get { return _tv; }
            set { _tv = value; }
        }

        /// <summary>
        /// X滤片时的曝光时间（毫秒）
        /// </summary>
        public string XTv
        {
            get { return _xTv; }
            set { _xTv = value; }
        }

        /// <summary>
        /// Z滤片时的曝光时间（毫秒）
        /// </summary>
        public string ZTv
        {
            get { return _zTv; }
            set { _zTv = value; }
        }

        /// <summary>
        /// 光圈
        /// </summary>
        public string Av
        {
            get { return _av; }
            set { _av = value; }
        }

        /// <summary>
        /// 感光度
        /// </summary>
        public string Iso
        {
            get { return _iso; }
            set { _iso = value; }
        }
    }
}
