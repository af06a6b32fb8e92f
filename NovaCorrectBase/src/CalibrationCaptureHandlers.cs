using System;

namespace Nova.Correct.Base
{
    /// <summary>
    /// 温控结束（采集被温控中止）
    /// </summary>
    public delegate void CaptureTempratureEndEventHandler(object sender, EventArgs e);

    /// <summary>
    /// 采集已暂停
    /// </summary>
    public delegate void PauseOverEventHandler(object sender, EventArgs e);

    /// <summary>
    /// 采集已恢复
    /// </summary>
    public delegate void ReStartEventHandler(object sender, EventArgs e);
}
