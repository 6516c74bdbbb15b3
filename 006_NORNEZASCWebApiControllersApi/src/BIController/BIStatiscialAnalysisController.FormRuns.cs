/*
 * Builds dashboard statistics over notification tasks for one organisation. GetFormRunDay and
 * GetFormRun load non-deleted tasks in a time window with one of three statuses. They attach each
 * task to the company and to its user's 部门/车间/班组 ancestry, using enabled users and departments.
 * They then count tasks per unit at the level chosen by filter.Keyword and return one row per unit
 * with totals and percentage rates. The two differ only in how the window is built: a start/end
 * pair capped at 32 days, or a month range parsed from one string. GetFormRunSix instead runs raw
 * SQL that counts this year's tasks per user name and status.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 看板统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 每日单据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetFormRunDay")]
        public JsonActionResult<List<T_BI_FORM_RUN_ANALYSIS>> GetFormRunDay([FromBody] KeywordFilter filter)
        {
            // Validation failures are thrown as exceptions inside the delegate passed to
            // SafeExecute rather than returned; the delegate's own result is the row list.
            return SafeExecute(() =>
            {
                // Parameter1 carries the start time and Parameter2 the end time; both are required
                // and are parsed with Convert.ToDateTime, which throws on a string it cannot
                // parse.
                if (string.IsNullOrEmpty(filter.Parameter1))
                {
                    throw new Exception("请先选择开始时间");
                }

                if (string.IsNullOrEmpty(filter.Parameter2))
                {
                    throw new Exception("请先选择结束时间");
                }

                DateTime startTime = Convert.ToDateTime(filter.Parameter1);
                DateTime endTime = Convert.ToDateTime(filter.Parameter2);
                // The span check compares calendar dates: for a start at 10:00 on day D, minDate
                // is midnight of day D+32, so an end on day D+32 passes and an end on day D+33
                // throws, whatever its time of day.
                DateTime minDate = startTime.AddDays(32).Date;
                if (minDate < endTime.Date)
                {
                    throw new Exception("查询时间不能超过32天!");
                }

                List<T_BI_FORM_RUN_ANALYSIS> listData = new List<T_BI_FORM_RUN_ANALYSIS>();
                BaseFilter baseFilter = new BaseFilter(filter.OrgId);
                // Data rules are bypassed, and SelectField lists only USER_ID, which drives the
                // user lookup, and NOTICE_STATUS, which drives the counts.
                baseFilter.IgnoreDataRule = true;
                baseFilter.SelectField = new List<string> { "USER_ID", "NOTICE_STATUS" };
                // An end with no time part would otherwise match only tasks created exactly at
                // midnight of that day; extending it to the last tick of the day makes the end
                // date inclusive, while an end that has a time is used as given.
                var queryEnd = endTime.TimeOfDay == TimeSpan.Zero ? endTime.AddDays(1).AddTicks(-1) : endTime;
                // Only the statuses 未办理, 已完成 and 已完成超时 are loaded, so the unfinished count later
                // computed as total minus the two completed counts equals the number of 未办理 tasks.
                var list = GetEntities<T_FM_NOTIFICATION_TASK>(t => t.IS_DELETED == false && t.CREATE_TIME >= startTime && t.CREATE_TIME <= queryEnd && (t.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理 || t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成 || t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时), baseFilter).ToList();
                var userIds = list.Select(t => t.USER_ID).Distinct().ToList();
                // Users come with Nav_Department so the switch can read each user's unit type and
                // parent id; both users and departments are limited to enabled records of the
                // organisation.
                var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == (int)FMEnableStatus.Enable, new BaseFilter(filter.OrgId), "Nav_Department");
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == (int)FMEnableStatus.Enable, new BaseFilter(filter.OrgId), "Nav_Parent");
                // With no matching tasks the empty listData is returned and no unit rows are
                // produced.
                if (list.Any())
                {
                    // The first enabled department of type 公司 is used as the company for every
                    // task; if there is none, DEPARTMENT_ID is not assigned here.
                    var company = departments.FirstOrDefault(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.公司);
                    foreach (var item in list)
                    {
                        // A task whose user is not among the enabled users keeps its department
                        // fields as loaded, so this loop attaches it to no unit.
                        var user = users.FirstOrDefault(t => t.ID == item.USER_ID);
                        if (user != null)
                        {
                            if (company != null)
                                item.DEPARTMENT_ID = company.ID;
                            // parent is the enabled department whose id equals the parent id of
                            // the user's unit; the 车间 and 班组 cases read from it.
                            var parent = departments.FirstOrDefault(t => t.ID == user.Nav_Department?.PARENT_ID);
                            // The user's unit type decides how the three level ids are filled. A
                            // 部门 user fills only the department level. A 车间 user fills the shop
                            // and takes the department from the parent. A 班组 user fills the class
                            // and takes shop and department from parent and grandparent, so a 班组 G
                            // under 车间 S under 部门 P yields DEPT=P, SHOP=S, CLASS=G. 公司 users clear
                            // all three; any other type, or a missing Nav_Department, leaves them
                            // as loaded.
                            switch (user.Nav_Department?.DEPARTMENT_TYPE)
                            {
                                case (int)FMDepartmentType.部门:
                                    {
                                        item.DEPT_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                        item.SHOP_DEPARTMENT_ID = null;
                                        item.CLASS_DEPARTMENT_ID = null;
                                        break;
                                    }
                                case (int)FMDepartmentType.车间:
                                    {
                                        item.DEPT_DEPARTMENT_ID = parent.ID;
                                        item.SHOP_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                        item.CLASS_DEPARTMENT_ID = null;
                                        break;
                                    }
                                case (int)FMDepartmentType.班组:
                                    {
                                        item.DEPT_DEPARTMENT_ID = parent.PARENT_ID;
                                        item.SHOP_DEPARTMENT_ID = parent.ID;
                                        item.CLASS_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                        break;
                                    }
                                case (int)FMDepartmentType.公司:
                                    {
                                        item.DEPT_DEPARTMENT_ID = null;
                                        item.SHOP_DEPARTMENT_ID = null;
                                        item.CLASS_DEPARTMENT_ID = null;
                                        break;
                                    }
                            }
                        }

                    }

                    // Tasks without a company id are dropped, and each remaining task is first
                    // labelled with the company name, which is the label the keyword "3" branch
                    // and unrecognised keywords keep.
                    list = list.Where(t => t.DEPARTMENT_ID.HasValue).ToList();
                    list.ForEach(m =>
                    {
                        m.DEPARTMENT_NAME = company?.NAME;
                    });
                    // shopList is the set of units that become output rows, ordered by parent id
                    // then NUM; it defaults to 班组 units and is replaced per keyword.
                    var shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.班组).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                    // Keyword picks the reporting level: "0" 部门, "1" 车间, "2" 班组, "3" 公司. Levels
                    // "0" to "2" drop tasks with no id at that level and relabel the rest with
                    // that unit's name; an empty keyword behaves like "2".
                    if (!string.IsNullOrEmpty(filter.Keyword))
                    {
                        switch (filter.Keyword.ToString())
                        {
                            case "0":
                                {
                                    list = list.Where(t => t.DEPT_DEPARTMENT_ID.HasValue).ToList();
                                    list.ForEach(m =>
                                    {
                                        m.DEPARTMENT_NAME = departments.FirstOrDefault(t => t.ID == m.DEPT_DEPARTMENT_ID)?.NAME;
                                    });
                                    shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.部门).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                                    break;
                                }
                            case "1":
                                {
                                    list = list.Where(t => t.SHOP_DEPARTMENT_ID.HasValue).ToList();
                                    list.ForEach(m =>
                                    {
                                        m.DEPARTMENT_NAME = departments.FirstOrDefault(t => t.ID == m.SHOP_DEPARTMENT_ID)?.NAME;
                                    });
                                    shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.车间).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                                    break;
                                }
                            case "2":
                                {
                                    list = list.Where(t => t.CLASS_DEPARTMENT_ID.HasValue).ToList();
                                    list.ForEach(m =>
                                    {
                                        m.DEPARTMENT_NAME = departments.FirstOrDefault(t => t.ID == m.CLASS_DEPARTMENT_ID)?.NAME;
                                    });
                                    shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.班组).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                                    break;
                                }
                            case "3":
                                {
                                    shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.公司).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                                    break;
                                }
                            // Any other keyword keeps the company labels with the default 班组
                            // shopList, so each row counts tasks whose company name equals that
                            // 班组's name.
                            default:
                                {
                                    break;
                                }
                        }
                    }
                    else
                    {
                        list = list.Where(t => t.CLASS_DEPARTMENT_ID.HasValue).ToList();
                        list.ForEach(m =>
                        {
                            m.DEPARTMENT_NAME = departments.FirstOrDefault(t => t.ID == m.CLASS_DEPARTMENT_ID)?.NAME;
                        });
                    }

                    // Rows are emitted for every unit in shopList, including units with no tasks,
                    // which get zero counts and 100% rates.
                    if (list.Any() && shopList.Any())
                    {
                        foreach (var item in shopList)
                        {
                            // Tasks are matched to units by name rather than id, so units at the
                            // same level that share a name each receive the combined count.
                            var total = list.Where(t => t.DEPARTMENT_NAME == item.NAME).Count();
                            var finish = list.Count(t => t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成 && t.DEPARTMENT_NAME == item.NAME);
                            var overFinish = list.Count(t => t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时 && t.DEPARTMENT_NAME == item.NAME);
                            var unFinish = total - finish - overFinish;
                            // Rates are percentages rounded by the "0" format: total 7, finish 3
                            // and overFinish 1 give unFinish 3, normalRate 4/7 = "57%" and
                            // finishRate 3/7 = "43%"; a total of 0 yields "100%" for both.
                            var normalRate = (total == 0 ? 100d : (double)(finish + overFinish) / total * 100d).ToString("0") + "%";
                            var finishRate = (total == 0 ? 100d : (double)finish / total * 100d).ToString("0") + "%";
                            // FINISH_RATE receives the combined completed rate (normalRate) and
                            // NORMAL_FINISH_RATE the 已完成-only rate (finishRate).
                            listData.Add(new T_BI_FORM_RUN_ANALYSIS
                            {
                                MOUDLE_NAME = item.NAME,
                                ORG_ID = filter.OrgId,
                                TOTAL_QTY = total,
                                FINISH_QTY = finish,
                                OVER_FINISH_QTY = overFinish,
                                UNFINISH_QTY = unFinish,
                                FINISH_RATE = normalRate,
                                NORMAL_FINISH_RATE = finishRate
                            });
                        }
                    }
                }
                // listData holds one row per unit of the chosen level in shopList order, or
                // nothing when no tasks or no units matched.
                return listData;
            });
        }

        /// <summary>
        /// 每月单据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetFormRun")]
        public JsonActionResult<List<T_BI_FORM_RUN_ANALYSIS>> GetFormRun([FromBody] KeywordFilter filter)
        {
            // Follows the same pipeline as GetFormRunDay; only the window differs, because
            // Parameter1 holds a month range string that Utils.GetMonthBetweenDate expands into a
            // list of months.
            return SafeExecute(() =>
            {
                string sData = filter.Parameter1;

                if (string.IsNullOrEmpty(sData))
                {
                    throw new Exception("请先选择时间段");
                }
                var datetimes = Utils.GetMonthBetweenDate(sData);
                // Between 1 and 30 months are accepted; a null list, an empty list or more than 30
                // months throws.
                if (datetimes == null || datetimes.Count <= 0 || datetimes.Count > 30) { throw new Exception("时间时长必须大于1个月小于30个月"); }
                // The list is indexed with its last element as the earliest month and its first as
                // the latest, so the window runs from the start of the last listed month to the
                // end of the first.
                DateTime StartTime = Utils.GetMonthStartDate(datetimes[datetimes.Count - 1]); //第一个月份的第一天
                DateTime endTime = Utils.GetMonthEndDate(datetimes[0]);//最后一个月的最后一天

                List<T_BI_FORM_RUN_ANALYSIS> listData = new List<T_BI_FORM_RUN_ANALYSIS>();
                BaseFilter baseFilter = new BaseFilter(filter.OrgId);
                baseFilter.IgnoreDataRule = true;
                baseFilter.SelectField = new List<string> { "USER_ID", "NOTICE_STATUS" };
                // Unlike GetFormRunDay, endTime is not extended when it falls at midnight, so the
                // window ends at whatever instant GetMonthEndDate returns.
                var list = GetEntities<T_FM_NOTIFICATION_TASK>(t => t.IS_DELETED == false && t.CREATE_TIME >= StartTime && t.CREATE_TIME <= endTime && (t.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理 || t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成 || t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时), baseFilter).ToList();
                var userIds = list.Select(t => t.USER_ID).Distinct().ToList();
                var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == (int)FMEnableStatus.Enable, new BaseFilter(filter.OrgId), "Nav_Department");
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == (int)FMEnableStatus.Enable, new BaseFilter(filter.OrgId), "Nav_Parent");
                if (list.Any())
                {
                    // The company lookup and the rule that tasks without a matched user stay
                    // unattached work as in GetFormRunDay.
                    var company = departments.FirstOrDefault(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.公司);
                    foreach (var item in list)
                    {
                        var user = users.FirstOrDefault(t => t.ID == item.USER_ID);
                        if (user != null)
                        {
                            if (company != null)
                                item.DEPARTMENT_ID = company.ID;
                            var parent = departments.FirstOrDefault(t => t.ID == user.Nav_Department?.PARENT_ID);
                            // Uses the same level mapping as GetFormRunDay: 部门, 车间 and 班组 users
                            // fill one, two or three level ids from their own unit, its parent and
                            // its grandparent.
                            switch (user.Nav_Department?.DEPARTMENT_TYPE)
                            {
                                case (int)FMDepartmentType.部门:
                                    {
                                        item.DEPT_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                        item.SHOP_DEPARTMENT_ID = null;
                                        item.CLASS_DEPARTMENT_ID = null;
                                        break;
                                    }
                                case (int)FMDepartmentType.车间:
                                    {
                                        item.DEPT_DEPARTMENT_ID = parent.ID;
                                        item.SHOP_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                        item.CLASS_DEPARTMENT_ID = null;
                                        break;
                                    }
                                case (int)FMDepartmentType.班组:
                                    {
                                        item.DEPT_DEPARTMENT_ID = parent.PARENT_ID;
                                        item.SHOP_DEPARTMENT_ID = parent.ID;
                                        item.CLASS_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                        break;
                                    }
                                case (int)FMDepartmentType.公司:
                                    {
                                        item.DEPT_DEPARTMENT_ID = null;
                                        item.SHOP_DEPARTMENT_ID = null;
                                        item.CLASS_DEPARTMENT_ID = null;
                                        break;
                                    }
                            }
                        }

                    }

                    // Tasks that got no company id are dropped, and the rest start with the
                    // company name as their label.
                    list = list.Where(t => t.DEPARTMENT_ID.HasValue).ToList();
                    list.ForEach(m =>
                    {
                        m.DEPARTMENT_NAME = company?.NAME;
                    });
                    var shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.班组).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                    // Keyword "0" to "3" selects 部门, 车间, 班组 or 公司 rows exactly as in
                    // GetFormRunDay; an empty keyword means 班组, and other values keep the company
                    // labels.
                    if (!string.IsNullOrEmpty(filter.Keyword))
                    {
                        switch (filter.Keyword.ToString())
                        {
                            case "0":
                                {
                                    list = list.Where(t => t.DEPT_DEPARTMENT_ID.HasValue).ToList();
                                    list.ForEach(m =>
                                    {
                                        m.DEPARTMENT_NAME = departments.FirstOrDefault(t => t.ID == m.DEPT_DEPARTMENT_ID)?.NAME;
                                    });
                                    shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.部门).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                                    break;
                                }
                            case "1":
                                {
                                    list = list.Where(t => t.SHOP_DEPARTMENT_ID.HasValue).ToList();
                                    list.ForEach(m =>
                                    {
                                        m.DEPARTMENT_NAME = departments.FirstOrDefault(t => t.ID == m.SHOP_DEPARTMENT_ID)?.NAME;
                                    });
                                    shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.车间).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                                    break;
                                }
                            case "2":
                                {
                                    list = list.Where(t => t.CLASS_DEPARTMENT_ID.HasValue).ToList();
                                    list.ForEach(m =>
                                    {
                                        m.DEPARTMENT_NAME = departments.FirstOrDefault(t => t.ID == m.CLASS_DEPARTMENT_ID)?.NAME;
                                    });
                                    shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.班组).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                                    break;
                                }
                            case "3":
                                {
                                    shopList = departments.Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.公司).OrderBy(m => m.PARENT_ID).ThenBy(k => k.NUM).ToList();
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                    else
                    {
                        list = list.Where(t => t.CLASS_DEPARTMENT_ID.HasValue).ToList();
                        list.ForEach(m =>
                        {
                            m.DEPARTMENT_NAME = departments.FirstOrDefault(t => t.ID == m.CLASS_DEPARTMENT_ID)?.NAME;
                        });
                    }


                    // Counts are matched by unit name as in GetFormRunDay; for example, total 4
                    // with finish 2 and overFinish 2 gives FINISH_RATE "100%" and
                    // NORMAL_FINISH_RATE "50%".
                    if (list.Any() && shopList.Any())
                    {
                        foreach (var item in shopList)
                        {
                            var total = list.Where(t => t.DEPARTMENT_NAME == item.NAME).Count();
                            var finish = list.Count(t => t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成 && t.DEPARTMENT_NAME == item.NAME);
                            var overFinish = list.Count(t => t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时 && t.DEPARTMENT_NAME == item.NAME);
                            var unFinish = total - finish - overFinish;
                            var normalRate = (total == 0 ? 100d : (double)(finish + overFinish) / total * 100d).ToString("0") + "%";
                            var finishRate = (total == 0 ? 100d : (double)finish / total * 100d).ToString("0") + "%";
                            listData.Add(new T_BI_FORM_RUN_ANALYSIS
                            {
                                MOUDLE_NAME = item.NAME,
                                ORG_ID = filter.OrgId,
                                TOTAL_QTY = total,
                                FINISH_QTY = finish,
                                OVER_FINISH_QTY = overFinish,
                                UNFINISH_QTY = unFinish,
                                FINISH_RATE = normalRate,
                                NORMAL_FINISH_RATE = finishRate
                            });
                        }
                    }
                }
                // Returns one row per unit in shopList order, or an empty list when nothing
                // matched.
                return listData;
            });
        }
        /// <summary>
        /// 性能曲线
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetFormRunSix")]
        public JsonActionResult<List<T_BI_FORM_RUN_ANALYSIS>> GetFormRunSix([FromBody] KeywordFilter filter)
        {
            // Takes no time parameters: the window is the current calendar year by the database
            // server's clock, limited to the organisation in filter.OrgId, with no status filter.
            return SafeExecute(() =>
            {
                List<T_BI_FORM_RUN_ANALYSIS> listData = new List<T_BI_FORM_RUN_ANALYSIS>();
                // The query groups by user name and NOTICE_STATUS together, so each result row
                // holds a single status. A user therefore appears once per status, and FINISH_QTY
                // and OVER_FINISH_QTY each equal TOTAL_QTY or zero, depending on whether that
                // status is the literal '1' or '2'. The left join keeps tasks with no matching
                // user, grouped under a null name.
                string sql = $@"SELECT
                       T_FM_USER.NAME,
                       T_FM_NOTIFICATION_TASK.NOTICE_STATUS ,
                       count(*)  as TOTAL_QTY,
                       COUNT(CASE WHEN T_FM_NOTIFICATION_TASK.NOTICE_STATUS = '1' THEN 1 END) AS FINISH_QTY,
                       COUNT(CASE WHEN T_FM_NOTIFICATION_TASK.NOTICE_STATUS = '2' THEN 1 END) AS OVER_FINISH_QTY
                FROM
                    T_FM_NOTIFICATION_TASK
                left join T_FM_USER on T_FM_NOTIFICATION_TASK.USER_ID = T_FM_USER.ID
                WHERE year(T_FM_NOTIFICATION_TASK.CREATE_TIME) = year(getdate()) and  T_FM_NOTIFICATION_TASK.IS_DELETED = 0  and T_FM_NOTIFICATION_TASK.ORG_ID = '{filter.OrgId}'
                GROUP BY
                     T_FM_USER.NAME,T_FM_NOTIFICATION_TASK.NOTICE_STATUS";

                // Tables[0] is the query's single result set; no command parameters are passed.
                var list = DbContext.ExecuteDataset(CommandType.Text, sql, null).Tables[0];

                if (list.Rows.Count > 0)
                {
                    var dataQTY = list.Rows.Count;
                    for (int i = 0; i < dataQTY; i++)
                    {
                        // A null NAME from the left join becomes an empty MOUDLE_NAME, because
                        // DBNull.ToString returns an empty string; UNFINISH_QTY and both rates are
                        // not set here.
                        listData.Add(new T_BI_FORM_RUN_ANALYSIS
                        {
                            MOUDLE_NAME = list.Rows[i]["NAME"].ToString(),
                            ORG_ID = filter.OrgId,
                            TOTAL_QTY = Convert.ToInt32(list.Rows[i]["TOTAL_QTY"]),
                            FINISH_QTY = Convert.ToInt32(list.Rows[i]["FINISH_QTY"]),
                            OVER_FINISH_QTY = Convert.ToInt32(list.Rows[i]["OVER_FINISH_QTY"]),
                        });
                    }

                }
                // Returns one row per user name and status pair, in the order the database yields
                // them, since the query has no ORDER BY.
                return listData;
            });
        }
    }
}
