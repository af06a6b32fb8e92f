namespace Nova.Correct.Base
{
    /// <summary>
    /// 灯板间缝隙（暗线、亮线）的信息，随系数生成与单色采集分析传递
    /// </summary>
    public class GapInfo
    {
    }
}
