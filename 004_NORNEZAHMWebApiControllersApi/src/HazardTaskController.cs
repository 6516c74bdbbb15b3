/*
 * Exposes Web API endpoints for T_HM_HAZARD_TASK rows and the records built from them. FullUpdate
 * takes a posted task with its child collections, flattens and detaches them, fills defaults, and
 * hands every write to MFlowPermitService.InsertApprove as a callback, which can also start an
 * approval. UserSignin marks the caller's detail and user rows 已完成. When the caller has detail
 * rows, it also builds a T_HM_HAZARD_RECORD with users, files and details copied from
 * evaluate-hazard rows, plus a notice, and saves everything in one UnifiedCommit. RejectUpdate and
 * PersonalApprove go through ApproveCallBackService, HMOrderPaged limits listing by department,
 * and the remaining endpoints delegate to base-class Wit* helpers.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using Microsoft.Extensions.Primitives;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// T_HM_HAZARD_TASK控制器类
    /// </summary>
    [Route("api/HM/HMHazardTask")]
    [Route("api/HM/HazardTask")]
    public class HazardTaskController : AuthorizeApiController<T_HM_HAZARD_TASK>
    {
        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IPFCodeRuleService CodeRuleService { get; set; }
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        private IFMDepartmentService DepartmentService { get; set; }

        /// <summary>
        /// Services are injected once here and kept in private properties. MFlowPermitService is
        /// used only by FullUpdate, CodeRuleService only by UserSignin, DepartmentService only by
        /// HMOrderPaged, and ApproveCallBackService by PersonalApprove and RejectUpdate.
        /// </summary>
        public HazardTaskController(IFMNotificationTaskService notificationTaskService, IPFCodeRuleService codeRuleService,
            IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService, IFMDepartmentService departmentService)
        {
            this.NotificationTaskService = notificationTaskService;
            this.CodeRuleService = codeRuleService;
            this.MFlowPermitService = mFlowPermitService;
            this.ApproveCallBackService = approveCallBackService;
            this.DepartmentService = departmentService;
        }

        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<Boolean> FullUpdate([FromBody] T_HM_HAZARD_TASK entity)
        {
            return SafeExecute(() =>
            {
                // The navigation collections are copied to locals before being nulled on the
                // entity below. This lets the task row be written on its own while its children
                // are written through separate batch saves.
                var files = entity.Nav_Files;
                var riskDetail = entity.Nav_Detail;
                var areas = entity.Nav_Areas;
                var identifyings = entity.Nav_Identifyings;
                var users = new List<T_HM_HAZARD_TASK_DETAIL_USER>();
                var subIdentifyings = new List<T_HM_HAZARD_TASK_DETAIL_IDENTIFYING>();

                // Each detail's user and identifying children are lifted into the flat lists users
                // and subIdentifyings. They are then cleared on the detail so that saving the
                // details does not also carry their children.
                riskDetail.ForEach(detail =>
                {
                    if (detail.Nav_Users != null)
                    {
                        detail.Nav_Users.ForEach(user =>
                        {
                            //变更
                            if (user.USER_ID != detail.RECORD_USER_ID)
                            {
                                // Only the user row matching the detail's RECORD_USER_ID keeps its
                                // posted ROW_NO. For example, a detail recorded by user A with
                                // users A and B leaves A's ROW_NO unchanged and sets B's to 999.
                                user.ROW_NO = 999;
                            }
                        });
                        users.AddRange(detail.Nav_Users);
                        detail.Nav_Users = null;
                    }
                    if (detail.Nav_Identifyings != null)
                    {
                        subIdentifyings.AddRange(detail.Nav_Identifyings);
                        detail.Nav_Identifyings = null;
                    }
                });

                // A missing or Guid.Empty liable user falls back to the current session user.
                if (entity.LIABLE_USER_ID == null || entity.LIABLE_USER_ID == Guid.Empty)
                {
                    entity.LIABLE_USER_ID = AppContext.CurrentSession.UserID;
                }

                // Clearing these references means UpdateEntityNoCommit(entity) later writes only
                // the task's own columns.
                entity.Nav_Files = null;
                entity.Nav_Detail = null;
                entity.Nav_Areas = null;
                entity.Nav_Identifyings = null;

                // Back-references on the link rows are cleared so that only their foreign-key
                // values go into the batch save.
                identifyings?.ForEach(identifying =>
                {
                    identifying.Nav_Identifying = null;
                    identifying.Nav_Task = null;
                });
                areas?.ForEach(o =>
                {
                    o.Nav_Area = null;
                    o.Nav_Task = null;
                });
                // The initiating department defaults to the current user's DEPARTMENT_ID and stays
                // null if that user is not found.
                if (entity.INITIATING_DEPARTMENT == null)
                {
                    var user = GetEntity<T_FM_USER>(t => t.ID == AppContext.CurrentSession.UserID);
                    if (user != null)
                        entity.INITIATING_DEPARTMENT = user.DEPARTMENT_ID;
                }

                var orgId = AppContext.CurrentSession.OrgId;

                #region 审批流程模块

                // Every save first resets the status to 草稿 and clears APPROVECODE. Only a PUBLISH
                // value of "SaveAndNotify" switches the status to 审批中 and sets addPor.
                entity.STATUS = FOPreMeetingStatusEnum.草稿;//任务状态为草稿
                entity.APPROVECODE = null;//审批编码
                var addPor = false;//是否新增审批数据
                T_FM_NOTIFICATION_TASK task = null;
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    entity.STATUS = FOPreMeetingStatusEnum.审批中;//选中【保存并提交】，任务状态为审批中
                    addPor = true;
                    // The approval code is the local time to the second as 14 digits, so two
                    // submissions in the same second get the same code.
                    entity.APPROVECODE = DateTime.Now.ToString("yyyyMMddHHmmss");
                    // When a notification task ID was posted, that task is fetched with
                    // "HM101_SHOWPRINT". SOURCE_DATA_ID is filled with this task's ID only if it
                    // is still null, and the task is saved inside the callback below.
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetEntityTask(entity.TaskID, "HM101_SHOWPRINT");
                        if (task.SOURCE_DATA_ID == null)
                            task.SOURCE_DATA_ID = entity.ID;
                    }
                }

                // The approve code, "HM102", the task ID and addPor are passed with a callback
                // that holds all the writes. A plain save passes addPor false and a null code. The
                // NoCommit calls rely on whoever runs the callback to commit them together.
                MFlowPermitService.InsertApprove(entity.APPROVECODE, "HM102", null, entity.ID, "HM101_SHOWPRINT", null, addPor, () =>
                {
                    // Writes run in a fixed order: task, notification task, files, details,
                    // identifyings, sub-identifyings, areas, users. Each collection is skipped
                    // when it is null or empty.
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (task != null) UpdateEntityNoCommit(task);
                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                    if (riskDetail != null && riskDetail.Any()) BantchSaveEntityNoCommit(riskDetail);
                    if (identifyings != null && identifyings.Any()) BantchSaveEntityNoCommit(identifyings);
                    if (subIdentifyings != null && subIdentifyings.Any()) BantchSaveEntityNoCommit(subIdentifyings);
                    if (areas != null && areas.Any()) BantchSaveEntityNoCommit(areas);
                    if (users.Any()) BantchSaveEntityNoCommit(users);
                });


                #endregion

                // True is returned once InsertApprove returns without throwing.
                return true;
            }, 0);
        }

        [HttpGet]
        [Route("PersonalApprove")]
        public JsonActionResult<Boolean> PersonalApprove(String id)
        {
            return SafeExecute(() => {
                // The id is forwarded together with the fixed route key
                // "HM/HMHazardTask/PersonalApprove", and the service's boolean is returned
                // unchanged.
                return ApproveCallBackService.CallBack("HM/HMHazardTask/PersonalApprove", id);
            }, 0);
        }

        [HttpPost]
        [Route("GetUserDealStatus")]
        public JsonActionResult<Boolean> GetUserDealStatus([FromBody] T_HM_HAZARD_TASK entity)
        {
            return SafeExecute(() =>
            {
                var orgId = AppContext.CurrentSession.OrgId;
                // The task is reloaded within the session's org, with each detail's users
                // included, so the check uses stored statuses rather than the posted body.
                var model = GetEntity<T_HM_HAZARD_TASK>(t => t.ID == entity.ID,new BaseFilter(orgId) {Include = new string[] { "Nav_Detail.Nav_Users.Nav_User" } });
                var loginUserId = AppContext.CurrentSession.UserID;
                var isNot = false;
                // The loop stops at the first detail that has a user row for the login user still
                // 未完成 and returns true. For example, with two details where only the second holds
                // such a row, the first pass finds a count of 0, the second finds 1, and the
                // result is true. A task with no such row returns false.
                foreach (var item in model.Nav_Detail)
                {
                    var count = item.Nav_Users.Count(t => t.USER_ID == loginUserId&& t.DEAL_STATUS==FOUserShiftStatusEnum.未完成);
                    if (count>0)
                    {
                        isNot = true;
                        break;
                    }
                    isNot = false;
                }
                return isNot;
            }, 0);
        }

        [HttpPost]
        [Route("UserSignin")]
        public JsonActionResult<Boolean> UserSignin([FromBody] T_HM_HAZARD_TASK model)
        {
            return SafeExecute(() =>
            {
                var orgId = AppContext.CurrentSession.OrgId;
                var userID = AppContext.CurrentSession.UserID;
                // Every user row under any detail of the task, across all its details.
                var users = GetEntities<T_HM_HAZARD_TASK_DETAIL_USER>(t => t.Nav_Task_Detail.TASK_ID == model.ID, new BaseFilter(orgId));

                // Nav_Identifyings is needed later to match evaluate hazards, and Nav_User
                // supplies the notice recipient's name.
                var riskDetails = GetEntities<T_HM_HAZARD_TASK_DETAIL>(t => t.TASK_ID == model.ID, new BaseFilter(orgId) { Include = new string[] { "Nav_Identifyings", "Nav_Area", "Nav_User" } });

                // The rows picked here get DEAL_STATUS 已完成 in the loops below. These same
                // selections are later batch-updated with only the DEAL_STATUS column.
                var currUser = users.Where(t => t.USER_ID == userID);
                var currDetail = riskDetails.Where(t => t.RECORD_USER_ID == userID);
                foreach (var user in currUser)
                {
                    user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                }
                foreach (var detail in currDetail)
                {
                    detail.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                }
                // This counts the caller's details still 未完成 after the loop above. A record is
                // built only when that count is 0 and the caller has at least one detail on the
                // task.
                var dealedCount = currDetail.Count(t => t.DEAL_STATUS == FOUserShiftStatusEnum.未完成);
                T_HM_HAZARD_TASK entity = null;
                List<T_HM_HAZARD_RECORD> hazardRecords = new List<T_HM_HAZARD_RECORD>();
                List<T_HM_HAZARD_RECORD_USER> allUsers = new List<T_HM_HAZARD_RECORD_USER>();
                List<T_HM_HAZARD_RECORD_FILE> allFiles = new List<T_HM_HAZARD_RECORD_FILE>();
                List<T_HM_HAZARD_RECORD_DETAIL> details = new List<T_HM_HAZARD_RECORD_DETAIL>();
                List<T_FM_NOTIFICATION_TASK> sendNotices = null;

                // The record object is always created but is added to hazardRecords, and so saved,
                // only inside the branch below.
                var record = new T_HM_HAZARD_RECORD();
                if (dealedCount == 0 && currDetail.Any())
                {
                    // The task is reloaded with files, areas and identifyings because the record
                    // copies their values and names.
                    entity = GetEntity<T_HM_HAZARD_TASK>(model.ID, "Nav_Files", "Nav_Areas.Nav_Area", "Nav_Identifyings.Nav_Identifying");
                    
                    var titles = new List<string>();
                    var ids = new List<Guid>();
                    var names = new List<string>();
                    var recordIds = new List<Guid>();

               


                    record.ID = Guid.NewGuid();
                    // The record code comes from the code rule service with code type 510 and a
                    // count of 1.
                    record.CODE = CodeRuleService.NewGenSerial(new SystemCodeFilter { CodeType = 510, Count = 1, OrgId = orgId });
                    record.INITIATING_DEPARTMENT = entity.INITIATING_DEPARTMENT;
                    record.NOTE_TAKER_ID = userID;
                    record.STATUS = FOPreMeetingStatusEnum.草稿;
                    // LEVEL is fixed to 公司, and the status starts as 草稿.
                    record.LEVEL = FMDepartmentType.公司;
                    record.START_TIME = entity.START_TIME;
                    record.END_TIME = entity.END_TIME;
                    record.ORG_ID = orgId;
                    record.LIABLE_USER_ID = entity.LIABLE_USER_ID;
                    record.PLAN_ID = entity.PLAN_ID;
                    // Names are joined with "、". For example, areas named A and B give "A、B".
                    record.AREAS = string.Join("、", entity.Nav_Areas.Select(t => t.Nav_Area.NAME));
                    record.IDENTIFYINGS = string.Join("、", entity.Nav_Identifyings.Select(t => t.Nav_Identifying.NAME));
                    hazardRecords.Add(record);
                    // The four parallel lists each get exactly one entry. The resulting notice
                    // goes to the caller, with the name taken from the first of the caller's
                    // details.
                    titles.Add("职业危害辨识记录" + DateTime.Now.ToShortDateString());
                    ids.Add(userID.Value);
                    names.Add(currDetail.FirstOrDefault().Nav_User.NAME);
                    recordIds.Add(record.ID);

                    if (currDetail.Any())
                    {
                        var areaList = currDetail.Select(t => t.AREA_ID).ToList();

                        // Only evaluate hazards with STATUS 0 in the areas of the caller's details
                        // are loaded, in one query, and then matched per detail in memory.
                        var evaluateHazards = GetEntities<T_HM_EVALUATE_HAZARD>(t => areaList.Contains(t.AREA_ID.Value)&&t.STATUS==0, new BaseFilter(orgId));
                        foreach (var detail in currDetail)
                        {
                            //一个区域下的作业
                            var areaEvaluateHazards = evaluateHazards.Where(t => t.AREA_ID == detail.AREA_ID && detail.Nav_Identifyings.Select(x => x.IDENTIFYING_ID).Contains(t.IDENTIFYING_ID));
                            // A record detail is created for each evaluate hazard that matches
                            // both the detail's area and one of the detail's identifying IDs.
                            // Exposure values, position and occupational risk are copied, with
                            // MODIFY_TYPE set to UnModify.
                            if (areaEvaluateHazards.Any())
                            {
                                foreach (var evaluate in areaEvaluateHazards)
                                {
                                    details.Add(new T_HM_HAZARD_RECORD_DETAIL
                                    {
                                        ID = Guid.NewGuid(),
                                        RECORD_ID = record.ID,
                                        AREA_ID = detail.AREA_ID,
                                        IDENTIFYING_ID = evaluate.IDENTIFYING_ID,
                                        ORG_ID = orgId,
                                        MODIFY_TYPE = HMModifyEnum.UnModify,
                                        EXPOSURE_LIMIT_VALUE = evaluate.EXPOSURE_LIMIT_VALUE,
                                        EXPOSURE_NUMBER = evaluate.EXPOSURE_NUMBER,
                                        EXPOSURE_TIME = evaluate.EXPOSURE_TIME,
                                        EVALUATE_HAZARD_ID = evaluate.ID,
                                        HAZARD_POSITION = evaluate.HAZARD_POSITION,
                                        OCCUPATIONALRISK_ID = evaluate.OCCUPATIONALRISK_ID
                                    });
                                }
                            }
                            // The task user rows of this detail become record users in the
                            // detail's area. The caller is marked 已完成 and everyone else 未完成.
                            var areaUsers = users.Where(t => t.TASK_DETAIL_ID == detail.ID);
                            foreach (var areaUser in areaUsers)
                            {
                                var allUser = new T_HM_HAZARD_RECORD_USER();
                                allUser.RECORD_ID = record.ID;
                                allUser.AREA_ID = detail.AREA_ID;
                                allUser.USER_ID = areaUser.USER_ID;
                                allUser.ORG_ID = detail.ORG_ID;
                                if (areaUser.USER_ID != userID)
                                {
                                    allUser.DEAL_STATUS = FOUserShiftStatusEnum.未完成;
                                }
                                else
                                {
                                    allUser.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                                }
                                allUsers.Add(allUser);
                            }

                            // Only the first row for each USER_ID and AREA_ID pair is kept. For
                            // example, the same user on two details in one area yields a single
                            // record user.
                            allUsers = allUsers.DistinctBy(u => new { u.USER_ID, u.AREA_ID }).ToList();
                        }
                    }

                    // Each task file becomes a record file carrying the same IMG_FILE_ID.
                    if (entity.Nav_Files != null)
                    {
                        foreach (var file in entity.Nav_Files)
                        {
                            var classFile = new T_HM_HAZARD_RECORD_FILE();
                            classFile.RECORD_ID = record.ID;
                            classFile.IMG_FILE_ID = file.IMG_FILE_ID.Value;
                            classFile.ORG_ID = orgId;
                            allFiles.Add(classFile);
                        }
                    }
                    // This scans every user row of the task, not just the caller's. When none is
                    // left 未完成, the task status becomes Finish. Otherwise the reloaded task keeps
                    // its stored status.
                    var dealedUsers = users.Where(t => t.DEAL_STATUS == FOUserShiftStatusEnum.未完成);
                    if (!dealedUsers.Any())
                    {
                        entity.STATUS = FOPreMeetingStatusEnum.Finish;
                    }
                    // The deadline is the short date seven days ahead with " 23:59:59" appended.
                    // For example, signing in on any day gives a deadline at the last second of
                    // the seventh day after. The notice uses code "HM100".
                    sendNotices = NotificationTaskService.InsertUserNoticeTaskModels(titles, recordIds, orgId, ids, names, DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(7).ToShortDateString()+" 23:59:59"), 0, "HM100");
                }
                T_FM_NOTIFICATION_TASK taskFinish = null;
                if (model.TaskID != null)
                {
                    // The finish model for the posted notification task is built here and saved in
                    // the same commit.
                    taskFinish = NotificationTaskService.FOGetTaskFinishModel(model.TaskID, model.ID, "");
                }
                // All changes are written in one UnifiedCommit. The task updates only its STATUS
                // column, and the record, its users, files, details and notices are added as new
                // rows.
                UnifiedCommit(() =>
                {
                    if (currUser.Any()) BantchUpdateEntityNoCommit(currUser, "DEAL_STATUS");
                    if (currDetail.Any()) BantchUpdateEntityNoCommit(currDetail, "DEAL_STATUS");
                    if (entity != null)
                        UpdateEntityNoCommit(entity, "STATUS");
                    if (hazardRecords != null && hazardRecords.Any()) BantchAddEntityNoCommit(hazardRecords);
                    if (allUsers != null && allUsers.Any()) BantchAddEntityNoCommit(allUsers);
                    if (allFiles != null && allFiles.Any()) BantchAddEntityNoCommit(allFiles);
                    if (details != null && details.Any()) BantchAddEntityNoCommit(details);
                    if (sendNotices != null && sendNotices.Any()) BantchAddEntityNoCommit(sendNotices);
                    if (taskFinish != null) UpdateEntityNoCommit(taskFinish);
                });

                return true;
            }, 0);
        }
        
        /// <summary>
        /// 获取筛选出去的区域
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPagedArea")]
        public PagedActionResult<T_HM_RISK_AREA> OrderPagedArea([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeGetPagedData<T_HM_RISK_AREA>(result =>
            {
                // Parameter1 carries a task ID as text. Guid.Parse throws when it is not a valid
                // GUID.
                if(pageFilter.Parameter1 != null)
                {
                    // This returns the risk areas linked to that task through
                    // T_HM_HAZARD_TASK_AREA.
                    var list = GetEntities<T_HM_HAZARD_TASK_AREA>(t => t.TASK_ID == Guid.Parse(pageFilter.Parameter1), new BaseFilter(pageFilter.GetOrgId()) {Include = new string[] { "Nav_Area" } }).Select(e=>e.Nav_Area).ToList();

                    // A task with no linked areas falls back to all risk areas matching the page
                    // filter.
                    if(list.Count == 0)
                    {
                        list = GetEntities<T_HM_RISK_AREA>(null, pageFilter).ToList();
                    }

                    // Paging is done in memory after loading the whole list. For example,
                    // PageIndex 2 with Limit 10 skips 10 rows and takes the next 10, while
                    // TotalCount remains the full list length.
                    result.TotalCount = list.Count;
                    result.Data = list.Skip((pageFilter.PageIndex - 1) * pageFilter.Limit).Take(pageFilter.Limit).ToList();

                }
                else
                {
                    var list = GetEntities<T_HM_RISK_AREA>(null, pageFilter).ToList();
                    result.TotalCount = list.Count;
                    result.Data = list.Skip((pageFilter.PageIndex - 1) * pageFilter.Limit).Take(pageFilter.Limit).ToList();
                }

            });
        }
        [HttpPost]
        [Route("HMOrderPaged")]
        public PagedActionResult<T_HM_HAZARD_TASK> HMOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This endpoint is not wrapped in SafeGetPagedData, so an exception here is not turned
            // into a result object by this method.
            PagedActionResult<T_HM_HAZARD_TASK> data = new PagedActionResult<T_HM_HAZARD_TASK>();
            var loginUserId = AppContext.CurrentSession.UserID;
            // Two lookups decide full visibility: the enabled user with CODE "admin", and the
            // department of a user whose approve role NAME is "安环部负责人". Either lookup is null when
            // no row matches.
            var adminUserId = GetEntity<T_FM_USER>(t => t.CODE == "admin" && t.ENABLE_STATUS == (int)EnableStatusEnum.Enable)?.ID;
            // DepartmentID.Value throws InvalidOperationException when the session has no
            // department.
            Guid loginDeptId = AppContext.CurrentSession.DepartmentID.Value;
            Guid? adminDeptId = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "安环部负责人")?.DEPARTMENT_ID;

            // The admin user, or anyone in that department, sees all tasks.
            if (loginUserId == adminUserId || (loginDeptId == adminDeptId))
            {
                data = GetOrderPageEntities<T_HM_HAZARD_TASK>(null, pageFilter);
            }
            else
            {
                // deptId.Value throws when no enabled user matches the login ID.
                var deptId = GetEntity<T_FM_USER>(t => t.ID == loginUserId && t.ENABLE_STATUS == (int)EnableStatusEnum.Enable)?.DEPARTMENT_ID;
                List<Guid> depeIds = new List<Guid> { deptId.Value };
                List<Guid> departmentIds = new List<Guid> { loginDeptId };
                // The ID list starts with the session department. The service receives the stored
                // department and may extend the list by ref, and the result filters tasks by
                // INITIATING_DEPARTMENT.
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, depeIds, ref departmentIds);

                if (departmentIds != null && departmentIds.Any())
                {
                    data = GetOrderPageEntities<T_HM_HAZARD_TASK>(t => departmentIds.Contains(t.INITIATING_DEPARTMENT.Value), pageFilter);
                }
                else
                    data.Data = null;
            }
            return data;
        }
        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<Boolean> RejectUpdate([FromBody] T_PF_APPROVE entity)
        {
            return SafeExecute(() =>
            {
                T_PF_APPROVE approve = null;
                List<T_PF_APPROVE_DETAIL> detail = null;
                T_FM_NOTIFICATION_TASK task = null;
                string Msg = string.Empty;
                // The task is found through the approval's DATA_ID, with its liable user loaded so
                // the notice can carry that user's name.
                T_HM_HAZARD_TASK record = GetEntity<T_HM_HAZARD_TASK>(entity.DATA_ID, "Nav_LiableUser");
                // GetApproject fills approve, detail, task and Msg by ref. A false result aborts
                // with the exception below before anything is written.
                var appro = ApproveCallBackService.GetApproject(entity, ref approve, ref detail, ref task, ref Msg);
                if (!appro)
                    throw new Exception("驳回失败！");
                // The task becomes 已驳回, and a seven-day notice titled "职业危害辨识任务-驳回" with code
                // "HM102" goes to its liable user.
                record.STATUS = FOPreMeetingStatusEnum.已驳回;
                var sendNotice = NotificationTaskService.InsertUserNoticeTaskModel("职业危害辨识任务-驳回", entity.DATA_ID, record.ORG_ID, record.LIABLE_USER_ID.Value, record.Nav_LiableUser.NAME, DateTime.Now, DateTime.Now.AddDays(7), 0, "HM102");

                // The status change and the new notice are committed together.
                UnifiedCommit(() =>
                {
                    if (record != null) UpdateEntityNoCommit(record);
                    if (sendNotice != null) AddEntityNoCommit(sendNotice);
                });

                return true;
            }, 0);
        }
        #region Controller基本方法
        /// <summary>
        /// 获取T_HM_HAZARD_TASK列表
        /// </summary>
        /// <param name="filter">查询过滤器</param>
        /// <returns>用户实体列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_TASK>> Entities([FromBody]KeywordFilter filter)
        {
            // Passing null adds no extra condition of its own, so the result depends only on the
            // filter and the base helper.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取T_HM_HAZARD_TASK排序列表
        /// </summary>
        /// <param name="filter">查询过滤器</param>
        /// <returns>T_HM_HAZARD_TASK实体列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_TASK>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取T_HM_HAZARD_TASK分页列表
        /// </summary>
        /// <param name="pageFilter">查询过滤器</param>
        /// <returns>T_HM_HAZARD_TASK实体分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_HAZARD_TASK> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取T_HM_HAZARD_TASK排序分页列表
        /// </summary>
        /// <param name="pageFilter">查询过滤器</param>
        /// <returns>T_HM_HAZARD_TASK实体分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_HAZARD_TASK> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除T_HM_HAZARD_TASK信息
        /// </summary>
        /// <param name="id">URL上的T_HM_HAZARD_TASK Id</param>
        /// <returns>是否操作成功</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<Boolean> Delete(String id)
        {
            // WitRealDelete is used here rather than a soft-delete helper.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新一个T_HM_HAZARD_TASK信息
        /// </summary>
        /// <param name="entity">User实体</param>
        /// <returns>是否操作成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<Boolean> Update([FromBody] T_HM_HAZARD_TASK entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新T_HM_HAZARD_TASK信息
        /// </summary>
        /// <param name="entity">T_HM_HAZARD_TASK实体</param>
        /// <returns>是否操作成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<Boolean> BatchUpdate([FromBody] BatchUpdateModel<T_HM_HAZARD_TASK> entity)
        {
            // The null-conditional means a missing body passes null to the helper instead of
            // throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除T_HM_HAZARD_TASK信息
        /// </summary>
        /// <param name="ids">10000,10001</param>
        /// <returns>是否操作成功</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<Boolean> BatchDelete(String ids)
        {
            // ids is a comma-separated list, as the sample in the summary shows.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 按Id查询一个T_HM_HAZARD_TASK实体
        /// </summary>
        /// <param name="filter">查询过滤器</param>
        /// <returns>User实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_HAZARD_TASK> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion
    }
}
