/*
 * Gives display features a shared reporting period, the current calendar year, and a status
 * summary of one kind of notification task in that period, read directly from the EF context
 * behind the registered unit of work.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.COM
{
    /// <summary>
    /// 平台展示功能的公共部分：统计期间（本年）与工单汇总
    /// </summary>
    public static class CommonController
    {
        /// <summary>
        /// 工单类型（NOTICE_TYPE）
        /// </summary>
        public enum NOTICE_TYPE_EMUN
        {
            /// <summary>任务通知</summary>
            NOTICE = 0,
            /// <summary>考勤</summary>
            CHECK = 1,
        }

        /// <summary>
        /// 统计期间开始：本年一月一日
        /// </summary>
        public static DateTime BeginDate => new DateTime(DateTime.Now.Year, 1, 1);

        /// <summary>
        /// 统计期间结束：本年最后一刻
        /// </summary>
        public static DateTime EndDate => BeginDate.AddYears(1).AddSeconds(-1);

        /// <summary>
        /// 工单汇总
        /// </summary>
        public class TaskSummary
        {
            /// <summary>总数</summary>
            public int All { get; set; }
            /// <summary>提交（未办）数</summary>
            public int Submit { get; set; }
            /// <summary>接收（超时办理）数</summary>
            public int Receive { get; set; }
            /// <summary>待办数</summary>
            public int Hold { get; set; }
            /// <summary>超时待办数</summary>
            public int OverDueHold { get; set; }
            /// <summary>完成数</summary>
            public int Finish { get; set; }
        }

        /// <summary>
        /// 统计期间内某类工单的汇总，状态的归类与"工单办理情况"相同
        /// </summary>
        public static TaskSummary task_bi(NOTICE_TYPE_EMUN type)
        {
            // The unit of work is cast to EfDbContext, so this throws InvalidCastException if the
            // registered implementation is another type.
            var context = (EfDbContext)ServiceLocator.Instance.GetService<IUnitOfWork>();
            // BeginDate and EndDate are recomputed from the current time on each read, and only
            // NOTICE_STATUS is loaded; the counts below run in memory over that list.
            var tasks = context.Set<T_BI_NOTIFICATION_TASK_NEW>()
                .Where(t => !t.IS_DELETED && t.NOTICE_TYPE == (int)type && t.CREATE_DATE >= BeginDate && t.CREATE_DATE <= EndDate)
                .Select(t => t.NOTICE_STATUS).ToList();
            // Statuses 1 and 2 count as finished and 2 also as received, while any other status
            // counts as held; statuses 0, 1, 2, 2 and 3 give All 5, Finish 3, Receive 2 and Hold
            // 2.
            return new TaskSummary
            {
                All = tasks.Count,
                Submit = tasks.Count(s => s == 0),
                Receive = tasks.Count(s => s == 2),
                Hold = tasks.Count(s => s != 1 && s != 2),
                OverDueHold = tasks.Count(s => s == 0),
                Finish = tasks.Count(s => s == 1 || s == 2),
            };
        }
    }
}
