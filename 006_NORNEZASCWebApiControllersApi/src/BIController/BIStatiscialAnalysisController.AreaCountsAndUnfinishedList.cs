/*
 * Serves read-only BI queries: two actions list rows of an area-grouped count view, and one builds
 * a list of unfinished notification tasks for a named department. The unfinished-list action
 * validates its inputs before any query runs. It then resolves the department by name and widens
 * it to a set of department IDs. It gathers the enabled users in those departments, loads their
 * open tasks inside a date window of at most 32 days, and maps each task to a display row.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 各模块通知任务统计
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {

        /// <summary>
        /// 区域地址下拉框
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Transaction(ReadOnly = true)]
        public ListResult<View_CountGroupByArea> GetCountGroupByArea(KeywordFilter filter)
        {
            ListResult<View_CountGroupByArea> result = new ListResult<View_CountGroupByArea>();
            // The predicate 1==1 matches every view row, so the only narrowing comes from what
            // GetEntities applies through the filter.
            result.Data=this.GetEntities<View_CountGroupByArea>(t =>1==1,filter,"").ToList();
            return result;
        }


        /// <summary>
        /// 登录记录列表
        /// </summary>
        /// <param name="filter">筛选对象</param>
        /// <returns></returns>
        [Transaction(ReadOnly = true)]
        [ActionDescription("登录记录列表")]
        public ListResult<View_CountGroupByArea> GetCheckGroupByArea(KeywordFilter filter)
        {
            ListResult<View_CountGroupByArea> result = new ListResult<View_CountGroupByArea>();
            // Keyword must hold a GUID string; Guid.Parse throws on null or malformed input, and
            // nothing here checks it first.
            result.Data = this.GetEntities<View_CountGroupByArea>(t => t.CHECK_ID == Guid.Parse(filter.Keyword),filter,"").ToList();

            return result;
        }
        /// <summary>
        /// 未完成字段
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Transaction(ReadOnly = true)]
        public JsonActionResult<List<UnFinishInfo>> GetUnFinishList([FromBody] KeywordFilter filter)
        {
            return SafeExecute<List<UnFinishInfo>>(() =>
            {
                // Rows are collected here and returned as is, so the result is an empty list when
                // no task matches.
                List<UnFinishInfo> formAnalysis = new List<UnFinishInfo>();
                if (string.IsNullOrEmpty(filter.Parameter1))
                {
                    throw new Exception("请先选择开始时间");
                }
                if (string.IsNullOrEmpty(filter.Parameter2))
                {
                    throw new Exception("请先选择结束时间");
                }
                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    throw new Exception("未传入组织");
                }


                // The organisation is looked up by exact display name, and only departments with
                // ENABLE_STATUS 0 count.
                T_FM_DEPARTMENT department = this.GetEntity<T_FM_DEPARTMENT>(t => t.NAME == filter.Keyword && t.ENABLE_STATUS == 0);
                if (department == null) throw new Exception("组织" + filter.Keyword + "不存在，请确认！");



                DateTime startTime =Convert.ToDateTime(filter.Parameter1);
                DateTime endTime = Convert.ToDateTime(filter.Parameter2);
                // The limit is the start date plus 32 days at midnight, compared with the end's
                // date only. Starting on day 1 at 10:00 gives a limit of day 33, so an end on day
                // 33 passes and an end on day 34 throws.
                DateTime d = startTime.AddDays(32).Date;
                if (d < endTime.Date)
                {
                    throw new Exception("查询时间不能超过32天!");
                }

                List<Guid> outPartmentIds = new List<Guid>();
                List<Guid> deptIds = new List<Guid>() { department.ID };
                // GetDepartmentIds fills outPartmentIds through ref, beginning from deptIds under
                // the session's organisation. The selected department is added on the next line so
                // its own users are always included.
                GetDepartmentIds(NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value, deptIds, ref outPartmentIds);
                outPartmentIds.Add(department.ID);
                // Nav_Department is loaded with each user so the mapping below can read the
                // department name without another query.
                var userInfos = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && outPartmentIds.Contains(t.DEPARTMENT_ID.Value), new BaseFilter(filter.OrgId), "Nav_Department");
                var userIds = userInfos.Select(t => t.ID).ToList();


                //所有待通知任务
                var queryEnd = endTime.TimeOfDay == TimeSpan.Zero ? endTime.AddDays(1).AddTicks(-1) : endTime;
                // Counts as unfinished only for the statuses 未办理, 已确认 and 已读. An end time of
                // exactly midnight is widened to the last tick of that day, so a date-only end
                // covers the whole day.
                List<T_FM_NOTIFICATION_TASK> notifications = GetEntities<T_FM_NOTIFICATION_TASK>(t => !t.IS_DELETED && t.CREATE_TIME >= startTime && t.CREATE_TIME <= queryEnd && userIds.Contains(t.USER_ID) 
                     &&(t.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理|| t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已确认|| t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已读), new BaseFilter(filter.OrgId)).ToList();
                if (!string.IsNullOrEmpty(filter.Parameter3))
                {
                    // Parameter3 narrows the loaded tasks to one status number in memory;
                    // int.Parse throws if it is not numeric.
                    notifications=notifications.Where(t=>t.NOTICE_STATUS==int.Parse(filter.Parameter3)).ToList();
                }
                if (notifications.Any())
                {
                    notifications.ForEach(t =>
                    {
                        // The user is found twice by linear search in userInfos. Enum.GetName
                        // gives null for a status value the enum does not define.
                        UnFinishInfo info=new UnFinishInfo()
                        {
                            NAME = t.NOTICE_TITLE,//模块名称
                            CREATE_NAME = userInfos.FirstOrDefault(m=>m.ID==t.USER_ID)?.NAME,//操作人
                            DEPARTMENT_NAME=userInfos.FirstOrDefault(m=>m.ID==t.USER_ID)?.Nav_Department?.NAME,//部门
                            TASK_STARTDT = t.TASK_STARTDT,//开始时间
                            TASK_ENDDT = t.TASK_ENDDT,//结束日期
                            TASK_DT = t.TASK_DT,//创建时间
                            STATUS_NAME = Enum.GetName(typeof(FMNoticeStatusEnum), t.NOTICE_STATUS),//确认状态
                        };
                        formAnalysis.Add(info);
                    });
                }

                return formAnalysis;
            });
        }
    }
}
