namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// FlowResponse
    /// </summary>
    public class FlowResponse
    {
    }
}
