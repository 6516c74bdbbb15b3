/*
 * Handles risk-source identification records over HTTP: saving a record with its detail rows,
 * per-user confirmation, approval and rejection callbacks, and a read view assembled from several
 * queries. FullUpdate saves the record, and on "SaveAndNotify" it either notifies users who have
 * not confirmed or starts approval directly. PersonalAgree marks the caller's rows 已完成 and starts
 * approval once no row is left 未完成. RejectUpdate resets the other users to 未完成 and notifies the
 * note taker, so the confirm-then-approve cycle runs again. Each write path stages its changes and
 * commits them in one UnifiedCommit call.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Web;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 风险源辨识记录
    /// </summary>
    [Route("api/HM/HMRiskRecord")]
    [Route("api/HM/RiskRecord")]
    public class RiskRecordController : AuthorizeApiController<T_HM_RISK_RECORD>
    {
        /// <summary>
        /// Services injected through the constructor: notices and task completion, code rules,
        /// approval flow start, and approval callbacks.
        /// </summary>
        IFMNotificationTaskService NotificationTaskService { get; set; }
        IPFCodeRuleService CodeRuleService { get; set; }
        IFMFlowPermitService MFlowPermitService { get; set; }
        IPFApproveCallBackService ApproveCallBackService { get; set; }

        public RiskRecordController(IPFCodeRuleService codeRuleService,IFMNotificationTaskService notificationTaskService,
            IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService)
        {
            NotificationTaskService = notificationTaskService;
            CodeRuleService = codeRuleService;
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService=approveCallBackService;
        }

        #region From表单提交数据
        /// <summary>
        /// 从表单提交数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost()]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_RISK_RECORD entity) => SafeExecute(() =>
        {

            // Child collections are captured before the navigation properties are nulled below, so
            // they can still be saved as separate batches.
            var details = entity.Nav_Details;

            // Areas referenced by the submitted details; only record-user rows in these areas take
            // part in the notification step.
            IEnumerable<Guid?> allAreas = details.Select(t => t.AREA_ID);

            // Record-user rows are read from storage, not from the request, so their DEAL_STATUS
            // reflects confirmations already made.
            var users = GetEntities<T_HM_RISK_RECORD_USER>((t => t.RECORD_ID == entity.ID && allAreas.Contains(t.AREA_ID)), new BaseFilter(entity.ORG_ID));

            var identifyings = entity.Nav_Identifyings;

            var files = entity.Nav_Files;

            //清空导航属性
            entity.Nav_Users = null;
            // With navigations cleared, UpdateEntityNoCommit writes only the header row; every
            // child set is written separately inside the commit.
            entity.Nav_Identifyings = null;
            entity.Nav_Files = null;
            entity.Nav_Details = null;
            // The nested evaluation rows of all details are flattened into these three lists and
            // detached from their details, so each type is batch-saved once.
            List<T_HM_RISK_RECORD_DETAIL_WORKDUTY> workdutys = new List<T_HM_RISK_RECORD_DETAIL_WORKDUTY>();
            List<T_HM_RISK_RECORD_DETAIL_EQUIPMENT> equipments = new List<T_HM_RISK_RECORD_DETAIL_EQUIPMENT>();
            List<T_HM_RISK_RECORD_DETAIL_FACILITIES> facilities = new List<T_HM_RISK_RECORD_DETAIL_FACILITIES>();
            details.ForEach(detail =>
            {
                if (detail.Nav_EvaluateRiskRecordWorkduty!=null)
                {
                    workdutys.AddRange(detail.Nav_EvaluateRiskRecordWorkduty);
                    detail.Nav_EvaluateRiskRecordWorkduty=null;
                }
                if (detail.Nav_EvaluateRiskRecordEquipment!=null)
                {
                    equipments.AddRange(detail.Nav_EvaluateRiskRecordEquipment);
                    detail.Nav_EvaluateRiskRecordEquipment=null;
                }
                if (detail.Nav_EvaluateRiskRecordFacilities!=null)
                {
                    facilities.AddRange(detail.Nav_EvaluateRiskRecordFacilities);
                    detail.Nav_EvaluateRiskRecordFacilities=null;
                }
                // A detail without a liable user gets the user whose department and approve role
                // match its liable department and post. If none is found, the exception aborts the
                // request before the commit block runs, so nothing from this call is saved.
                if (!detail.LIABLE_USER_ID.HasValue)
                {
                    var liableUser=GetEntity<T_FM_USER>(t=>t.DEPARTMENT_ID==detail.DEPARTMENT_LIABLE_ID&&t.APPROVE_ROLE_ID==detail.POST_LIABLE_ID);
                    if (liableUser!=null)
                    {
                        detail.LIABLE_USER_ID=liableUser.ID;
                    }
                    else
                    {
                        throw new Exception("未能找到对应责任人！");
                    }
                }
            });
            #region 发送消息
            List<T_FM_NOTIFICATION_TASK> sendNotices = null;
            T_FM_NOTIFICATION_TASK finishNotice = null;
            // Any other PUBLISH value skips notification and approval; the record and its children
            // are only saved.
            if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
            {
                // Finish stays set only when some users still must confirm; the else branch
                // replaces it with 审批中.
                entity.STATUS = FOPreMeetingStatusEnum.Finish;
                List<string> content = new List<string>();
                List<Guid> userIDs = new List<Guid>();
                List<string> userNames = new List<string>();
                List<Guid> recordIDs = new List<Guid>();
                // DistinctBy keeps the first row per USER_ID before the status filter. Example: if
                // a user's first row is 已完成 and a later row in another area is 未完成, that user is
                // not notified.
                var waitT = users.DistinctBy(t => t.USER_ID).Where(t => t.DEAL_STATUS == FOUserShiftStatusEnum.未完成);
                if (waitT.Count() > 0)
                {
                    // All users of the organization are loaded once, so names are found in memory
                    // instead of with one query per user.
                    var allUsers = GetEntities<T_FM_USER>(null, new BaseFilter(entity.ORG_ID));
                    foreach (var user in waitT)
                    {
                        if (user.DEAL_STATUS != FOUserShiftStatusEnum.已完成)
                        {
                            var member = allUsers.Where(t => t.ID == user.USER_ID).FirstOrDefault();

                            // The four lists are parallel: entry i of each describes the same
                            // notice, and the service receives them together.
                            userIDs.Add(user.USER_ID);
                            userNames.Add(member.NAME);
                            content.Add("危险源辨识记录待确认");
                            recordIDs.Add(entity.ID);
                        }
                    }
                    // The deadline is the end of the next day. Called at any time on day D,
                    // AddDays(1) gives D+1, and the parsed string yields D+1 23:59:59. Parsing
                    // relies on the short date format round-tripping under the current culture.
                    sendNotices = NotificationTaskService.InsertUserNoticeTaskModels(content, recordIDs,   entity.ORG_ID, userIDs, userNames, DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 1, "HM063_SHOWPRINT");
                    // Builds the update that closes the caller's current task (TaskID); it is
                    // saved in the same commit as the new notices.
                    finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "HM063_SHOWPRINT");
                }
                else
                {
                    // No one has to confirm, so the record goes straight to approval. The approve
                    // code is the current time as yyyyMMddHHmmss; a call at 14:05:09 gives a code
                    // ending in 140509.
                    entity.STATUS = FOPreMeetingStatusEnum.审批中;
                    entity.APPROVECODE =DateTime.Now.ToString("yyyyMMddHHmmss");
                    // The empty callback means the approval flow adds no writes of its own; the
                    // record, including its new STATUS and APPROVECODE, is saved in the commit
                    // below.
                    MFlowPermitService.InsertApprove(entity.APPROVECODE, "HM064", "", entity.ID, "HM063_SHOWPRINT", entity.TaskID, true, () => { }, null, entity.NOTE_TAKER_ID, null, null, null, "HM063_SHOWPRINT");
                }
            }
            #endregion
            // All staged changes are written together. Empty or null collections are skipped, so
            // batch saves never receive an empty list.
            UnifiedCommit(() =>
            {
                if (entity != null)
                    UpdateEntityNoCommit(entity);

                if (users != null && users.Any()) BantchSaveEntityNoCommit(users);
                if (identifyings != null && identifyings.Any()) BantchSaveEntityNoCommit(identifyings);
                if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                if (details != null && details.Any()) BantchSaveEntityNoCommit(details);
                if (workdutys!=null&&workdutys.Any()) BantchSaveEntityNoCommit(workdutys);
                if (equipments!=null&&equipments.Any()) BantchSaveEntityNoCommit(equipments);
                if (facilities!=null&&facilities.Any()) BantchSaveEntityNoCommit(facilities);
                if (sendNotices != null && sendNotices.Any()) BantchSaveEntityNoCommit(sendNotices);
                if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
            });
            return true;
        });
        #endregion
        #region 获取记录人信息
        /// <summary>
        /// 获取记录人信息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost()]
        [Route("GetRiskRecord")]
        public JsonActionResult<bool> GetRiskRecord([FromBody] T_HM_RISK_RECORD entity) => SafeExecute(() =>
        {

            var record = GetEntity<T_HM_RISK_RECORD>(entity.ID.ToString());
            var orgId =AppContext.CurrentSession.OrgId;
            var userId = AppContext.CurrentSession.UserID;
            // Counts the caller's 未完成 rows on this record. The result is true when the caller
            // still has to confirm. This BaseFilter is built without an organization id.
            var res = GetCount<T_HM_RISK_RECORD_USER>(t => t.RECORD_ID == entity.ID && t.USER_ID == userId && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成, new BaseFilter());
            if (res > 0)
            {
                return true;
            }
            return false;
        });
        #endregion
        #region 查看界面
        /// <summary>
        /// 查看记录人信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost()]
        [Route("FullGet")]
        public JsonActionResult<T_HM_RISK_RECORD> FullGet([FromBody] KeywordFilter filter)
        {
            // Without Parameter1 the header is loaded with a fixed set of navigations; with it,
            // the caller's Include is used unchanged.
            if (filter.Parameter1 == null)
            {
                filter.Include = new string[] { "Nav_Request", "Nav_InitiatingDepartment", "Nav_Identifyings.Nav_Identifying", "Nav_Files.Nav_ImgFile.Nav_File", "Nav_NoteTaker" };
            }
            var res= WitEntity(null, filter);
            // The record id is taken from the first filter rule, so the request must carry at
            // least one rule whose value parses as a Guid; otherwise the constructor throws.
            var id=new Guid(filter.FilterGroup.Rules.ToList()[0].Value.ToString());
            BaseFilter baseFilter = new BaseFilter(filter.GetOrgId());
            // SelectField limits the detail query to these columns and navigation names, which
            // keeps the read view small.
            baseFilter.SelectField = new string[] { "RECORD_ID", "Nav_EvaluateRiskRecordEquipment.Nav_Equipment.NAME", "Nav_EvaluateRiskRecordWorkduty.Nav_Workduty.NAME", "Nav_Area.NAME", "Nav_Identifying.NAME", "Nav_Type.NAME", "Nav_OperationStep.NAME", "Nav_LiableUser.NAME", "Nav_DepartmentLiable.NAME", "Nav_PostLiable.NAME", "RISK_NAME", "RISK_PLACE" };
            var details = GetEntities<T_HM_RISK_RECORD_DETAIL>(t=>t.RECORD_ID == id,baseFilter);
            var record = GetEntity<T_HM_RISK_RECORD>(id);
            BaseFilter baseFilter1 = new BaseFilter(filter.GetOrgId());
            baseFilter1.SelectField = new string[] { "Nav_Area.NAME", "Nav_Users.Nav_User.NAME", "Nav_Users.DEAL_STATUS", "Nav_Users.Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File" };
            // Task details are matched on the record's task and its note taker; each one becomes
            // one signer row below.
            var riskTaskDetails=GetEntities<T_HM_RISK_TASK_DETAIL>(t=>t.TASK_ID==record.TASK_ID&&t.RECORD_USER_ID==record.NOTE_TAKER_ID,baseFilter1);
            var recordUsers = new List<T_HM_RISK_RECORD_USER>() ;
            res.Data.Nav_Users = recordUsers;
                // Builds display-only record-user rows, one per task detail. Names are joined with
                // trailing spaces, so users A and B give "A B ". The sign files are those of the
                // last user in the loop.
                foreach (var task in riskTaskDetails)
                {
                    string userName = "";
                    var sign = new List<T_FM_USER_SIGN_FILE>();
                    foreach (var item in task.Nav_Users)
                    {
                        userName = userName + item.Nav_User.NAME + " ";
                        sign = item.Nav_User.Nav_UserSignFiles;
                }
                var area = new T_HM_RISK_AREA();
                var user = new T_FM_USER();
                var recordUser = new T_HM_RISK_RECORD_USER { Nav_Area = area, Nav_User = user };
                recordUser.Nav_Area.NAME = task.Nav_Area.NAME;
                recordUser.Nav_User.NAME = userName;
                recordUser.Nav_User.Nav_UserSignFiles = sign;
                // Every synthesized row is shown as 已完成, whatever DEAL_STATUS the task users
                // actually have.
                recordUser.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                res.Data.Nav_Users.Add(recordUser);
            }
            res.Data.Nav_Details = details.ToList();
            if (res.Data != null)
            {
                // Details are sorted by area, identifying, type and then risk name, so rows of the
                // same area and identifying appear together.
                res.Data.Nav_Details = details.OrderBy(t=>t.AREA_ID).ThenBy(n=>n.IDENTIFYING_ID).ThenBy(x=>x.TYPE_ID).ThenBy(c=>c.RISK_NAME).ToList();
            }
            return res;
        }
        #endregion
        #region 记录人个人确认
        /// <summary>
        /// 记录人个人确认
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost()]
        [Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_HM_RISK_RECORD entity) => SafeExecute(() =>
        {
            var orgId = AppContext.CurrentSession.OrgId;
            var userId = AppContext.CurrentSession.UserID;
            // Every user row of the record is loaded, not only the caller's, because the pending
            // count below must cover everyone.
            var users = GetEntities<T_HM_RISK_RECORD_USER>(t => t.RECORD_ID == entity.ID,new BaseFilter(orgId));
            var recordUsers = users.Where(t => t.USER_ID == userId);
            // A caller may have several rows, one per area; each of them is confirmed.
            foreach (var recordUser in recordUsers)
            {
                recordUser.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
            }
            // The count sees the statuses just set because recordUsers filters the same users
            // collection. A caller's rows therefore never count as pending here.
            var count=users.Where(t=> t.DEAL_STATUS==FOUserShiftStatusEnum.未完成).Count();
            if (count == 0)
            {
                // This is the last pending confirmation, so the record moves to 审批中 and approval
                // starts. The callback stages the record's STATUS and the caller's DEAL_STATUS, so
                // both are written with the approval.
                var riskRecord = GetEntity<T_HM_RISK_RECORD>(entity.ID);
                riskRecord.STATUS = FOPreMeetingStatusEnum.审批中;
                MFlowPermitService.InsertApprove(DateTime.Now.ToString("yyyyMMddHHmmss"), "HM064", "",  entity.ID, "HM063_SHOWPRINT", entity.TaskID, true, () =>
                    {
                        UpdateEntityNoCommit(riskRecord, new string[] { "STATUS" });

                        if (recordUsers != null && recordUsers.Any()) BantchUpdateEntityNoCommit(recordUsers, new string[] { "DEAL_STATUS" });
                    }, userId: userId);
            }
            else
            {
                // Others are still pending: only the caller's task is closed, and the
                // confirmations are written through the task-finish callback.
                NotificationTaskService.NotificationTaskFinish(entity.TaskID, () => { if (recordUsers != null && recordUsers.Any()) BantchUpdateEntityNoCommit(recordUsers, new string[] { "DEAL_STATUS" }); });
            }

            return true;
        });
        #endregion
        [HttpGet()]
        [Route("PersonalApprove")]
        public JsonActionResult<bool> PersonalApprove(string id) => SafeExecute(() =>
        {
            // Passes the id with this route's key to the shared approval callback service and
            // returns its result.
            return this.ApproveCallBackService.CallBack("HM/HMRiskRecord/PersonalApprove", id);
        });
        [HttpPost()]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE entity) => SafeExecute(() =>
        {
            // These are filled by GetApproject through ref parameters; only its bool result is
            // checked here.
            T_PF_APPROVE approve = null;
            List<T_PF_APPROVE_DETAIL> approveDetails = null;
            T_FM_NOTIFICATION_TASK taskEntity = null;
            string reason = string.Empty;
            var record = GetEntity<T_HM_RISK_RECORD>(entity.DATA_ID, new string[] { "Nav_NoteTaker" });
            // Every confirming user except the note taker is selected; these rows are reset below
            // so those users must confirm again.
            var recordUsers=GetEntities<T_HM_RISK_RECORD_USER>(t=>t.RECORD_ID==entity.DATA_ID&&t.USER_ID!=record.NOTE_TAKER_ID,new BaseFilter(record.ORG_ID));
            // When GetApproject fails, the exception is thrown before any state is changed or
            // committed.
            var res=ApproveCallBackService.GetApproject(entity, ref approve, ref approveDetails, ref taskEntity, ref reason);
            if (!res)
                throw new Exception("驳回失败！");
            // Resetting to 未完成 means PersonalAgree has to collect every confirmation again before
            // approval can restart.
            foreach (var recordUser in recordUsers)
            {
                recordUser.DEAL_STATUS=FOUserShiftStatusEnum.未完成;
            }
            record!.STATUS=FOPreMeetingStatusEnum.已驳回;
            // The rejection notice goes to the note taker with a 24-hour deadline. This needs
            // NOTE_TAKER_ID and the Nav_NoteTaker navigation loaded above.
            var sendNotice = NotificationTaskService.InsertUserNoticeTaskModel("风险源辨识记录-驳回", entity.DATA_ID, record.ORG_ID, record.NOTE_TAKER_ID.Value, record.Nav_NoteTaker.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM064");
            // Record status, notice and reset users are written in one commit.
            UnifiedCommit(() =>
            {
                if (record != null)
                    UpdateEntityNoCommit(record);
                if (sendNotice!=null)
                    AddEntityNoCommit(sendNotice);
                if (recordUsers.Any())
                    BantchSaveEntityNoCommit(recordUsers);
            });
            return true;
        });
        #region 通用方法
        /// <summary>
        /// 获取名实体集合(适应动态搜索、适应分页和排序)
        /// 复杂条件的查询使用KeywordFilter进行查询
        /// entites/1 获取全部
        /// entites/0 获取为参与计算的
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>实体集合</returns>
		[HttpPost()]
        [Route("Entities")]
        public new JsonActionResult<IEnumerable<T_HM_RISK_RECORD>> Entities([FromBody] KeywordFilter filter)
            => WitEntities(null, filter);

        /// <summary>
        /// 获取名实体集合(适应动态搜索、适应分页和排序)
        /// 复杂条件的查询使用KeywordFilter进行查询
        /// OrderEntites/1 获取全部
        /// OrderEntites/0 获取为参与计算的
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>实体集合</returns>
		[HttpPost()]
        [Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_HM_RISK_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
            => WitOrderEntities(null, filter);

        /// <summary>
        /// 名实体分页集合(适应动态搜索、适应分页和排序)
        /// 复杂条件的查询使用KeywordFilter进行查询
        /// paged/1 获取全部
        /// paged/0 获取为参与计算的
        /// </summary>
        /// <param name="pageFilter">分页类</param>
        /// <returns>实体集合</returns>
        [HttpPost()]
        [Route("Paged")]
        public new PagedActionResult<T_HM_RISK_RECORD> Paged([FromBody] KeywordPageFilter pageFilter) => WitPaged(null, pageFilter);

        /// <summary>
        /// 名实体分页集合(适应动态搜索、适应分页和排序)
        /// 复杂条件的查询使用KeywordFilter进行查询
        /// orderPaged/1 获取全部
        /// orderPaged/0 获取为参与计算的
        /// </summary>
        /// <param name="pageFilter">分页类</param>
        /// <returns>实体集合</returns>
		[HttpPost()]
        [Route("OrderPaged")]
        public new PagedActionResult<T_HM_RISK_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter) => WitOrderPaged(null, pageFilter);


        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="id">主键ID</param>
        /// <returns>true/false</returns>
        [HttpGet()]
        [Route("Delete")]
        public new JsonActionResult<bool> Delete(string id) => WitRealDelete(id);

        /// <summary>
        /// 更新实体数据
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>true/false</returns>
        [HttpPost()]
        [Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_HM_RISK_RECORD entity) => WitUpdate(entity);

        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">实体集合</param>
        /// <returns>true/false</returns>
        [HttpPost()]
        [Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_RECORD> entity) => WitBantchUpdate(entity?.Data);

        /// <summary>
        /// 批量删除实体数据
        /// </summary>
        /// <param name="ids">Guid型主键ID,使用逗号分隔,例如： 0B02346F-1100-4A4C-8E3F-2286567B18FD,0B06346F-1130-3A4C-8E3F-2286567B18FD</param>
        /// <returns>true/false</returns>
        [HttpGet()]
        [Route("BatchDelete")]
        public new JsonActionResult<bool> BatchDelete(string ids) => WitRealBatchDelete(ids);

        /// <summary>
        /// 获取实名体数据
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>实体数据</returns>
        [HttpPost()]
        [Route("Get")]
        public new JsonActionResult<T_HM_RISK_RECORD> Get([FromBody] KeywordFilter filter) => this.WitEntity(null, filter);
        #endregion
    }
}
