// Stand-in for the camera SDK's image information interface (namespace CameraCtrl), written from its
// callers (AreaLocationSelf, Form_Preview, ModuleCorrectManager); not the maker's code.
namespace CameraCtrl
{
    /// <summary>
    /// 相机图像信息
    /// </summary>
    public interface ICameraInfo
    {
        /// <summary>
        /// 图像宽（像素）
        /// </summary>
        int NImageWidth { get; }

        /// <summary>
        /// 图像高（像素）
        /// </summary>
        int NImageHeight { get; }
    }
}
