using NORNEZA.Infrastructure.Core;
using System.Threading.Tasks;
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

        /// <summary>
        /// 简报统计：创建时间（createStart 至 createEnd）与截止时间（endStart 至 endEnd）内的未完成任务
        /// （includeFinished 时含已完成），DateTime.MinValue 不限；非总部只取编码以 departCode 开头的部门
        /// </summary>
        Task<BriefingStatistics> GetBriefingStatisticsAsync(DateTime createStart, DateTime createEnd, DateTime endStart, DateTime endEnd,
            string departCode, bool isHeadOffice, bool includeFinished);
    }
}
