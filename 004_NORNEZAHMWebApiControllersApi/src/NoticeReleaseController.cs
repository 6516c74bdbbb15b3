/*
 * ASP.NET Core controller for notice release records, reachable under two route prefixes.
 * FullUpdate saves a release together with its files and release-range rows. When the request asks
 * to publish, it also notifies the users of the release-range departments and turns each live
 * detail of the linked evaluation plan into a risk or hazard identification task, with areas,
 * identifyings, per-level details, responsible users and notices to each charge user. Everything
 * is built in memory first and written in one UnifiedCommit at the end, so an exception while
 * building leaves nothing queued. The remaining endpoints delegate to the base class's generic
 * query, update and delete helpers.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Both route attributes apply, so every action below answers under either prefix.
    /// </summary>
    [Route("api/HM/NoticeRelease")]
    [Route("api/HM/HMNoticeRelease")]
    public class NoticeReleaseController : AuthorizeApiController<T_HM_NOTICE_RELEASE>
    {
        /// <summary>
        /// Builds notice and finish-notice entities; FullUpdate and PersonalAgree only receive
        /// models from it and persist them through their own commit.
        /// </summary>
        IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// Supplies the serial codes that FullUpdate assigns to generated risk and hazard tasks.
        /// </summary>
        IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>
        /// Both services come in through the constructor, so they are set before any action runs.
        /// </summary>
        public NoticeReleaseController(IPFCodeRuleService codeRuleService, IFMNotificationTaskService notificationTaskService)
        {
            NotificationTaskService = notificationTaskService;
            CodeRuleService = codeRuleService;
        }

        /// <summary>
        /// 完全更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_NOTICE_RELEASE entity)
        {
            return SafeExecute(() =>
            {
                // Files and release-range rows are captured here and saved as separate batches in
                // the commit, apart from the entity itself.
                var files = entity.Nav_Files;
                var departments = entity.Nav_ReleaseRange;
                entity.Nav_Files = null;
                // Fills in defaults: the release user falls back to the current session user, and
                // the department falls back to that user's department. If no user row matches, the
                // department stays null.
                if (entity.RELEASE_USER_ID == null)
                {
                    entity.RELEASE_USER_ID = AppContext.CurrentSession.UserID;
                }

                if (entity.RELEAS_DEPARTMENT_ID == null)
                {
                    var curUser = GetEntity<T_FM_USER>(t => t.ID == entity.RELEASE_USER_ID);
                    if (curUser != null)
                        entity.RELEAS_DEPARTMENT_ID = curUser.DEPARTMENT_ID;
                }

                #region 消息提醒
                // Stays null unless the release is published; the commit skips null or empty
                // collections.
                List<T_FM_NOTIFICATION_TASK> sendNotices = null;
                T_FM_NOTIFICATION_TASK finishNotice = null;
                #endregion
                #region 辨识任务
                // The task collections start empty, so a plain save queues nothing extra for them.
                Guid depId = Guid.Empty;
                List<T_HM_RISK_TASK> risks = new List<T_HM_RISK_TASK>();
                List<T_HM_RISK_TASK_AREA> listRiskArea = new List<T_HM_RISK_TASK_AREA>();
                List<T_HM_RISK_TASK_IDENTIFYING> listRiskIdentifyings = new List<T_HM_RISK_TASK_IDENTIFYING>();
                List<T_HM_RISK_TASK_DETAIL> listRiskDetails = new List<T_HM_RISK_TASK_DETAIL>();
                List<T_HM_HAZARD_TASK> hazards = new List<T_HM_HAZARD_TASK>();
                List<T_HM_HAZARD_TASK_DETAIL> listHazardDetails = new List<T_HM_HAZARD_TASK_DETAIL>();
                List<T_HM_HAZARD_TASK_IDENTIFYING> listHazardIdentifyings = new List<T_HM_HAZARD_TASK_IDENTIFYING>();
                List<T_HM_HAZARD_TASK_AREA> listHazardArea = new List<T_HM_HAZARD_TASK_AREA>();
                List<T_HM_RISK_TASK_USER> taskUsers = new List<T_HM_RISK_TASK_USER>();
                List<T_FM_NOTIFICATION_TASK> sendNoticeList = null;
                #endregion

                // Only the exact string "SaveAndNotify" publishes. Any other value, or null, saves
                // the release without notices or tasks.
                if (entity.PUBLISH != null && (entity.PUBLISH).Equals("SaveAndNotify"))
                {
                    #region 发送提醒消息
                    entity.RELEASE_STATUS = FOPreMeetingStatusEnum.已发布;
                    var orgId = AppContext.CurrentSession.OrgId;
                    //获取发布范围内的所有人员
                    var allUsers = this.GetDepartmentUsers(entity.Nav_ReleaseRange.Select(t => t.DEPARTMENT_ID).Distinct().ToList(), orgId);
                    var allUsersByName = new List<string>();

                    var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && allUsers.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                    // The names are built in the same order as allUsers. A user missing from the
                    // fetched rows adds a null name, which keeps both lists aligned by index for
                    // the notice call.
                    foreach (var u in allUsers)
                    {
                        var user = users.FirstOrDefault(t => t.ID == u)?.NAME;
                        allUsersByName.Add(user);
                    }
                    // When the request carries the task that led here, that task's finish model is
                    // also fetched and updated in the commit.
                    if (entity.TaskID != Guid.Empty)
                    {
                        // The deadline is built as text and parsed back. Called at 10:00 on any
                        // day, it becomes 23:59:59 of the following day. Both the formatting and
                        // the parsing use the current culture.
                        sendNotices = NotificationTaskService.InsertUserNoticeTaskModels("风险评价计划发布通知", entity.ID, orgId, allUsers, allUsersByName, DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 0, "HM001_SHOWPRINT");
                        finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "");
                    }
                    else
                    {
                        sendNotices = NotificationTaskService.InsertUserNoticeTaskModels("风险评价计划发布通知", entity.ID, orgId, allUsers, allUsersByName, DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 0, "HM001_SHOWPRINT");

                    }
                    // PLAN_ID must have a value when publishing. The plan is loaded with each
                    // detail's areas and identifyings, which the loops below copy.
                    var plan = GetEntity<T_HM_EVALUATION_PLAN>(entity.PLAN_ID.Value, new[] { "Nav_Details.Nav_Areas", "Nav_Details.Nav_Identifyings" });
                    List<Guid?> userIds = plan.Nav_Details.Where(t => t.IS_DELETED == false).Select(t => t.CHARGE_USER_ID).ToList();
                    // Loads the charge users of the live details plus every user with an approval
                    // role. The loops use these rows to find each charge user's department and
                    // name.
                    var departnentUsers = GetEntities<T_FM_USER>(t => userIds.Contains(t.ID) || t.APPROVE_ROLE_ID != null, new BaseFilter(entity.ORG_ID));
                    var depts = GetEntities<T_FM_DEPARTMENT>(t => t.IS_DELETED == false, new BaseFilter(entity.ORG_ID));
                    // Details are split by RISK_TYPE. Each split feeds its own loop and its own
                    // serial request.
                    var riskDetailList = plan.Nav_Details.Where(t => t.IS_DELETED == false && t.RISK_TYPE == HMRiskTypeEnmu.RISK_EVALUATION);
                    var hazardList = plan.Nav_Details.Where(t => t.IS_DELETED == false && t.RISK_TYPE == HMRiskTypeEnmu.HAZARD_EVALUATION);
                    //处理编码
                    var riskCodeList = new List<string>();
                    var chargeUserList = new List<Guid>();
                    var userNameList = new List<string>();
                    var taskIdList = new List<Guid>();
                    var formCodeList = new List<string>();
                    // Requests one serial per risk detail. The result is split on commas and read
                    // by position, so it must hold at least as many codes as there are risk
                    // details.
                    var serialFilter = new SystemCodeFilter
                    {
                        CodeType = 502,
                        Count = riskDetailList.Count(),
                        OrgId = entity.ORG_ID
                    };
                    var riskCode = this.CodeRuleService.NewGenSerial(serialFilter);
                    var riskCodes = riskCode.Split(",");
                    // Asks separately with the same code type for the hazard details, read the
                    // same way through index j.
                    var hazardSerialFilter = new SystemCodeFilter
                    {
                        CodeType = 502,
                        Count = hazardList.Count(),
                        OrgId = entity.ORG_ID
                    };
                    var hazardCode = this.CodeRuleService.NewGenSerial(hazardSerialFilter);
                    var hazardCodes = hazardCode.Split(",");
                    int i = 0;
                    foreach (var riskDetail in riskDetailList)
                    {
                        var riskTask = new T_HM_RISK_TASK();
                        riskTask.ID = Guid.NewGuid();
                        // Despite its name, dept holds the charge user's T_FM_USER row. Its
                        // DEPARTMENT_ID becomes the initiating department and its NAME goes into
                        // the notice name list; both are left unset or null when no row matches.
                        var dept = departnentUsers.FirstOrDefault(t => t.ID == riskDetail.CHARGE_USER_ID);
                        if (dept != null)
                            riskTask.INITIATING_DEPARTMENT = dept.DEPARTMENT_ID;
                        riskTask.CODE = riskCodes[i];
                        i++;
                        // START_TIME and END_TIME are read with .Value, so every plan detail used
                        // here needs both set.
                        riskTask.START_TIME = riskDetail.START_TIME.Value;
                        riskTask.END_TIME = riskDetail.END_TIME.Value;
                        riskTask.LEVEL = riskDetail.LEVEL;
                        riskTask.ORG_ID = riskDetail.ORG_ID;
                        riskTask.LIABLE_USER_ID = riskDetail.CHARGE_USER_ID;
                        // Takes the ID of whichever request row GetEntity returns for an
                        // always-true predicate.
                        riskTask.REQUEST_ID = this.GetEntity<T_HM_REQUEST>(t => true).ID;
                        riskTask.PLAN_ID = entity.PLAN_ID;
                        // Areas, per-level details and identifyings are copied only when the risk
                        // detail has at least one non-deleted area. Otherwise the task is created
                        // bare.
                        if (riskDetail.Nav_Areas.Where(t => t.IS_DELETED == false).Any())
                        {
                            // LEVEL is a "_"-separated list of integers with empty pieces dropped.
                            // For example, "1_2_" yields "1" and "2", and each is parsed and cast
                            // to FMDepartmentType. A non-numeric piece makes int.Parse throw.
                            var levels = riskDetail.LEVEL.Split("_").Where(t => t != "");
                            var areas = riskDetail.Nav_Areas.Where(t => t.IS_DELETED == false);
                            foreach (var area in areas)
                            {
                                var riskArea = new T_HM_RISK_TASK_AREA();
                                riskArea.ORG_ID = entity.ORG_ID;
                                riskArea.AREA_ID = area.AREA_ID;
                                riskArea.TASK_ID = riskTask.ID;
                                listRiskArea.Add(riskArea);
                                foreach (var level in levels)
                                {
                                    // For this area and level, collects the distinct liable
                                    // departments of evaluated risks whose liable department is
                                    // not deleted. Each such department becomes a candidate task
                                    // user.
                                    var userList = GetEntities<T_HM_EVALUATE_RISK>(t => t.AREA_ID == area.AREA_ID && t.Nav_DepartmentLiable.IS_DELETED == false && t.DEPARTMENT_LIABLE_ID != null && t.LEVEL == (FMDepartmentType)int.Parse(level), new BaseFilter(entity.ORG_ID)).Select(t => new { DEPARTMENT_LIABLE_ID = t.DEPARTMENT_LIABLE_ID }).Distinct();

                                    // A task detail exists only when at least one liable
                                    // department was found for the area and level.
                                    if (userList.Any())
                                    {
                                        var taskDetail = new T_HM_RISK_TASK_DETAIL();
                                        taskDetail.ORG_ID = riskDetail.ORG_ID;
                                        taskDetail.AREA_ID = area.AREA_ID;
                                        taskDetail.LEVEL = (FMDepartmentType)int.Parse(level);
                                        taskDetail.TASK_ID = riskTask.ID;
                                        taskDetail.ID = Guid.NewGuid();

                                        // userId stays Guid.Empty if no user is added. index
                                        // counts only the users actually added and becomes their
                                        // ROW_NO.
                                        Guid userId = Guid.Empty;
                                        int index = 0;
                                        foreach (var dep in userList)
                                        {
                                            var taskUser = new T_HM_RISK_TASK_USER();
                                            taskUser.TASK_DETAIL_ID = taskDetail.ID;
                                            depId = dep.DEPARTMENT_LIABLE_ID.Value;
                                            // The liable department is looked up among non-deleted
                                            // departments. If its USER_ID is null, the method
                                            // throws, and the whole request fails before anything
                                            // is committed.
                                            var d = depts.FirstOrDefault(t => t.ID == depId);
                                            if (d.USER_ID == null)
                                            {
                                                throw new Exception($"{d.NAME}在组织架构中未找到负责人!");
                                            }
                                            taskUser.USER_ID = d.USER_ID.Value;
                                            // Removes duplicates per task detail. For example, two
                                            // departments headed by the same user give one row
                                            // with ROW_NO 0, and that user becomes the detail's
                                            // recorder.
                                            var cnt = taskUsers.Count(t => t.TASK_DETAIL_ID == taskDetail.ID && t.USER_ID == taskUser.USER_ID);
                                            if (cnt == 0)
                                            {
                                                taskUser.ORG_ID = entity.ORG_ID;
                                                taskUser.ROW_NO = index;
                                                // The first user added becomes RECORD_USER_ID of the
                                                // detail.
                                                if (index == 0)
                                                {
                                                    userId = taskUser.USER_ID;
                                                }
                                                index++;
                                                taskUsers.Add(taskUser);
                                            }
                                        }
                                        taskDetail.RECORD_USER_ID = userId;
                                        taskDetail.DEAL_STATUS = FOUserShiftStatusEnum.未完成;
                                        listRiskDetails.Add(taskDetail);
                                    }
                                }
                            }
                            // Identifyings are copied from the risk detail without an IS_DELETED
                            // filter.
                            riskDetail.Nav_Identifyings.ForEach(t =>
                            {
                                var riskIdentifying = new T_HM_RISK_TASK_IDENTIFYING();
                                riskIdentifying.ORG_ID = entity.ORG_ID;
                                riskIdentifying.IDENTIFYING_ID = t.IDENTIFYING_ID;
                                riskIdentifying.TASK_ID = riskTask.ID;
                                listRiskIdentifyings.Add(riskIdentifying);
                            });
                        }


                        // These five lists are parallel: entry k of each describes the same task.
                        // They are passed together to the list overload of
                        // InsertUserNoticeTaskModels. CHARGE_USER_ID.Value requires every detail
                        // to have a charge user.
                        riskCodeList.Add("危险源辨识任务");
                        taskIdList.Add(riskTask.ID);
                        chargeUserList.Add(riskDetail.CHARGE_USER_ID.Value);
                        userNameList.Add(dept?.NAME);

                        // Risk tasks are tagged with form code HM062 here and hazard tasks with
                        // HM102 below.
                        formCodeList.Add("HM062");
                        risks.Add(riskTask);
                    }
                    // j indexes hazardCodes the same way i indexes riskCodes.
                    int j = 0;
                    foreach (var hazardDetail in hazardList)
                    {
                        var hazardTask = new T_HM_HAZARD_TASK();
                        hazardTask.ID = Guid.NewGuid();
                        var dept = departnentUsers.FirstOrDefault(t => t.ID == hazardDetail.CHARGE_USER_ID);
                        if (dept != null)
                            hazardTask.INITIATING_DEPARTMENT = dept.DEPARTMENT_ID;
                        hazardTask.CODE = hazardCodes[j];
                        j++;
                        hazardTask.START_TIME = hazardDetail.START_TIME.Value;
                        hazardTask.END_TIME = hazardDetail.END_TIME.Value;
                        // Hazard tasks get a fixed LEVEL of "0" and no per-level expansion.
                        hazardTask.LEVEL = "0";
                        hazardTask.ORG_ID = entity.ORG_ID;
                        hazardTask.LIABLE_USER_ID = hazardDetail.CHARGE_USER_ID;
                        hazardTask.PLAN_ID = entity.PLAN_ID;
                        // Each non-deleted area yields one task area and one detail. Those details
                        // start with no recorder and a 未完成 status.
                        hazardDetail.Nav_Areas.Where(t => t.IS_DELETED == false).ToList().ForEach(t =>
                        {
                            var hazardArea = new T_HM_HAZARD_TASK_AREA();
                            hazardArea.ORG_ID = entity.ORG_ID;
                            hazardArea.AREA_ID = t.AREA_ID;
                            hazardArea.TASK_ID = hazardTask.ID;
                            listHazardArea.Add(hazardArea);

                            var hazardDetailType = new T_HM_HAZARD_TASK_DETAIL();
                            hazardDetailType.ORG_ID = entity.ORG_ID;
                            hazardDetailType.AREA_ID = t.AREA_ID;
                            hazardDetailType.TASK_ID = hazardTask.ID;
                            hazardDetailType.RECORD_USER_ID = null;
                            hazardDetailType.DEAL_STATUS = FOUserShiftStatusEnum.未完成;
                            listHazardDetails.Add(hazardDetailType);

                        });
                        // Identifyings are checked for null here before copying, unlike in the
                        // risk loop.
                        if (hazardDetail.Nav_Identifyings != null && hazardDetail.Nav_Identifyings.Any())
                        {
                            hazardDetail.Nav_Identifyings.ForEach(t =>
                            {
                                var hazardIdentifying = new T_HM_HAZARD_TASK_IDENTIFYING();
                                hazardIdentifying.ORG_ID = entity.ORG_ID;
                                hazardIdentifying.IDENTIFYING_ID = t.IDENTIFYING_ID;
                                hazardIdentifying.TASK_ID = hazardTask.ID;
                                listHazardIdentifyings.Add(hazardIdentifying);
                            });
                        }

                        riskCodeList.Add("职业危害辨识任务");
                        taskIdList.Add(hazardTask.ID);
                        chargeUserList.Add(hazardDetail.CHARGE_USER_ID.Value);
                        userNameList.Add(dept?.NAME);

                        formCodeList.Add("HM102");
                        hazards.Add(hazardTask);
                    }
                    // One notice goes to each charge user, covering risk and hazard tasks alike,
                    // with the same next-day 23:59:59 deadline.
                    sendNoticeList = NotificationTaskService.InsertUserNoticeTaskModels(riskCodeList, taskIdList, entity.ORG_ID, chargeUserList, userNameList, DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 0, formCodeList);
                    #endregion
                }

                // Both navigation collections are now cleared before the entity is updated. Their
                // contents are saved from the lists captured at the start.
                entity.Nav_ReleaseRange = null;



                // All writes are queued with the NoCommit helpers inside one UnifiedCommit call.
                // Each batch is queued only when it is non-empty or non-null.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (departments.Any()) BantchSaveEntityNoCommit(departments);
                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                    if (sendNotices != null && sendNotices.Any()) BantchAddEntityNoCommit(sendNotices);
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (risks.Any()) BantchAddEntityNoCommit(risks);
                    if (listRiskArea.Any()) BantchAddEntityNoCommit(listRiskArea);
                    if (listRiskIdentifyings.Any()) BantchAddEntityNoCommit(listRiskIdentifyings);
                    if (listRiskDetails.Any()) BantchAddEntityNoCommit(listRiskDetails);
                    if (hazards.Any()) BantchAddEntityNoCommit(hazards);
                    if (listHazardArea.Any()) BantchAddEntityNoCommit(listHazardArea);
                    if (listHazardIdentifyings.Any()) BantchAddEntityNoCommit(listHazardIdentifyings);
                    if (listHazardDetails.Any()) BantchAddEntityNoCommit(listHazardDetails);
                    if (taskUsers.Any()) BantchAddEntityNoCommit(taskUsers);
                    if (sendNoticeList != null && sendNoticeList.Any()) BantchAddEntityNoCommit(sendNoticeList);

                });
                return true;
            });
        }
        /// <summary>
        /// Marks the caller's notification task as finished for this release and changes nothing
        /// else on the release.
        /// </summary>
        [HttpPost]
        [Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_HM_NOTICE_RELEASE entity)
        {
            return SafeExecute(() =>
            {
                // TaskID and ID from the request body select the finish model, which is then
                // updated in its own commit.
                var finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "");
                
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(finishNotice);
                });
                return true;
            });
        }

        /// <summary>
        /// Resolves release-range departments to user IDs. If any requested department has
        /// DEPARTMENT_TYPE 3, it returns every user of the organization with ENABLE_STATUS 0.
        /// Otherwise it expands the departments to all their descendants and returns their users
        /// with ENABLE_STATUS 0, excluding the user coded "admin".
        /// </summary>
        [HttpPost]
        [Route("GetDepartmentUsers")]
        public List<Guid> GetDepartmentUsers(List<Guid> departmentIDs, Guid? orgId)
        {
            var userIds = new List<Guid>();
            var departments = this.GetEntities<T_FM_DEPARTMENT>(t => departmentIDs.Contains(t.ID), new BaseFilter(orgId));
            var companyDepartments = departments.Where(x => x.DEPARTMENT_TYPE == 3).ToList();
            if (companyDepartments != null && companyDepartments.Any())
            {
                // In this branch the requested departments are not used beyond the type check, and
                // the admin user is not excluded.
                var allUserIds = this.GetEntities<T_FM_USER>(i => i.ENABLE_STATUS == 0, new BaseFilter(orgId)).Select(t => t.ID).Distinct().ToList();
                userIds.AddRange(allUserIds);
            }
            else
            {
                var outputDepartmentIds = new List<Guid>();
                // Expands the requested department IDs. For example, A with child B, which has
                // child C, yields A, B and C.
                GetDepartmentIds(departmentIDs, orgId, ref outputDepartmentIds);
                var departmentUserIds = this.GetEntities<T_FM_USER>(i => i.CODE != "admin" && i.ENABLE_STATUS == 0 && i.DEPARTMENT_ID != null && outputDepartmentIds.Contains(i.DEPARTMENT_ID.Value), new BaseFilter(orgId)).Select(t => t.ID).ToList();
                userIds.AddRange(departmentUserIds);
            }
            return userIds;
        }

        /// <summary>
        /// Walks the department tree one level per call. It appends the current IDs, then queries
        /// the children of the whole level, and recurses until a level has no children. An ID
        /// reached by two paths is appended twice; that is harmless where the list is only used
        /// with Contains.
        /// </summary>
        private void GetDepartmentIds(List<Guid> departmentIdList, Guid? orgId, ref List<Guid> departmentIds)
        {
            departmentIds.AddRange(departmentIdList);
            var childDepartments = this.GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentIdList.Contains(t.PARENT_ID.Value), new BaseFilter(orgId));
            if (childDepartments != null && childDepartments.Any())
            {
                var childIds = childDepartments.Select(t => t.ID).Distinct().ToList();
                GetDepartmentIds(childIds, orgId, ref departmentIds);
            }
        }

        #region CRUD
        /// <summary>
        /// 获取所有符合查询条件的实体集合.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_NOTICE_RELEASE>> Entities([FromBody]KeywordFilter filter)
        {
            // Delegates to the base helper with the caller's filter; the endpoints in this region
            // add no logic of their own.
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// 获取所有符合查询条件的实体集合并排序.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_NOTICE_RELEASE>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 获取符合查询条件的实体集合并分页显示.
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_NOTICE_RELEASE> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 获取符合查询条件的实体集合并分页显示.(升序)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_NOTICE_RELEASE> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 获根据ID删除实体.
        /// </summary>
        /// <param name="id">实体唯一标识</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id string is passed through unparsed to the base helper.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 根据新增修改实体.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_HM_NOTICE_RELEASE entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_NOTICE_RELEASE> entity)
        {
            // A null body passes null on to the base helper instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 用;分割单据id批量删除单据
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The semicolon-separated id string is passed through as is; the base helper splits
            // it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取符合条件的实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_NOTICE_RELEASE> Get([FromBody]KeywordFilter filter)
        {
            // Returns the single entity the base helper resolves from the filter.
            return WitEntity(filter: filter);
        }
        #endregion
    }
}
