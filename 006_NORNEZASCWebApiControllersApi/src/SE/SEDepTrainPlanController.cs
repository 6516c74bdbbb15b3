/*
 * Provides the HTTP API for department training plans: a full-save endpoint and an approval
 * callback endpoint. FullUpdate accepts a plan only while both the posted copy and the stored copy
 * are in status 0 and owned by the current user. It fills in missing launch values and splits the
 * child detail and content rows away from their navigation properties. It then either saves
 * everything in one unified commit, or, when PUBLISH is "SaveAndNotify", marks the plan audited
 * and hands the same save to an approval insert under the SE009 code.
 */
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    /// <summary>
    /// 年度安全学习计划
    /// </summary>
    [Route("api/SE/SEDepTrainPlan")]
    public class SEDepTrainPlanController : AuthorizeApiController<T_SE_DEP_TRAIN_PLAN>
    {
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        /// <summary>
        /// The notification task service is stored but not used by the endpoints here; the other
        /// two services are used by FullUpdate and departmentTrainPlanAgree.
        /// </summary>
        public SEDepTrainPlanController(IFMNotificationTaskService notificationTaskService, IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService)
        {
            this.NotificationTaskService = notificationTaskService;
            this.MFlowPermitService = mFlowPermitService;
            this.ApproveCallBackService = approveCallBackService;
        }

        #region 全量更新
        /// <summary>
        /// 全量更新
        /// </summary>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody]T_SE_DEP_TRAIN_PLAN entity)
        {
            return SafeExecute(() =>
            {
                if (entity.STATUS != 0)
                {
                    throw new Exception("当前状态数据不可编辑");
                }
                Guid? userID = AppContext.CurrentSession.UserID;
                // Guid.Empty means no safety officer owns the form yet; any other owner blocks the
                // save.
                if (entity.LAUNCH_USER_ID != Guid.Empty && entity.LAUNCH_USER_ID != userID)
                {
                    throw new Exception("当前表单可能已被其它安全员提交");
                }
                // Repeats both checks against the stored row, so stale posted values cannot
                // overwrite a plan that was already submitted or claimed by someone else.
                var existing = GetEntity<T_SE_DEP_TRAIN_PLAN>(entity.ID.ToString());
                if (existing != null)
                {
                    if (existing.STATUS != 0)
                    {
                        throw new Exception("当前状态数据不可编辑");
                    }
                    if (existing.LAUNCH_USER_ID != Guid.Empty && existing.LAUNCH_USER_ID != userID)
                    {
                        throw new Exception("当前表单可能已被其它安全员提交");
                    }
                }
                if (entity.LAUNCH_USER_ID == Guid.Empty)
                {
                    // The first saver claims the form; Value requires the session to carry a user
                    // ID.
                    entity.LAUNCH_USER_ID = userID.Value;
                }
                if (entity.LAUNCH_DEPARTMENT_ID == Guid.Empty)
                {
                    // The department comes from the owner's user record and needs that user's
                    // DEPARTMENT_ID to be set.
                    entity.LAUNCH_DEPARTMENT_ID = GetEntity<BaseData.Domain.Entities.FM.T_FM_USER>(entity.LAUNCH_USER_ID.ToString()).DEPARTMENT_ID.Value;
                }
                if (entity.LAUNCH_TIME == null)
                {
                    entity.LAUNCH_TIME = DateTime.Now;
                }
                if (entity.PLAN_YEAR == 0)
                {
                    // Defaults to the current calendar year.
                    entity.PLAN_YEAR = int.Parse(DateTime.Now.Year.ToString());
                }
                var Nav_DepTrainPlanDetail = entity.Nav_DepTrainPlanDetail;
                List<T_SE_DEP_TRAIN_PLAN_CONTENT> planContent = new List<T_SE_DEP_TRAIN_PLAN_CONTENT>();
                if (Nav_DepTrainPlanDetail != null)
                {
                    // Links each detail to the plan and collects its content rows into one flat
                    // list. It then clears the navigation properties, so each row type is saved
                    // only through its own batch call.
                    Nav_DepTrainPlanDetail.ForEach(i =>
                    {
                        i.DEP_TRAIN_PLAN_ID = entity.ID;
                        planContent.AddRange(i.Nav_DepTrainPlanContent);
                        i.Nav_DepTrainPlanContent = null;
                        i.Nav_TrainCheckTypeEnum = null;
                        i.Nav_TrainTypeEnum = null;
                    });
                }
                // Clears the plan's navigation properties so the update writes only the plan row
                // itself.
                entity.Nav_DepTrainPlanDetail = null;
                entity.Nav_LaunchDepartment = null;
                entity.Nav_LaunchUser = null;
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    entity.STATUS = BaseData.Domain.Enums.PF.PFStandardStatus.Audited;
                    // The first argument is a timestamp in yyyyMMddHHmmss form. The save lambda is
                    // passed to InsertApprove instead of running here, so the rows are written
                    // through the approval call with the status already set to Audited.
                    MFlowPermitService.InsertApprove(DateTime.Now.ToString("yyyyMMddHHmmss"), "SE009", "", entity.ID, "SE009_SHOWPRINT", entity.TaskID, true, () =>
                    {
                        UpdateEntityNoCommit(entity);
                        if (Nav_DepTrainPlanDetail != null) BantchSaveEntityNoCommit(Nav_DepTrainPlanDetail);
                        if (planContent != null) BantchSaveEntityNoCommit(planContent);
                    }, null, userID, null, null, "", "SE009_SHOWPRINT", null, "");
                    return true;
                }
                else
                {
                    // Without SaveAndNotify, the plan keeps status 0 and can be edited again
                    // later.
                    UnifiedCommit(() =>
                    {
                        UpdateEntityNoCommit(entity);
                        if (Nav_DepTrainPlanDetail != null) BantchSaveEntityNoCommit(Nav_DepTrainPlanDetail);
                        if (planContent != null) BantchSaveEntityNoCommit(planContent);
                    });
                    return true;
                }
            });
        }
        #endregion

        [HttpGet]
        [Route("departmentTrainPlanAgree")]
        public JsonActionResult<bool> departmentTrainPlanAgree(string id)
        {
            return SafeExecute(() =>
            {
                // Passes this endpoint's route string and the id to the shared callback service
                // and returns its result.
                return ApproveCallBackService.CallBack("SE/SEDepTrainPlan/departmentTrainPlanAgree", id);
            });

        }
    }
}
