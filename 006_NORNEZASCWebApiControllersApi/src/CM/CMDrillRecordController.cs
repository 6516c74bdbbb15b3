/*
 * Exposes web API endpoints for one record type and its child lists and attached files. FullUpdate
 * either saves everything at once as a draft or validates the input and submits it for approval.
 * GetOrder reads a record back with signed evaluators listed first. DrillRecordEnd passes an
 * approval-end id on to the callback service. FullUpdate detaches each navigation collection from
 * the entity first, then saves each collection separately. The draft path and the submit path save
 * the same set of rows.
 */
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    [Route("api/CM/CMDrillRecord")]
    public class CMDrillRecordController : AuthorizeApiController<T_CM_DRILL_RECORD>
    {
        /// <summary>
        /// Creates the approval in FullUpdate's submit path and receives the save closure.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        /// <summary>
        /// Used only by DrillRecordEnd to relay the approval-end callback.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMUserService UserService { get; set; }
        public CMDrillRecordController(
            IFMFlowPermitService mFlowPermitService,
            IPFApproveCallBackService approveCallBackService,
            IFMNotificationTaskService notificationTaskService,
            IFMUserService userService
            ) : base()
        {
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            NotificationTaskService = notificationTaskService;
            UserService = userService;
        }
        #region 新增修改对象
        /// <summary>
        /// 新增修改对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_CM_DRILL_RECORD entity)
        {
            return SafeExecute(() =>
            {
                // Each navigation collection is moved into a local and cleared on the entity, so
                // the entity update does not carry these collections. Each collection is then
                // saved by its own batch call below.
                var ListUser = entity.Nav_ListUserEstimate;
                entity.Nav_ListUserEstimate = null;
                var ListDepartment = entity.Nav_ListDepartment;
                entity.Nav_ListDepartment = null;
                var ListSummaryRequirement = entity.Nav_ListSummaryRequirement;
                entity.Nav_ListSummaryRequirement = null;
                var FilesSummary = entity.Nav_FilesSummary;
                entity.Nav_FilesSummary = null;
                var FilesRecord = entity.Nav_FilesRecord;
                entity.Nav_FilesRecord = null;
                var FilesStander = entity.Nav_FilesStander;
                entity.Nav_FilesStander = null;
                if (ListUser != null && ListUser.Any())
                {
                    // The first evaluator in submitted order is marked as signed and agreed.
                    // GetOrder later sorts by ISSIGN, so this entry comes back first.
                    ListUser.ToList()[0].ISSIGN = true; //设置标志位
                    ListUser.ToList()[0].ISAGREE = true; //设置标志位
                    foreach (var user in ListUser)
                    {
                        // Nested navigation objects are cleared on every child row, here and in
                        // the two loops below, so the rows are saved without their referenced
                        // objects.
                        user.Nav_User = null;
                    }
                }
                if (ListSummaryRequirement != null && ListSummaryRequirement.Any())
                {
                    foreach (var user in ListSummaryRequirement)
                    {
                        user.Nav_TypeRequirement = null;
                    }
                }
                if (ListDepartment != null && ListDepartment.Any())
                {
                    foreach (var user in ListDepartment)
                    {
                        user.Nav_Department = null;
                    }
                }

                // A draft skips validation and saves all rows inside one unified commit. Any other
                // status is validated and then submitted for approval.
                if (entity.STATUS == PFStandardStatus.Draft)
                {
                    UnifiedCommit(() =>
                    {
                        // A null or empty collection is skipped, so nothing is saved for that
                        // child type.
                        if (entity != null) UpdateEntityNoCommit(entity);
                        if (ListUser != null && ListUser.Any()) BantchSaveEntityNoCommit(ListUser);
                        if (ListDepartment != null && ListDepartment.Any()) BantchSaveEntityNoCommit(ListDepartment);
                        if (ListSummaryRequirement != null && ListSummaryRequirement.Any()) BantchSaveEntityNoCommit(ListSummaryRequirement);
                        if (FilesSummary != null && FilesSummary.Any()) BantchSaveEntityNoCommit(FilesSummary);
                        if (FilesRecord != null && FilesRecord.Any()) BantchSaveEntityNoCommit(FilesRecord);
                        if (FilesStander != null && FilesStander.Any()) BantchSaveEntityNoCommit(FilesStander);
                    });
                }
                else
                {
                    // Checks run in this order and stop at the first missing item by throwing.
                    // FilesRecord and FilesStander are not required.
                    if (string.IsNullOrEmpty(entity.NAME)) throw new Exception("请填写评估主题！");
                    if (entity.NAME_ID == Guid.Empty)
                        throw new Exception("请选择应急演练名称！");
                    if (entity.TIME == null)
                        throw new Exception("请选择演练时间！");
                    if (string.IsNullOrEmpty(entity.PLACE))
                        throw new Exception("请填写演练地点！");
                    if (ListUser == null || !ListUser.Any())
                        throw new Exception("请选择评估人！");
                    if (ListDepartment == null || !ListDepartment.Any())
                        throw new Exception("请选择内部参与演练单位！");
                    if (ListSummaryRequirement == null || !ListSummaryRequirement.Any())
                        throw new Exception("请选择演练总结要求！");
                    if (FilesSummary == null || !FilesSummary.Any())
                        throw new Exception("请选择演练总结报告！");

                    // A fresh approval id is set on the entity before the closure is built. The
                    // closure's UpdateEntityNoCommit writes it onto the record, and the same id is
                    // passed to InsertApprove.
                    entity.APPROVE_ID = Guid.NewGuid();
                    // The format yields 14 digits, so the code passed below is "CM" plus those
                    // digits, 16 characters in all.
                    var task = DateTime.Now.ToString("yyyyMMddHHmmss");
                    // The save closure is passed to InsertApprove instead of running here, so
                    // whether and when the rows are saved is decided inside that call. The record
                    // id, TaskID and the approval title are passed along with it.
                    MFlowPermitService.InsertApprove("CM" + task, "CM034", null, entity.ID, "CM034_SHOWPRINT", entity.TaskID, true, () =>
                    {
                        if (entity != null) UpdateEntityNoCommit(entity);
                        if (ListUser != null && ListUser.Any()) BantchSaveEntityNoCommit(ListUser);
                        if (ListDepartment != null && ListDepartment.Any()) BantchSaveEntityNoCommit(ListDepartment);
                        if (ListSummaryRequirement != null && ListSummaryRequirement.Any()) BantchSaveEntityNoCommit(ListSummaryRequirement);
                        if (FilesSummary != null && FilesSummary.Any()) BantchSaveEntityNoCommit(FilesSummary);
                        if (FilesRecord != null && FilesRecord.Any()) BantchSaveEntityNoCommit(FilesRecord);
                        if (FilesStander != null && FilesStander.Any()) BantchSaveEntityNoCommit(FilesStander);
                    }, entity.APPROVE_ID, null, null, null, null, "CM034_SHOWPRINT", null, "应急演练活动记录审批");
                }
                // Both paths return true. Validation failures leave by exception instead.
                return true;
            });
        }
        #endregion

        #region 对象
        /// <summary>
        /// 对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetOrder")]
        public JsonActionResult<T_CM_DRILL_RECORD> GetOrder([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var result = GetEntity<T_CM_DRILL_RECORD>(filter: filter);
                // OrderByDescending on a bool puts true first, and LINQ ordering is stable. For
                // example, ISSIGN values [false, true, false] come back as [true, false, false].
                if (result.Nav_ListUserEstimate != null && result.Nav_ListUserEstimate.Any())
                {
                    result.Nav_ListUserEstimate = result.Nav_ListUserEstimate.OrderByDescending(e => e.ISSIGN).ToList();
                }
                return result;
            });
        }
        #endregion

        /// <summary>
        /// 审批结束回调
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("DrillRecordEnd")]
        public JsonActionResult<bool> DrillRecordEnd(string id)
        {
            return SafeExecute(() =>
            {
                // The id is forwarded unchanged together with a fixed route string, and the
                // callback service's result is returned as is.
                return ApproveCallBackService.CallBack("CM/CMDrillPlan/DrillRecordEnd", id);
            });
        }

    }
}
