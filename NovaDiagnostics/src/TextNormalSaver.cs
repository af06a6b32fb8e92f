namespace Nova.Diagnostics
{
    /// <summary>
    /// 文本日志保存器（ErrMessageWrite.ErrWrite的类型）
    /// </summary>
    public class TextNormalSaver
    {
    }
}
