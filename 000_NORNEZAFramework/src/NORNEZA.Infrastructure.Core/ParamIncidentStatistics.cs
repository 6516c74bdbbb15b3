namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 事件统计查询参数（查询串绑定）
    /// </summary>
    public class ParamIncidentStatistics
    {
    }
}
