namespace Nova.Correct.PolynomialChroma
{
    /// <summary>
    /// 多项式色度校正（模组校正管理类持有一个实例）
    /// </summary>
    public class PolynomialChroma
    {
    }
}
