/*
 * Provides BI queries. One returns notification tasks within an optional creation window. The
 * other builds a briefing that lists notification tasks of users in a department, or of all users
 * for the head office, with each task's user and department names.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.BI;
using System.Threading.Tasks;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.SC.WebApi.Controllers.Api.BIController;

namespace NORNEZA.BaseData.Services.Services.BI
{
    /// <summary>
    /// BI 统计服务
    /// </summary>
    public class BIService : DomainServiceBase, IBIService
    {
        public List<T_BI_NOTIFICATION_TASK_NEW> GetBIOutputTeportViewsByTime(BIFilter filter)
        {
            // An empty Parameter1 or Parameter2 leaves that end of the window open. Other text
            // goes through Convert.ToDateTime, which throws if it is not a date.
            DateTime? start = string.IsNullOrEmpty(filter.Parameter1) ? null : Convert.ToDateTime(filter.Parameter1);
            DateTime? end = string.IsNullOrEmpty(filter.Parameter2) ? null : Convert.ToDateTime(filter.Parameter2);
            return CommonService.GetEntities<T_BI_NOTIFICATION_TASK_NEW>(t => !t.IS_DELETED && (start == null || t.CREATE_DATE >= start) && (end == null || t.CREATE_DATE <= end), filter, false).ToList();
        }

        public Task<BriefingStatistics> GetBriefingStatisticsAsync(DateTime createStart, DateTime createEnd, DateTime endStart, DateTime endEnd,
            string departCode, bool isHeadOffice, bool includeFinished)
        {
            // For the head office every user is loaded. Otherwise only users whose department code
            // starts with departCode are loaded, so codes that extend departCode also match.
            var users = CommonService.GetEntities<T_FM_USER>(t => isHeadOffice || t.Nav_Department.CODE.StartsWith(departCode), null, false, "Nav_Department").ToList();
            var userIds = users.Select(t => t.ID).ToList();
            // Unless includeFinished is set, only tasks in these three statuses are kept.
            var unfinished = new[] { (int)FMNoticeStatusEnum.未办理, (int)FMNoticeStatusEnum.Transferred, (int)FMNoticeStatusEnum.Requested };
            // DateTime.MinValue in any of the four bounds means that bound is not applied.
            var tasks = CommonService.GetEntities<T_FM_NOTIFICATION_TASK>(t => !t.IS_DELETED && userIds.Contains(t.USER_ID)
                && (includeFinished || unfinished.Contains(t.NOTICE_STATUS))
                && (createStart == DateTime.MinValue || t.CREATE_TIME >= createStart) && (createEnd == DateTime.MinValue || t.CREATE_TIME <= createEnd)
                && (endStart == DateTime.MinValue || t.TASK_ENDDT >= endStart) && (endEnd == DateTime.MinValue || t.TASK_ENDDT <= endEnd), null, false).ToList();
            var result = new BriefingStatistics();
            // User and department names are looked up in the loaded user list. A task whose user
            // is missing gets null names.
            result.formAnalysis.AddRange(tasks.Select(t => new UnFinishInfo
            {
                NAME = t.NOTICE_TITLE,
                CREATE_NAME = users.FirstOrDefault(m => m.ID == t.USER_ID)?.NAME,
                DEPARTMENT_NAME = users.FirstOrDefault(m => m.ID == t.USER_ID)?.Nav_Department?.NAME,
                CREATE_TIME = t.CREATE_TIME,
                TASK_STARTDT = t.TASK_STARTDT,
                TASK_ENDDT = t.TASK_ENDDT,
                TASK_DT = t.TASK_DT,
                STATUS_NAME = Enum.GetName(typeof(FMNoticeStatusEnum), t.NOTICE_STATUS)
            }));
            // The work is done synchronously, so the task is already complete when returned.
            return Task.FromResult(result);
        }
    }
}
