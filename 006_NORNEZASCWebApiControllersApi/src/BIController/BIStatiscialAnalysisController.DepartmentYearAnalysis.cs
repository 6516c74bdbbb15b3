/*
 * Serves a POST endpoint that summarizes one year of notification tasks, either for one department
 * or with no department restriction. It builds a filter expression step by step: tasks that are
 * not deleted and have status 0, 1 or 2, then an optional department column chosen by the
 * department's type, then the creation year. That filter goes to GetEntities together with the
 * request filter. The loaded tasks are then counted in memory into totals, completion rates,
 * twelve monthly points and per-user rankings, all set on one dynamic object that SafeExecute
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using NORNEZA.BaseData.Domain;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using NORNEZA.MS.Domain.Entities.SC.BI;


namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {

        #region  部门统计分析


        /// <summary>
        /// 部门统计分析
        /// </summary>
        /// <param name="filter">Keyword-部门ID；Parameter1-年份</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetDepartmentAnalysis")]
        public JsonActionResult<object> GetDepartmentAnalysis([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                dynamic result = new ExpandoObject();

                var orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;

                T_FM_DEPARTMENT departInfo = null;

                // Per the later comments, status 0 means unfinished, 1 normal completion and 2
                // overdue completion, so tasks with any other status are left out of every figure
                // below.
                System.Linq.Expressions.Expression<Func<T_BI_NOTIFICATION_TASK_NEW, bool>> where = t => !t.IS_DELETED && (t.NOTICE_STATUS == 0 || t.NOTICE_STATUS == 1 || t.NOTICE_STATUS == 2);

                //数据范围状条件查询
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // Keyword is taken as the department's ID. If no department is found or it is
                    // deleted, no department condition is added and the query covers all
                    // departments.
                    departInfo = GetEntity<T_FM_DEPARTMENT>(filter.Keyword);
                    if (departInfo != null && !departInfo.IS_DELETED)
                    {
                        // The department's type decides which task column must match its ID. A
                        // type other than 0, 1 or 2 also adds no department condition.
                        if (departInfo.DEPARTMENT_TYPE == 0)
                        {
                            where = where.And(t => t.DEPT_DEPARTMENT_ID == departInfo.ID);
                        }
                        else if (departInfo.DEPARTMENT_TYPE == 1)
                        {
                            where = where.And(t => t.SHOP_DEPARTMENT_ID == departInfo.ID);
                        }
                        else if (departInfo.DEPARTMENT_TYPE == 2)
                        {
                            where = where.And(t => t.CLASS_DEPARTMENT_ID == departInfo.ID);
                        }
                    }

                }

                var dt = DateTime.Parse($"{DateTime.Now.Year}-01-01 00:00:00");
                //Parameter1  选择的年份
                if (!string.IsNullOrEmpty(filter.Parameter1))
                {
                    // Parameter1 must be a bare year such as "2023", so the parsed string becomes
                    // "2023-01-01 00:00:00". Text that is not a year makes DateTime.Parse throw
                    // inside SafeExecute.
                    dt = DateTime.Parse($"{filter.Parameter1}-01-01 00:00:00");
                }

                where = where.And(t => t.CREATE_DATE.Value.Year == dt.Year);

                var taskNews = GetEntities(where, filter);

                if (taskNews != null && taskNews.Any())
                {
                    // TotalCount is at least 1 in this branch, so the zero guards on the rates
                    // below are never taken here.
                    result.TotalCount = taskNews.Count(); //总数

                    var unfinishCount = taskNews.Count(t => t.NOTICE_STATUS == 0); //未完成
                    result.UnfinishCount = unfinishCount;

                    var completeCount = taskNews.Count(t => t.NOTICE_STATUS == 2);//超期完成

                    var normalFinishCount = taskNews.Count(t => t.NOTICE_STATUS == 1); //正常完成
                    // Completed counts both normal and overdue completions. For example, 10 tasks
                    // with 3 unfinished, 5 normal and 2 overdue give finishCount 7, FinishRate 70
                    // and NormalFinishRate 50.
                    result.finishCount = normalFinishCount + completeCount;

                    //正常完成率
                    result.FinishRate = (result.TotalCount == 0) ? 0 : (double)(result.finishCount) / (double)(result.TotalCount) * 100;
                    result.NormalFinishRate = (result.TotalCount == 0) ? 0 : (double)(normalFinishCount) / (double)(result.TotalCount) * 100;
                    //计算图表

                    List<GroupbyDepartmentCompletion> lineParam = new List<GroupbyDepartmentCompletion>();

                    result.UnfinishData = taskNews.Where(t => t.NOTICE_STATUS == 0).ToList(); //未完成

                    DateTime yearStart = dt;
                    DateTime yearEnd = dt.AddYears(1); ;

                    // Walks the twelve calendar months of the chosen year from January 1, each
                    // month covering the span [date, date+1 month).
                    for (DateTime date = yearStart; date < yearEnd; date = date.AddMonths(1))
                    {
                        DateTime dayEnd = date.AddMonths(1);

                        // A task whose CREATE_DATE is null fails both lifted comparisons and is
                        // not counted in any month.
                        var query = taskNews.Where(t => t.CREATE_DATE >= date && t.CREATE_DATE < dayEnd).ToList();

                        var downCount = query.Count(t => t.NOTICE_STATUS == 1 || t.NOTICE_STATUS == 2);
                        var finishCountYear = query.Count(t => t.NOTICE_STATUS == 1);

                        if (query.Any())
                        {
                            // The month label is not zero-padded, so March gives "2023-3".
                            // teamDoneRate counts both completion statuses and teamOverDoneRate
                            // counts only normal completion, each as a percentage of the month's
                            // tasks.
                            lineParam.Add(new GroupbyDepartmentCompletion()
                            {
                                month = date.Year.ToString() + "-" + date.Month.ToString(),
                                teamDoneRate = query.Count() == 0 ? 0 : (double)(downCount) / (double)(query.Count()) * 100, //按月份显示透出率
                                teamOverDoneRate = query.Count() == 0 ? 0 : (double)(finishCountYear) / (double)(query.Count()) * 100   //按月份显示正常完成率
                            });
                        }
                        else
                        {
                            // Months without tasks still get a point with both rates at 0, so the
                            // line chart always has twelve entries when any task exists.
                            lineParam.Add(new GroupbyDepartmentCompletion()
                            {
                                month = date.Year.ToString() + "-" + date.Month.ToString(),
                                teamDoneRate = 0, //按月份显示透出率
                                teamOverDoneRate = 0   //按月份显示正常完成率
                            });
                        }

                    }

                    result.LineChart = lineParam;




                    // Groups tasks by user name. The inner USER_NAME == m.Key checks always match
                    // within a group, so each count is the group size. For example, 4 tasks with 2
                    // normal and 1 overdue completion give teamDoneRate 75 and teamOverDoneRate
                    // 50.
                    var queryUser = (from t in taskNews
                                     group t by t.USER_NAME into m
                                     select new GroupbyDepartmentCompletion
                                     {
                                         name = m.Key,
                                         //按人员显示透出率
                                         teamDoneRate =
                                         (m.Count(p => p.USER_NAME == m.Key) == 0 ? 0 : (double)m.Count(p => p.USER_NAME == m.Key && (p.NOTICE_STATUS == 1 || p.NOTICE_STATUS == 2)) /
                                         m.Count(p => p.USER_NAME == m.Key)) * 100,
                                         //按人员显示正常完成率
                                         teamOverDoneRate = (m.Count(p => p.USER_NAME == m.Key) == 0 ? 0 : (double)m.Count(p => p.USER_NAME == m.Key && p.NOTICE_STATUS == 1) /
                                         m.Count(p => p.USER_NAME == m.Key)) * 100
                                     }).ToList();

                    // With more than 20 users, only the best 8 and the worst 8 by
                    // normal-completion rate are returned.
                    if (queryUser.Count > 20)
                    {
                        result.BarAsc = queryUser.OrderByDescending(t => t.teamOverDoneRate).Take(8).ToList();
                        result.BarDesc = queryUser.OrderBy(t => t.teamOverDoneRate).Take(8).ToList();
                    }
                    else
                    {
                        // With 20 or fewer users, every user is listed best first, and BarDesc is
                        // not set on the result.
                        result.BarAsc = queryUser.OrderByDescending(t => t.teamOverDoneRate).ToList();
                    }

                    result.UserCount = queryUser.Count();
                }
                else
                {
                    // When no task matches, every figure is zero and the chart lists are empty,
                    // unlike the twelve zero months produced when some tasks exist. UnfinishData
                    // is not set in this branch.
                    result.TotalCount = 0; //总数

                    result.UnfinishCount = 0; //未完成

                    result.finishCount = 0; //完成数

                    //正常完成率
                    result.FinishRate = 0;
                    result.NormalFinishRate = 0;
                    //计算图表

                    result.LineChart = new List<GroupbyDepartmentCompletion>();

                    result.BarAsc = new List<GroupbyDepartmentCompletion>();

                    result.BarDesc = new List<GroupbyDepartmentCompletion>();

                    result.UserCount = 0;
                }

                return result;
            });
        }


        #endregion




    }
}
