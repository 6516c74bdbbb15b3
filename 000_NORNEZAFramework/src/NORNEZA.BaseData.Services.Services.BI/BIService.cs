using NORNEZA.BaseData.Domain.IServices.BI;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.BaseData.Services.Services.BI
{
    /// <summary>
    /// BI 统计服务
    /// </summary>
    public class BIService : DomainServiceBase, IBIService
    {
        public List<T_BI_NOTIFICATION_TASK_NEW> GetBIOutputTeportViewsByTime(BIFilter filter)
        {
            DateTime? start = string.IsNullOrEmpty(filter.Parameter1) ? null : Convert.ToDateTime(filter.Parameter1);
            DateTime? end = string.IsNullOrEmpty(filter.Parameter2) ? null : Convert.ToDateTime(filter.Parameter2);
            return CommonService.GetEntities<T_BI_NOTIFICATION_TASK_NEW>(t => !t.IS_DELETED && (start == null || t.CREATE_DATE >= start) && (end == null || t.CREATE_DATE <= end), filter, false).ToList();
        }
    }
}
