using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.BaseData.Domain.IServices.BI
{
    /// <summary>
    /// BI 统计服务
    /// </summary>
    public interface IBIService : IDomainService
    {
        /// <summary>
        /// 条件时间段（Parameter1 至 Parameter2，缺省不限）内创建的未删除任务
        /// </summary>
        List<T_BI_NOTIFICATION_TASK_NEW> GetBIOutputTeportViewsByTime(BIFilter filter);
    }
}
