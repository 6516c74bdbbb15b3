namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// FlowLoadResult
    /// </summary>
    public class FlowLoadResult
    {
    }
}
