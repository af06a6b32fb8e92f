namespace Nova.Database
{
    /// <summary>
    /// 箱体测量值与目标值所属的校正模式（与Nova.Correct.Application.CorrectModeType不同）
    /// </summary>
    public enum CorrectModeType
    {
        /// <summary>
        /// Stored by member name through ToString, so renaming a member changes the stored values.
        /// </summary>
        Normal,
        SMG,
        RDDI,
    }
}
