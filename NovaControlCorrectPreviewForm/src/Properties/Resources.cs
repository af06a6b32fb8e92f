namespace Nova.Control.Correct.PreviewForm.Properties
{
    /// <summary>
    /// 预览窗体的资源（Resources.resx，嵌入名 Nova.Control.Correct.PreviewForm.Properties.Resources.resources）
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("Nova.Control.Correct.PreviewForm.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 灯点黏连图例
        /// </summary>
        internal static System.Drawing.Bitmap overlapped
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("overlapped");
            }
        }

        /// <summary>
        /// 灯点不黏连图例
        /// </summary>
        internal static System.Drawing.Bitmap notOverlapped
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("notOverlapped");
            }
        }
    }
}
