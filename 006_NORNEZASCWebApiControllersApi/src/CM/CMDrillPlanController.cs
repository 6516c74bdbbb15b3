/*
 * Exposes the annual emergency drill plan over HTTP: saving or submitting a plan with its detail
 * rows, relaying the approval callback, and paging archived detail rows for a year. FullUpdate
 * either stores a draft in one commit, or validates every detail row and starts an approval flow
 * whose callback stages the plan, an optional notification task and the rows. DetailOrderPaged
 * narrows results to the caller's own department when that user's department qualifies.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Entities.CM;
namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    [Route("api/CM/CMDrillPlan")]
    public class CMDrillPlanController : AuthorizeApiController<T_CM_DRILL_PLAN>
    {
        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMUserService UserService { get; set; }
        public CMDrillPlanController(IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService, IFMNotificationTaskService notificationTaskService, IFMUserService userService) 
        {
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            NotificationTaskService = notificationTaskService;
            UserService = userService;
        }

        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_CM_DRILL_PLAN entity)
        {
            return SafeExecute(() =>
            {
                // The detail rows are detached from the plan so the plan and its rows are saved by
                // separate calls, the rows through BantchSaveEntityNoCommit.
                var listPlanDetail = entity.Nav_listPlanDetail;
                entity.Nav_listPlanDetail = null;

                if (entity.DEPARTMENT_ID == null) throw new Exception("请选择制定部门！");
                if (entity.YEAR == 0) throw new Exception("请选择年份！");

                if (entity.STATUS == 0)//保存
                {
                    UnifiedCommit(() =>
                    {
                        if (entity != null) UpdateEntityNoCommit(entity);
                        if (listPlanDetail != null && listPlanDetail.Any()) BantchSaveEntityNoCommit(listPlanDetail);
                    });
                }
                else
                {
                    // i is the 1-based row number quoted in each validation message.
                    int i = 1;
                    T_CM_DRILL_PLAN_DETAIL findItem = null;
                    foreach (var item in listPlanDetail)
                    {
                        if (item.DRLL_DATE == null) throw new Exception("请选择应急演练时间【行：" + i + "】！");
                        // Moves the drill date to the last second of its month, e.g. 2024-03-15
                        // becomes 2024-03-01 00:00:00, then 2024-04-01, then 2024-03-31 23:59:59.
                        item.DRLL_DATE = Convert.ToDateTime(item.DRLL_DATE.Value.ToString("yyyy-MM-01 00:00:00")).AddMonths(1).AddSeconds(-1);
                        if (item.DRLL_DATE.Value.Year != entity.YEAR) throw new Exception("应急演练时间年份应与演练计划一致【" + entity.YEAR + "】！");
                        if (item.DEPARTMENT_ID == null) throw new Exception("组织演练部门不能为空【行：" + i + "】！");
                        if (item.USER_ID == null) throw new Exception("责任人不能为空【行：" + i + "】！");
                        if (item.TRIGGER_TIME == null) throw new Exception("请选择演练方案触发时间【行：" + i + "】！");
                        // The comparison uses the end-of-month drill date from above, so a trigger
                        // time anywhere inside the drill month passes.
                        if (item.TRIGGER_TIME.Value > item.DRLL_DATE.Value) throw new Exception("演练方案触发时间不能迟于应急演练时间【行：" + i + "】！");

                        // Names are compared after trimming, and the row itself is excluded by ID,
                        // so " A" and "A" on two rows count as duplicates.
                        findItem = listPlanDetail.FirstOrDefault(e => e.ID != item.ID && e.NAME.Trim() == item.NAME.Trim());
                        if (findItem != null) throw new Exception("应急演练名称不能重复【行：" + i + "】！");

                        i++;
                    }
                    // A fresh approval ID is set before the flow starts and is passed into
                    // InsertApprove.
                    entity.APPROVE_ID = Guid.NewGuid();
                    // The approval number is "CM" plus the current time to the second.
                    string SplicingNumber = DateTime.Now.ToString("yyyyMMddHHmmss");
                    //处理代办信息

                    T_FM_NOTIFICATION_TASK taskEnd = null;
                    // A task is looked up only when the request carries a TaskID; its
                    // SOURCE_DATA_ID is filled with the plan ID if blank, and it is then saved in
                    // the approval callback.
                    if (entity.TaskID != Guid.Empty)
                    {
                        taskEnd = NotificationTaskService.GetEntityTask(entity.TaskID, "CM002_SHOWPRINT", -1);
                        if (taskEnd.SOURCE_DATA_ID == null) taskEnd.SOURCE_DATA_ID = entity.ID;
                    }
                    // The callback passed here stages the plan, the task and the detail rows with
                    // the NoCommit methods; InsertApprove receives it along with the approval ID.
                    MFlowPermitService.InsertApprove("CM" + SplicingNumber, "CM002", null
                       , entity.ID, "CM002_SHOWPRINT", null
                       , true, () =>
                       {
                           if (entity != null) UpdateEntityNoCommit(entity);
                           if (taskEnd != null) UpdateEntityNoCommit(taskEnd);
                           if (listPlanDetail != null && listPlanDetail.Any()) BantchSaveEntityNoCommit(listPlanDetail);
                       }
                       , entity.APPROVE_ID, null, null, null, null, "CM002_SHOWPRINT", null, "年度应急演练计划审批");

                }
                return true;
            });
        }

        [HttpGet]
        [Route("DrillPlanEnd")]//方案审批
        public JsonActionResult<bool> CheckAuditEnd(string id)
        {
            return SafeExecute(() =>
            {
                return ApproveCallBackService.CallBack("CM/CMDrillPlan/DrillPlanEnd", id);
            });
        }

        [HttpPost]
        [Route("DetailOrderPaged")]
        public PagedActionResult<T_CM_DRILL_PLAN_DETAIL> DetailOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeGetPagedData<T_CM_DRILL_PLAN_DETAIL>(result =>
            {
                // Defaults to the current year when no usable TIME rule is sent.
                DateTime Time = DateTime.Now;
                if (pageFilter.FilterGroup.Rules.Count > 0)
                {
                    foreach (var item in pageFilter.FilterGroup.Rules)
                    {
                        if (item.Field == "TIME" && item.Value.ToString() != "")
                        {
                            Time = Convert.ToDateTime(item.Value.ToString());
                        }
                    }
                    // All client rules are dropped after reading TIME, so no other field rule
                    // reaches the query.
                    pageFilter.FilterGroup.Rules.Clear();
                }
                //登录账户
                Guid depID = Guid.Empty;
                // Keeps undeleted rows whose trigger time falls in the chosen year and whose plan
                // is archived for that same year.
                Expression<Func<T_CM_DRILL_PLAN_DETAIL, bool>> exp = e => e.TRIGGER_TIME != null && e.TRIGGER_TIME.Value.Year == Time.Year && e.IS_DELETED == false && e.Nav_PLAN.YEAR == Time.Year && e.Nav_PLAN.STATUS == PFStandardStatus.Archived;

                var orgSetting = this.GetEntity<T_FM_USER>(e => e.ID == NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID, "Nav_Department");
                // Only a department of type 0 whose status is not 2 restricts the results to that
                // department.
                if (orgSetting.Nav_Department.DEPARTMENT_TYPE == 0)
                {
                    if (orgSetting.Nav_Department.DEPARTMENT_STATUS != 2)
                        depID = orgSetting.DEPARTMENT_ID.Value;
                } 

                if (depID != Guid.Empty)
                {
                    exp = exp.And(e => e.DEPARTMENT_ID != null && e.DEPARTMENT_ID == depID);
                }
                var dataResult = GetOrderPageEntities<T_CM_DRILL_PLAN_DETAIL>(exp, pageFilter);
                result.Data = dataResult.Data;
                result.TotalCount = dataResult.TotalCount; 
            });
        }
    }
}
