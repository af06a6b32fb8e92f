namespace Nova.Correct.Application
{
    /// <summary>
    /// 步骤参数：AddSteps 按位置交给每个步骤的 StepInfo.StepParamValue
    /// </summary>
    public class StepParamValue
    {
    }
}
