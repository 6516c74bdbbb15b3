namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 流程（接口模型）
    /// </summary>
    public class FlowMode
    {
    }
}
