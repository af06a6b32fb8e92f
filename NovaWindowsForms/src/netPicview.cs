/*
 * Draws an image on a host Panel with zoom and pan. All view state lives in fields: the zoom, the
 * offset of the image's top-left corner and the mouse-press tracking. The class reacts only
 * through Panel events, which the constructor subscribes and Dispose removes. Setters and mouse
 * handlers change this state and call Repaint, which invalidates the Panel; Host_Paint then draws
 * the image at _offset scaled by _curZoom, plus an optional centred red box. A press moved by more
 * than CLICKMOVE pixels pans the image. A release of the same button without such movement zooms
 * by ZOOMSTEP about the click point and raises ZoomChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Nova.Windows.Forms
{
    /// <summary>
    /// 图像查看器：在宿主 Panel 上按缩放比例显示一幅图。
    /// 鼠标左键单击放大、右键单击缩小（以单击点为中心），按下左键或右键拖动可移动图像；
    /// 目标框宽高大于 0 时，在图像中央画红色目标框。
    /// </summary>
    public class netPicview : IDisposable
    {
        /// <summary>
        /// 用户用鼠标改变缩放比例后触发
        /// </summary>
        public delegate void ZoomChangedEventHandler(float curZoom);

        /// <summary>
        /// Raised only after a mouse click changes the zoom, not when CurZoom, MinZoom or MaxZoom
        /// is set from code.
        /// </summary>
        public event ZoomChangedEventHandler ZoomChanged;

        /// <summary>
        /// 单击一次的缩放倍数
        /// </summary>
        private const float ZOOMSTEP = 1.25f;

        /// <summary>
        /// 按下到抬起移动不超过该像素数时算单击，否则算拖动
        /// </summary>
        private const int CLICKMOVE = 3;

        private Panel _host;
        private Image _image;
        /// <summary>
        /// Drawn size is the image size times this value; it starts at 1 and is kept inside the
        /// min/max range by Clamp.
        /// </summary>
        private float _curZoom = 1f;
        private float _minZoom = 0.01f;
        private float _maxZoom = 100f;
        private PointF _offset = PointF.Empty; //图像左上角在 Panel 中的位置
        private int _targetWidth = 0;
        private int _targetHeight = 0;

        /// <summary>
        /// None means no tracked press, so MouseMove does nothing and MouseUp cannot zoom.
        /// </summary>
        private MouseButtons _downButton = MouseButtons.None;
        private Point _downPoint;
        /// <summary>
        /// The pan is computed from the offset at press time plus the total mouse movement, not by
        /// adding small steps.
        /// </summary>
        private PointF _downOffset;
        private bool _isDragging = false;

        /// <param name="host">显示图像的 Panel</param>
        /// <param name="image">开始显示的图像，可为 null</param>
        public netPicview(Panel host, Image image)
        {
            // host is dereferenced at once, so it must not be null.
            _host = host;
            _host.Paint += Host_Paint;
            _host.MouseDown += Host_MouseDown;
            _host.MouseMove += Host_MouseMove;
            _host.MouseUp += Host_MouseUp;
            _host.Resize += Host_Resize;
            // Set after subscribing, so CenterImage already uses this Panel's client size.
            this.Image = image;
        }

        /// <summary>
        /// 当前缩放比例（1 为原始大小），限制在 MinZoom～MaxZoom 之间，以 Panel 中心为缩放中心
        /// </summary>
        public float CurZoom
        {
            set
            {
                // ZoomAt returns early when the clamped value equals the current zoom, so there is
                // no repaint then.
                ZoomAt(Clamp(value), new PointF(_host.ClientSize.Width / 2f, _host.ClientSize.Height / 2f));
            }
        }

        /// <summary>
        /// 最小缩放比例
        /// </summary>
        public float MinZoom
        {
            set
            {
                _minZoom = value;
                // Reapplying the current zoom pulls it into the new range; at zoom 5, setting
                // MaxZoom to 2 zooms to 2 about the Panel centre.
                this.CurZoom = _curZoom;
            }
        }

        /// <summary>
        /// 最大缩放比例
        /// </summary>
        public float MaxZoom
        {
            set
            {
                _maxZoom = value;
                this.CurZoom = _curZoom;
            }
        }

        /// <summary>
        /// 显示的图像；尺寸与上一幅相同时保持位置，否则居中显示；null 清空
        /// </summary>
        public Image Image
        {
            set
            {
                // A null on either side counts as a new size; centring keeps the current zoom, so
                // a new picture is not fitted to the Panel.
                bool isNewSize = value == null || _image == null || value.Size != _image.Size;
                _image = value;
                if (isNewSize)
                {
                    CenterImage();
                }
                Repaint();
            }
        }

        /// <summary>
        /// 目标框宽（图像像素），0 不画
        /// </summary>
        public int TargetWidth
        {
            set
            {
                _targetWidth = value;
                Repaint();
            }
        }

        /// <summary>
        /// 目标框高（图像像素），0 不画
        /// </summary>
        public int TargetHeight
        {
            set
            {
                _targetHeight = value;
                Repaint();
            }
        }

        /// <summary>
        /// 与宿主 Panel 脱开，不再显示图像
        /// </summary>
        public void Dispose()
        {
            // A second call returns here; the Panel and the Image object themselves are not
            // disposed.
            if (_host == null)
            {
                return;
            }
            _host.Paint -= Host_Paint;
            _host.MouseDown -= Host_MouseDown;
            _host.MouseMove -= Host_MouseMove;
            _host.MouseUp -= Host_MouseUp;
            _host.Resize -= Host_Resize;
            _image = null;
            _host = null;
        }

        private float Clamp(float zoom)
        {
            // The outer Max wins, so with MinZoom 3 and MaxZoom 2 every value clamps to 3.
            return Math.Max(_minZoom, Math.Min(_maxZoom, zoom));
        }

        /// <summary>
        /// 改变缩放比例，使 Panel 上的点 center 下的图像位置不动
        /// </summary>
        private void ZoomAt(float zoom, PointF center)
        {
            // Also stops after Dispose, when _host is null.
            if (_host == null || zoom == _curZoom)
            {
                return;
            }
            // Keeps the image point under center fixed; at center.X 100, offset.X 20 and zoom 1→2,
            // the new offset is 100 - 80*2 = -60, and image pixel 80 still lands at 100.
            _offset = new PointF(center.X - (center.X - _offset.X) * zoom / _curZoom,
                center.Y - (center.Y - _offset.Y) * zoom / _curZoom);
            _curZoom = zoom;
            Repaint();
        }

        private void CenterImage()
        {
            if (_host == null || _image == null)
            {
                return;
            }
            // For Panel width 400 and a 200-pixel image at zoom 1.25 (250 wide), offset.X =
            // (400-250)/2 = 75; it is negative when the image is larger than the Panel.
            _offset = new PointF((_host.ClientSize.Width - _image.Width * _curZoom) / 2f,
                (_host.ClientSize.Height - _image.Height * _curZoom) / 2f);
        }

        private void Repaint()
        {
            // No-op after Dispose or once the Panel is disposed.
            if (_host != null && !_host.IsDisposed)
            {
                _host.Invalidate();
            }
        }

        private void Host_Paint(object sender, PaintEventArgs e)
        {
            if (_image == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            // 放大时按像素显示，缩小时平滑
            g.InterpolationMode = _curZoom >= 1f ? InterpolationMode.NearestNeighbor : InterpolationMode.Bilinear;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            RectangleF dest = new RectangleF(_offset.X, _offset.Y, _image.Width * _curZoom, _image.Height * _curZoom);
            g.DrawImage(_image, dest);

            // The box is measured in image pixels and centred on the drawn image; for a 400x300
            // image at (0,0), zoom 2 and target 100x50, it is 200x100 at (300,250).
            if (_targetWidth > 0 && _targetHeight > 0)
            {
                float w = _targetWidth * _curZoom;
                float h = _targetHeight * _curZoom;
                using (Pen pen = new Pen(Color.Red, 2f))
                {
                    g.DrawRectangle(pen, dest.X + (dest.Width - w) / 2f, dest.Y + (dest.Height - h) / 2f, w, h);
                }
            }
        }

        private void Host_MouseDown(object sender, MouseEventArgs e)
        {
            // Other buttons leave any earlier press state as it was.
            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
            {
                return;
            }
            _downButton = e.Button;
            _downPoint = e.Location;
            _downOffset = _offset;
            _isDragging = false;
        }

        private void Host_MouseMove(object sender, MouseEventArgs e)
        {
            if (_downButton == MouseButtons.None)
            {
                return;
            }
            // More than 3 pixels on either axis starts a drag; it stays a drag until the next
            // press even if the mouse returns.
            if (Math.Abs(e.X - _downPoint.X) > CLICKMOVE || Math.Abs(e.Y - _downPoint.Y) > CLICKMOVE)
            {
                _isDragging = true;
            }
            if (_isDragging)
            {
                _offset = new PointF(_downOffset.X + e.X - _downPoint.X, _downOffset.Y + e.Y - _downPoint.Y);
                Repaint();
            }
        }

        private void Host_MouseUp(object sender, MouseEventArgs e)
        {
            // Cleared before the checks, so any release ends tracking.
            MouseButtons button = _downButton;
            _downButton = MouseButtons.None;
            // No zoom when a different button is released, after a drag, or with no image.
            if (button != e.Button || _isDragging || _image == null)
            {
                return;
            }
            // From zoom 1, a left click gives 1.25 and a right click gives 0.8, then the result is
            // clamped.
            float zoom = Clamp(button == MouseButtons.Left ? _curZoom * ZOOMSTEP : _curZoom / ZOOMSTEP);
            // Already at a limit: no repaint and no ZoomChanged.
            if (zoom == _curZoom)
            {
                return;
            }
            ZoomAt(zoom, e.Location);
            if (ZoomChanged != null)
            {
                ZoomChanged(_curZoom);
            }
        }

        private void Host_Resize(object sender, EventArgs e)
        {
            // Resize only repaints; the offset is kept, so the image is not recentred.
            Repaint();
        }
    }
}
