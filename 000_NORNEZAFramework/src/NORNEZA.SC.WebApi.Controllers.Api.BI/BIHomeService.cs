/*
 * Computes home-page statistics for a list of departments from hazard report contents and safety
 * checks. Each public method builds, through Scopes, the set of department IDs under each listed
 * department, loads the matching records once for the whole period, and counts them per department
 * in memory, so a parent's figures include its sub-departments. Rectification rows go through
 * CorrectType and CorrectRow.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// 首页统计：从隐患上报内容（T_BS_RISK_SUBMIT_CONTENT）与安全检查（T_BS_SAFE_CHECK）计算。
    /// 一个单位的数量含其下级单位的记录。
    /// </summary>
    public class BIHomeService : DomainServiceBase, IBIHomeService
    {
        /// <summary>
        /// This order fixes the row order per department in GetHomeCorrect and GetHomeCorrectYear;
        /// Percent is a computed row, not a result of CorrectType.
        /// </summary>
        private static readonly BSCorrectType[] CorrectTypes = { BSCorrectType.InTime, BSCorrectType.OutTime, BSCorrectType.NotCorrect, BSCorrectType.Percent };

        /// <summary>
        /// 每个单位及其下级单位的ID
        /// </summary>
        private Dictionary<Guid, HashSet<Guid>> Scopes(Guid? orgId, List<T_FM_DEPARTMENT> departments)
        {
            // All non-deleted departments are loaded once and searched in memory for each listed
            // department.
            var all = CommonService.GetEntities<T_FM_DEPARTMENT>(t => !t.IS_DELETED, new BaseFilter(orgId), false).ToList();
            var result = new Dictionary<Guid, HashSet<Guid>>();
            foreach (var dep in departments)
            {
                var ids = new HashSet<Guid> { dep.ID };
                var queue = new Queue<Guid>(ids);
                while (queue.Count > 0)
                {
                    var id = queue.Dequeue();
                    // ids.Add inside the filter both records each child and skips one already
                    // reached, so a cycle in PARENT_ID cannot loop forever; for A with child B and
                    // grandchild C the scope of A is {A, B, C}.
                    foreach (var child in all.Where(t => t.PARENT_ID == id && ids.Add(t.ID)))
                        queue.Enqueue(child.ID);
                }
                result[dep.ID] = ids;
            }
            return result;
        }

        private List<T_BS_RISK_SUBMIT_CONTENT> Risks(Guid? orgId, DateTime start)
            => CommonService.GetEntities<T_BS_RISK_SUBMIT_CONTENT>(t => !t.IS_DELETED && t.DEPARTMENT_ID != null && t.CREATE_TIME >= start, new BaseFilter(orgId), false).ToList();

        /// <summary>
        /// 隐患的整改类型：完成且不晚于期限为按期，晚于期限为超期，未完成为未整改
        /// </summary>
        private static BSCorrectType CorrectType(T_BS_RISK_SUBMIT_CONTENT t)
        {
            // Without a finish date the hazard counts as not rectified, whatever its deadline.
            if (!t.FINISH_DATE.HasValue)
                return BSCorrectType.NotCorrect;
            // A finish on or before LAST_DATE, or with no LAST_DATE at all, counts as on time; a
            // deadline on day 10 and a finish on day 12 gives OutTime.
            return t.LAST_DATE.HasValue && t.FINISH_DATE.Value > t.LAST_DATE.Value ? BSCorrectType.OutTime : BSCorrectType.InTime;
        }

        /// <summary>
        /// First throws if DataHelper finds no BSCorrectType member with this value, including when
        /// the enum itself is not found and the list is empty.
        /// </summary>
        private static string Label(BSCorrectType type) => DataHelper.GetEnum(nameof(BSCorrectType)).First(e => e.ID == (int)type).NAME;

        /// <summary>
        /// 一组隐患按整改类型的统计行；整改率为（按期+超期）/总数，无隐患为100
        /// </summary>
        private static T_BI_HOME_BSRISKREASON CorrectRow(T_FM_DEPARTMENT dep, BSCorrectType type, int year, int month, List<T_BS_RISK_SUBMIT_CONTENT> risks)
        {
            var row = new T_BI_HOME_BSRISKREASON { DEPARTMENT_ID = dep.ID, DEPARTMENTNAME = dep.NAME, YEAR = year, MONTH = month, SOURCEVAL = (int)type, SOURCENAME = Label(type) };
            if (type == BSCorrectType.Percent)
            {
                // The Percent row's COUNT is the finished hazards, on-time plus overdue; 3
                // finished out of 4 gives COUNT 3 and PERCENT 75.
                row.COUNT = risks.Count(t => t.FINISH_DATE.HasValue);
                row.PERCENT = risks.Count == 0 ? 100 : Math.Round(row.COUNT * 100M / risks.Count, 2);
            }
            else
                row.COUNT = risks.Count(t => CorrectType(t) == type);
            return row;
        }

        public IEnumerable<T_BI_HOME_BSRISKREASON> GetHomeReasons(Guid? orgId, List<T_FM_DEPARTMENT> departments)
        {
            var year = DateTime.Now.Year;
            var scopes = Scopes(orgId, departments);
            // Only reports with a description and a department inside some listed department's
            // scope take part in the ranking.
            var risks = Risks(orgId, new DateTime(year, 1, 1)).Where(t => t.DESCREPTION != null && scopes.Values.Any(s => s.Contains(t.DEPARTMENT_ID.Value))).ToList();
            // The five most frequent descriptions over all listed departments, ties broken by text
            // order; every department gets rows for the same five, numbered 1 to 5 in NUMS, even
            // where its count is zero.
            var reasons = risks.GroupBy(t => t.DESCREPTION).OrderByDescending(g => g.Count()).ThenBy(g => g.Key).Take(5).Select(g => g.Key).ToList();
            var result = new List<T_BI_HOME_BSRISKREASON>();
            foreach (var dep in departments)
            {
                for (var i = 0; i < reasons.Count; i++)
                {
                    result.Add(new T_BI_HOME_BSRISKREASON
                    {
                        YEAR = year,
                        DEPARTMENT_ID = dep.ID,
                        DEPARTMENTNAME = dep.NAME,
                        SOURCENAME = reasons[i],
                        NUMS = i + 1,
                        COUNT = risks.Count(t => t.DESCREPTION == reasons[i] && scopes[dep.ID].Contains(t.DEPARTMENT_ID.Value))
                    });
                }
            }
            return result;
        }

        public IEnumerable<T_BI_HOME_BSRISKREASON> GetHomeCorrect(Guid? orgId, List<T_FM_DEPARTMENT> departments, int monthCount, FMDepartmentType? departmentType = null)
        {
            if (departments == null)
            {
                // Without a department list, departments of the given type, or 公司 by default, are
                // used in NUM order.
                var type = (int)(departmentType ?? FMDepartmentType.公司);
                departments = CommonService.GetEntities<T_FM_DEPARTMENT>(t => !t.IS_DELETED && t.DEPARTMENT_TYPE == type, new BaseFilter(orgId), false).OrderBy(t => t.NUM).ToList();
            }
            var now = DateTime.Now;
            // The window starts on the first of the month monthCount months back; with monthCount
            // 2 and today in month M the loop yields M-2, M-1 and M, while a negative monthCount
            // yields no months.
            var start = new DateTime(now.Year, now.Month, 1).AddMonths(-monthCount);
            var scopes = Scopes(orgId, departments);
            var risks = Risks(orgId, start);
            var result = new List<T_BI_HOME_BSRISKREASON>();
            foreach (var dep in departments)
            {
                var depRisks = risks.Where(t => scopes[dep.ID].Contains(t.DEPARTMENT_ID.Value)).ToList();
                foreach (var type in CorrectTypes)
                {
                    for (var month = start; month <= now; month = month.AddMonths(1))
                    {
                        var monthRisks = depRisks.Where(t => t.CREATE_TIME.Value.Year == month.Year && t.CREATE_TIME.Value.Month == month.Month).ToList();
                        result.Add(CorrectRow(dep, type, month.Year, month.Month, monthRisks));
                    }
                }
            }
            return result;
        }

        public IEnumerable<T_BI_HOME_BSRISKREASON> GetHomeCorrectYear(Guid? orgId, List<T_FM_DEPARTMENT> departments)
        {
            var year = DateTime.Now.Year;
            var scopes = Scopes(orgId, departments);
            var risks = Risks(orgId, new DateTime(year, 1, 1));
            var result = new List<T_BI_HOME_BSRISKREASON>();
            foreach (var dep in departments)
            {
                var depRisks = risks.Where(t => scopes[dep.ID].Contains(t.DEPARTMENT_ID.Value)).ToList();
                // MONTH 0 marks these rows as covering the year from its first day.
                foreach (var type in CorrectTypes)
                    result.Add(CorrectRow(dep, type, year, 0, depRisks));
            }
            return result;
        }

        public IEnumerable<T_BI_HOME_BSRISKREASON> GetHomeCheckCountMonth(Guid? orgId, List<T_FM_DEPARTMENT> departments, int monthCount)
        {
            var now = DateTime.Now;
            var start = new DateTime(now.Year, now.Month, 1).AddMonths(-monthCount);
            var scopes = Scopes(orgId, departments);
            // Checks without type, department or time are left out, so the .Value reads below
            // cannot fail.
            var checks = CommonService.GetEntities<T_BS_SAFE_CHECK>(t => !t.IS_DELETED && t.CHECK_TYPE_ID != null && t.DEPARTMENTID != null && t.CHECKTIME >= start, new BaseFilter(orgId), false).ToList();
            var typeIds = checks.Select(t => t.CHECK_TYPE_ID.Value).Distinct().ToList();
            var types = CommonService.GetEntities<T_BS_CHECK_TYPE>(t => typeIds.Contains(t.ID), new BaseFilter(orgId), false).ToDictionary(t => t.ID, t => t.NAME);
            var result = new List<T_BI_HOME_BSRISKREASON>();
            foreach (var dep in departments)
            {
                // Only month and type pairs that have checks get a row, unlike GetHomeCorrect;
                // within a month, types keep the order in which they first appear in the loaded
                // checks.
                var groups = checks.Where(t => scopes[dep.ID].Contains(t.DEPARTMENTID.Value))
                    .GroupBy(t => new { t.CHECKTIME.Value.Year, t.CHECKTIME.Value.Month, TYPE = t.CHECK_TYPE_ID.Value })
                    .OrderBy(g => g.Key.Year).ThenBy(g => g.Key.Month);
                foreach (var g in groups)
                {
                    result.Add(new T_BI_HOME_BSRISKREASON
                    {
                        DEPARTMENT_ID = dep.ID,
                        DEPARTMENTNAME = dep.NAME,
                        YEAR = g.Key.Year,
                        MONTH = g.Key.Month,
                        SOURCEID = g.Key.TYPE,
                        SOURCENAME = types.TryGetValue(g.Key.TYPE, out var name) ? name : null,
                        COUNT = g.Count()
                    });
                }
            }
            return result;
        }
    }
}
