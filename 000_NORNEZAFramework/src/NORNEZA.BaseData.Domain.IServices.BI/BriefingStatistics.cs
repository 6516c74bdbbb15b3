using NORNEZA.SC.WebApi.Controllers.Api.BIController;

namespace NORNEZA.BaseData.Domain.IServices.BI
{
    /// <summary>
    /// 简报统计
    /// </summary>
    public class BriefingStatistics
    {
        /// <summary>
        /// 未完成的表单任务
        /// </summary>
        public List<UnFinishInfo> formAnalysis { get; set; } = new List<UnFinishInfo>();
    }
}
