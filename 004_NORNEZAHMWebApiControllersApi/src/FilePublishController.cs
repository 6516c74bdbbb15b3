/*
 * Serves the HTTP API for file-publish records of task analyses. It loads a record together with
 * its license, crucial-task and ordinary-task analysis details, saves it as a draft or publishes
 * it, deletes it with its area rows, and tracks read confirmations. Publishing gets its target
 * users from the departments on the record's areas through GetDepartmentUsers and
 * GetDepartmentIds, then has the notification service build one notice task per user. ChangeStatus
 * later completes the caller's notice and marks the record Finish once no other user's notice is
 * pending. Each action stages its writes with the NoCommit helpers and commits them together
 * inside UnifiedCommit.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Both route prefixes map to this controller, so every action can be reached under
    /// api/HM/HMFilePublish and under api/HM/FilePublish.
    /// </summary>
    [Route("api/HM/HMFilePublish")]
    [Route("api/HM/FilePublish")]
    public class FilePublishController : AuthorizeApiController<T_HM_FILE_PUBLISH>
    {
        private IPFCodeRuleService CodeRuleService { get; set; }

        /// <summary>
        /// Notification service used to compute task deadlines, to build per-user notice tasks on
        /// publish, and to fetch the originating workflow task so it can be finished.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// Department service used by FullOrderPaged to expand the caller's department into its
        /// child departments.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }

        /// <summary>
        /// 重写构造
        /// </summary>
        /// <param name="codeRuleService"></param>
        /// <param name="notificationTaskService"></param>
        /// <param name="departmentService"></param>
        public FilePublishController(
            IPFCodeRuleService codeRuleService,
            IFMNotificationTaskService notificationTaskService,
            IFMDepartmentService departmentService
            ) : base()
        {
            CodeRuleService = codeRuleService;
            NotificationTaskService = notificationTaskService;
            DepartmentService = departmentService;
        }

        /// <summary>
        /// 获取编辑一条数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_HM_FILE_PUBLISH> GetEdit([FromBody] KeywordFilter filter)
        {
            // When the ID is empty or no record matches, a new empty entity comes back, so the
            // client gets a blank form rather than null.
            return SafeExecute(() =>
            {
                //默认未添加
                T_HM_FILE_PUBLISH entity = new T_HM_FILE_PUBLISH();

                // Reads the value of the filter rule whose Field is "ID" and uses it as the record
                // key.
                var keyword = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();

                if (!string.IsNullOrEmpty(keyword))
                {
                    // Each include path loads all three analyses with each detail's area,
                    // operation step, risk, evaluated risk and image files, so the client can
                    // render the whole record in one call. Only the license details also include
                    // Nav_WorkPermitType.
                    var entityFull = GetEntity<T_HM_FILE_PUBLISH>(keyword,
                        "Nav_User",
                        "Nav_User.Nav_Department",
                        "Nav_Area",
                        "Nav_Area.Nav_Department",
                        "Nav_LicenseAnalysis",
                        "Nav_LicenseAnalysis.Nav_Details",
                        "Nav_LicenseAnalysis.Nav_Details.Nav_Area",
                        "Nav_LicenseAnalysis.Nav_Details.Nav_OperationStep",
                        "Nav_LicenseAnalysis.Nav_Details.Nav_DetailRisk",
                        "Nav_LicenseAnalysis.Nav_Details.Nav_WorkPermitType",
                        "Nav_LicenseAnalysis.Nav_Details.Nav_DetailRisk.Nav_EvaluateRisk",
                        "Nav_LicenseAnalysis.Nav_Details.Nav_Files",
                        "Nav_LicenseAnalysis.Nav_Details.Nav_Files.Nav_ImgFile",
                        "Nav_LicenseAnalysis.Nav_Details.Nav_Files.Nav_ImgFile.Nav_File",
                        "Nav_CrucialTaskAnalysis",
                        "Nav_CrucialTaskAnalysis.Nav_Details",
                        "Nav_CrucialTaskAnalysis.Nav_Details.Nav_Area",
                        "Nav_CrucialTaskAnalysis.Nav_Details.Nav_OperationStep",
                        "Nav_CrucialTaskAnalysis.Nav_Details.Nav_DetailRisk",
                        "Nav_CrucialTaskAnalysis.Nav_Details.Nav_DetailRisk.Nav_EvaluateRisk",
                        "Nav_CrucialTaskAnalysis.Nav_Details.Nav_Files",
                        "Nav_CrucialTaskAnalysis.Nav_Details.Nav_Files.Nav_ImgFile",
                        "Nav_CrucialTaskAnalysis.Nav_Details.Nav_Files.Nav_ImgFile.Nav_File",
                        "Nav_OrdinaryTaskAnalysis",
                        "Nav_OrdinaryTaskAnalysis.Nav_Details",
                        "Nav_OrdinaryTaskAnalysis.Nav_Details.Nav_Area",
                        "Nav_OrdinaryTaskAnalysis.Nav_Details.Nav_OperationStep",
                        "Nav_OrdinaryTaskAnalysis.Nav_Details.Nav_DetailRisk",
                        "Nav_OrdinaryTaskAnalysis.Nav_Details.Nav_DetailRisk.Nav_EvaluateRisk",
                        "Nav_OrdinaryTaskAnalysis.Nav_Details.Nav_Files",
                        "Nav_OrdinaryTaskAnalysis.Nav_Details.Nav_Files.Nav_ImgFile",
                        "Nav_OrdinaryTaskAnalysis.Nav_Details.Nav_Files.Nav_ImgFile.Nav_File");

                    if (entityFull != null)
                    {
                        entity = entityFull;
                        // All three flat detail lists start empty, so the response always carries
                        // lists, even when an analysis is not linked or has no details.
                        entityFull.Nav_License_Details = new List<T_HM_LICENSE_ANALYSIS_DETAIL>();
                        entityFull.Nav_Crucial_Details = new List<T_HM_CRUCIAL_TASK_DETAIL>();
                        entityFull.Nav_Ordinary_Details = new List<T_HM_ORDINARY_TASK_DETAIL>();

                        // Copies each linked analysis's details into the matching flat list. Since
                        // entity and entityFull refer to the same object here, assigning through
                        // entity fills the loaded record.
                        if (entityFull.Nav_LicenseAnalysis != null && entityFull.Nav_LicenseAnalysis.Nav_Details.Any())
                            entity.Nav_License_Details = entityFull.Nav_LicenseAnalysis.Nav_Details.ToList();
                        if (entityFull.Nav_CrucialTaskAnalysis != null && entityFull.Nav_CrucialTaskAnalysis.Nav_Details.Any())
                            entity.Nav_Crucial_Details = entityFull.Nav_CrucialTaskAnalysis.Nav_Details.ToList();
                        if (entityFull.Nav_OrdinaryTaskAnalysis != null && entityFull.Nav_OrdinaryTaskAnalysis.Nav_Details.Any())
                            entity.Nav_Ordinary_Details = entityFull.Nav_OrdinaryTaskAnalysis.Nav_Details.ToList();
                    }
                }

                return entity;
            });
        }

        [HttpPost]
        [Route("GetAnalyzeDetail")]
        public JsonActionResult<T_HM_FILE_PUBLISH> GetAnalyzeDetail([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                T_HM_FILE_PUBLISH entity = new T_HM_FILE_PUBLISH();

                // Keyword is an analysis CODE, and Parameter1 selects its kind: "1" license, "2"
                // crucial task, "3" ordinary task. For example, Parameter1 "2" fills only
                // Nav_CrucialTaskAnalysis. Any other value, or an empty Keyword, returns an empty
                // entity.
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    if (!string.IsNullOrEmpty(filter.Parameter1) && filter.Parameter1 == "1")
                    {
                        // Loads the license analysis by CODE with its details, their operation
                        // steps and their evaluated risks. The other two branches use the same
                        // include paths.
                        var licenseAnalysis = GetEntity<T_HM_LICENSE_ANALYSIS>(t => t.CODE==filter.Keyword,
                            false,
                            "Nav_Details",
                            "Nav_Details.Nav_OperationStep",
                            "Nav_Details.Nav_EvaluateRisk");
                        if (licenseAnalysis != null)
                            entity.Nav_LicenseAnalysis = licenseAnalysis;
                    }
                    if (!string.IsNullOrEmpty(filter.Parameter1) && filter.Parameter1 == "2")
                    {
                        var crucialtTaskAnalysis = GetEntity<T_HM_CRUCIAL_TASK_ANALYSIS>(t => t.CODE == filter.Keyword,
                            false,
                            "Nav_Details",
                            "Nav_Details.Nav_OperationStep",
                            "Nav_Details.Nav_EvaluateRisk");
                        if (crucialtTaskAnalysis != null)
                            entity.Nav_CrucialTaskAnalysis = crucialtTaskAnalysis;
                    }
                    if (!string.IsNullOrEmpty(filter.Parameter1) && filter.Parameter1 == "3")
                    {
                        var ordinaryAnalysis = GetEntity<T_HM_ORDINARY_TASK_ANALYSIS>(t => t.CODE == filter.Keyword,
                            false,
                            "Nav_Details",
                            "Nav_Details.Nav_OperationStep",
                            "Nav_Details.Nav_EvaluateRisk");
                        if (ordinaryAnalysis != null)
                            entity.Nav_OrdinaryTaskAnalysis = ordinaryAnalysis;
                    }
                }

                return entity;
            });
        }

        #region 作业任务更改流程

        /// <summary>
        /// 删除真实数据
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                // The record is matched by comparing its ID as a string, and its area rows are
                // loaded so they can be removed with it.
                var entity = GetEntity<T_HM_FILE_PUBLISH>(t => t.ID.ToString() == id,
                    false, "Nav_Area");

                // 记录附表的真实id
                List<Guid> areaIds = new List<Guid>();

                // Area IDs are gathered before the commit so the child rows and the parent record
                // are deleted in the same unit of work.
                if (entity.Nav_Area != null && entity.Nav_Area.Any())
                {
                    var eids = entity.Nav_Area.Select(t => t.ID).ToList();
                    areaIds.AddRange(eids);
                }

                // Both deletes are staged here and committed together. The batch delete of area
                // rows is staged before the record itself.
                UnifiedCommit(() =>
                {
                    if(areaIds.Any())
                    BantchDeleteEntityNoCommit<T_HM_FILE_PUBLISH_AREA>(areaIds);

                    if (entity != null)
                        DeleteEntityNoCommit(entity);
                });

                return true;
            });
        }

        /// <summary>
        /// 全真数据更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_FILE_PUBLISH entity)
        {
            return SafeExecute(() =>
            {
                // Only areas not flagged IS_DELETED are kept. If none remain, ThrowError with
                // "030015" stops the save before anything is written.
                var areas = entity.Nav_Area.Where(t => !t.IS_DELETED).ToList();

                if (areas == null || !areas.Any())
                {
                    ThrowError("030015");
                }

                // Every save stamps PUBLISH_DATE again and resets the status to
                // FOPreMeetingStatusEnum.草稿. Only the SaveAndNotify path below raises it to 已发布.
                entity.PUBLISH_DATE = DateTime.Now;
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.草稿;

                // The record's department comes from the creator's department when the client sent
                // it. Otherwise it comes from the session's DepartmentID.
                if (entity.Nav_CreateUser != null && entity.Nav_CreateUser.Nav_Department != null)
                    entity.DEPARTMENT_ID = entity.Nav_CreateUser.Nav_Department.ID;
                else
                    entity.DEPARTMENT_ID = (Guid)AppContext.CurrentSession.DepartmentID;

                var loginUserId = AppContext.CurrentSession.UserID;

                // 任务消息
                var notices = new List<T_FM_NOTIFICATION_TASK>();

                //流程任务
                T_FM_NOTIFICATION_TASK task = null;

                //判断是否发布添加提醒
                if (areas != null && areas.Any())
                {
                    // Each kept area is tied to this record and organization. Its navigation
                    // department is cleared, so DEPARTMENT_ID alone links it when it is saved.
                    areas.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.FILE_PUBLISH_ID = entity.ID;
                        t.Nav_Department = null;
                    });

                    // Publishing happens only when the client sends PUBLISH equal to
                    // "SaveAndNotify". A plain save leaves the record as a draft and creates no
                    // notices.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        entity.IS_PUBLISH = FOPreMeetingStatusEnum.已发布;

                        // GetDepartmentUsers reads entity.Nav_Area as posted, not the filtered
                        // areas list, and unlike PublishToIdentify it applies no Distinct here.
                        var allUsers = GetDepartmentUsers(entity);

                        // userNames is built to line up with allUsers index by index. An ID that
                        // is not among the enabled users adds a null name, so the two lists stay
                        // aligned for InsertUserNoticeTaskModels.
                        List<string> userNames = new List<string>();
                        var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && allUsers.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                        foreach (var u in allUsers)
                        {
                            var user = users.FirstOrDefault(t => t.ID == u);
                            userNames.Add(user?.NAME);
                        }

                        // The service derives the notice deadline from now for the
                        // BizOperationTask task type in the record's organization.
                        DateTime taskendtime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.BizOperationTask, (Guid)entity.ORG_ID, DateTime.Now);
                        // 添加文件发布提醒
                        notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务分析文件发布", entity.ID, entity.ORG_ID, allUsers, userNames, DateTime.Now, taskendtime, 0, "HM123_SHOWPRINT");

                        // 判断源头流程任务是否为空
                        if (entity.TaskID != Guid.Empty)
                        {
                            // When the record came from a workflow task, that task is fetched in
                            // its finished form. Its form code is set so that opening it leads to
                            // the HM123_SHOWPRINT view.
                            task = NotificationTaskService.GetTaskFinishModel((Guid)entity.TaskID);
                            task.SOURCE_FORMCODE = "HM123_SHOWPRINT";
                        }
                    }
                }

                // Navigation collections are cleared before the update so UpdateEntityNoCommit
                // writes only the record's own fields. The kept areas are saved separately from
                // the areas list.
                entity.Nav_Area = null;
                entity.Nav_License_Details = null;
                entity.Nav_Ordinary_Details = null;
                entity.Nav_Crucial_Details = null;

                // 提交信息
                UnifiedCommit(() =>
                {
                    // One commit covers the record, its kept areas, any new notices and the
                    // finished originating task, so none of them is written alone.
                    if (entity != null)
                        UpdateEntityNoCommit(entity);


                    if (areas != null && areas.Any())
                        BantchSaveEntityNoCommit(areas);

                    if (notices != null && notices.Any())
                        BantchSaveEntityNoCommit(notices);

                    if (task != null)
                        UpdateEntityNoCommit(task);
                });

                return true;
            });
        }
        #endregion


        #region 识别图片发布

        /// <summary>
        /// 发布更改
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [HttpGet]
        [Route("PublishToIdentify")]
        public JsonActionResult<bool> PublishToIdentify(Guid id)
        {
            return SafeExecute(() =>
            {
                // Loads the record by its Guid key with its areas and their departments, so
                // GetDepartmentUsers can resolve the audience.
                var entity = GetEntity<T_HM_FILE_PUBLISH>(t => t.ID == id, false, "Nav_Area", "Nav_Area.Nav_Department");

                // 任务消息
                var notices = new List<T_FM_NOTIFICATION_TASK>();

                // The status becomes FOPreMeetingStatusEnum.已发布 even when the record has no areas.
                // In that case no notices are created.
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.已发布;

                if (entity.Nav_Area != null && entity.Nav_Area.Any())
                {
                    //重复发布需要在原来基础上添加发布的新人员
                    var allUsers = GetDepartmentUsers(entity).Distinct().ToList();

                    List<string> userNames = new List<string>();
                    // Names are gathered in allUsers order, with null for any ID not found among
                    // enabled users. Unlike FullUpdate, the notices here get a fixed deadline 24
                    // hours from now.
                    var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && allUsers.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                    foreach (var u in allUsers)
                    {
                        var user = users.FirstOrDefault(t => t.ID == u);
                        userNames.Add(user?.NAME);
                    }

                    // 添加文件发布提醒
                    notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务分析文件发布", entity.ID, entity.ORG_ID, allUsers, userNames, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM123_SHOWPRINT");
                }

                // 提交信息
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);

                    // New notices are staged with BantchAddEntityNoCommit as inserts and committed
                    // together with the status change.
                    if (notices.Any())
                        BantchAddEntityNoCommit(notices);
                });

                return true;
            });
        }

        #endregion

        /// <summary>
        /// 更改消息状态及任务为完成状态
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("ChangeStatus")]
        public JsonActionResult<bool> ChangeStatus([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Keyword holds the file-publish record ID as a string. An empty Keyword changes
                // nothing and still returns true.
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    var loginUserId = AppContext.CurrentSession.UserID;

                    // Finds the caller's notice for this record that is still
                    // FMNoticeStatusEnum.未办理. If there is none, only the record-finish check below
                    // can cause a write.
                    var task = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.SOURCE_DATA_ID.ToString() == filter.Keyword && i.USER_ID == loginUserId && i.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理);

                    if (task!=null)
                    {
                        task.SOURCE_FORMCODE = "HM123_SHOWPRINT";
                        // A notice completed after its TASK_ENDDT is marked 已完成超时, otherwise 已完成.
                        // For example, an end time one hour ago gives 已完成超时. TASK_DT records when
                        // the notice was completed.
                        if (DateTime.Now > task.TASK_ENDDT)
                            task.NOTICE_STATUS = (int)FMNoticeStatusEnum.已完成超时;
                        else
                            task.NOTICE_STATUS = (int)FMNoticeStatusEnum.已完成;

                        task.TASK_DT = DateTime.Now;
                    }


                    // Looks for a pending notice that belongs to another user. Because the
                    // caller's own notice is excluded by USER_ID, this check is valid before the
                    // caller's update commits. Only when no such notice exists is the record set
                    // to Finish.
                    var taskAnathor = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.SOURCE_DATA_ID.ToString() == filter.Keyword && i.USER_ID != loginUserId && i.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理);
                    T_HM_FILE_PUBLISH file = null;
                    //判断当前的发布是否已经阅读完毕
                    if (taskAnathor == null)
                    {
                        file = GetEntity<T_HM_FILE_PUBLISH>(t => t.ID.ToString() == filter.Keyword);
                        if (file != null)
                            file.IS_PUBLISH = FOPreMeetingStatusEnum.Finish;
                    }

                    // 提交信息
                    UnifiedCommit(() =>
                    {
                        if (task != null)
                            UpdateEntityNoCommit(task);

                        if (file != null)
                            UpdateEntityNoCommit(file);
                    });
                }


                return true;
            });
        }

        /// <summary>
        /// 获取编制工作人员
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetDepartmentUsers")]
        public List<Guid> GetDepartmentUsers(T_HM_FILE_PUBLISH entity)
        {
            // Used internally when publishing and also exposed as a POST action. With no record or
            // no areas it returns an empty list.
            List<Guid> allUsers = new List<Guid>();

            if (entity != null && entity.Nav_Area != null && entity.Nav_Area.Any())
            {
                //所有发布部门
                var departmentIds = entity.Nav_Area.Where(t => t.DEPARTMENT_ID != null).Select(x => x.DEPARTMENT_ID.Value).Distinct().ToList();
                // Loads the distinct departments named on the record's areas, within the record's
                // organization.
                var departments = GetEntities<T_FM_DEPARTMENT>(t => departmentIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                var treamdepart = departments.Where(x => x.DEPARTMENT_TYPE == (int)FMDepartmentType.班组).ToList();

                // If any area department is of type 班组, every enabled user in the organization is
                // returned, whatever the other departments are.
                if (treamdepart != null && treamdepart.Any())
                {
                    var allUserModel = GetEntities<T_FM_USER>(i => i.ENABLE_STATUS == 0, new BaseFilter(entity.ORG_ID)).Select(t => t.ID).Distinct().ToList();
                    allUsers.AddRange(allUserModel);
                }
                else
                {
                    //递归查询所有的子级部门
                    List<Guid> outputDepartmentIds = new List<Guid>();
                    // Otherwise the area departments are expanded to their whole subtree. For
                    // example, areas on A, where A has children B and C and B has child D, give A,
                    // B, C and D. Enabled users in any of them are returned once each.
                    GetDepartmentIds(departmentIds, ref outputDepartmentIds);

                    var userModels = GetEntities<T_FM_USER>(i => i.ENABLE_STATUS == 0 && i.DEPARTMENT_ID != null && outputDepartmentIds.Contains((Guid)i.DEPARTMENT_ID), new BaseFilter(entity.ORG_ID)).Select(t => t.ID).Distinct().ToList();
                    allUsers.AddRange(userModels);
                }
            }

            return allUsers;
        }

        #region 递归获取子级部门下的所有用户

        /// <summary>
        /// 递归获取所有部门
        /// </summary>
        /// <param name="departmentIdList"></param>
        /// <param name="departmentIds"></param>
        private void GetDepartmentIds(List<Guid> departmentIdList, ref List<Guid> departmentIds)
        {
            // Child departments are queried under the session's OrgId, not the record's ORG_ID.
            var orgId = AppContext.CurrentSession.OrgId;

            // Each call appends its own level before querying children, so IDs accumulate level by
            // level through the ref list. Recursion stops at the first level with no children.
            departmentIds.AddRange(departmentIdList);

            var outputDepartmentIds = GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentIdList.Contains((Guid)t.PARENT_ID), new BaseFilter(orgId));

            if (outputDepartmentIds != null && outputDepartmentIds.Any())
            {
                var departmentids = outputDepartmentIds.Select(t => t.ID).Distinct().ToList();

                GetDepartmentIds(departmentids, ref departmentIds);
            }
        }

        #endregion

        /// <summary>
        /// 重写初始化检索查询条件
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullOrderPaged")]
        public PagedActionResult<T_HM_FILE_PUBLISH> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Unlike the other custom actions, this one is not wrapped in SafeExecute and builds
            // the paged result directly.
            var result = new PagedActionResult<T_HM_FILE_PUBLISH>();

            var departmentId = AppContext.CurrentSession.DepartmentID;
            var userId = AppContext.CurrentSession.UserID;

            var useCode = AppContext.CurrentSession.UserCode;
            // Takes the department of an enabled user whose approve role is named "安环部负责人", or
            // null when no such user exists.
            var headDepartId = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null
                && t.Nav_ApproveRole.NAME == "安环部负责人" && t.ENABLE_STATUS == (int)PFEnableStatusEnum.Enabled)?.DEPARTMENT_ID;

            // The "admin" user code, or membership of that approver's department, returns every
            // record with no department filter.
            if (useCode == "admin" || departmentId == headDepartId)
            {
                result = GetOrderPageEntities<T_HM_FILE_PUBLISH>(null, pageFilter);
            }
            else
            {
                // Other users see only records whose DEPARTMENT_ID is their own department or one
                // below it. The department service adds the child departments to departmentIds,
                // which already holds the caller's department.
                List<Guid> departmentIds = new List<Guid>() { (Guid)departmentId };

                //获取所有的子级部门规则授权中的部门
                List<Guid> outputDepartmentIds = new List<Guid>() { (Guid)departmentId };
                DepartmentService.GetDepartmentIds((Guid)pageFilter.OrgId, outputDepartmentIds, ref departmentIds);

                if (departmentIds != null && departmentIds.Any())
                {
                    result = GetOrderPageEntities<T_HM_FILE_PUBLISH>(t => t.DEPARTMENT_ID != null
                    && departmentIds.Contains((Guid)t.DEPARTMENT_ID), pageFilter);
                }
                else
                {
                  // If the department list comes back empty, Data is left null.
                  result.Data = null;
                }
            }

            return result;
        }


        /// <summary>
        /// 获取文件编码
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetFileCode")]
        public JsonActionResult<string> GetFileCode([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var id = "";

                //读取数据库中当天数据是否大于
                var model = GetEntities<T_HM_FILE_PUBLISH>(t => !t.IS_DELETED && t.CREATE_TIME >= DateTime.Now.Date, new BaseFilter(filter.OrgId)).OrderByDescending(t => t.CREATE_TIME).FirstOrDefault();

                var year = DateTime.Now.Year;
                var month = DateTime.Now.Month.ToString().PadLeft(2, '0');
                var day = DateTime.Now.Day.ToString().PadLeft(2, '0');

                if (model == null)
                {
                    // Codes are "RWFX", then the four-digit year, the two-digit month and the
                    // two-digit day, then a five-digit sequence. The first record of the day gets
                    // sequence 00001.
                    id = "RWFX" + year.ToString() + month + day + "00001";
                }
                else
                {
                    //截取在加一组成id
                    var sid = model.CODE.Substring(model.CODE.Length - 5);
                    // The last five characters of the latest code are parsed and incremented. For
                    // example, a code ending "00007" gives "00008", padded back to five digits.
                    var lid = (Int32.Parse(sid) + 1).ToString().PadLeft(5, '0');
                    id = "RWFX" + year.ToString() + month + day + lid;
                }

                return id;
            });
        }








        #region 基础服务

        /// <summary>
        /// 数据列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_FILE_PUBLISH>> Entities([FromBody] KeywordFilter filter)
        {
            // Returns the entity list through the base controller's WitEntities helper.
            return WitEntities(filter: filter);
        }


        /// <summary>
        /// 数据排序展示
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_FILE_PUBLISH>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Returns the sorted entity list through the base controller's WitOrderEntities
            // helper.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 数据分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_FILE_PUBLISH> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns one page of records through the base controller's WitPaged helper.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 数据分页自动化排序
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_FILE_PUBLISH> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns one sorted page through WitOrderPaged, without the department filtering that
            // FullOrderPaged applies.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除真实数据
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Deletes by ID through WitRealDelete. FullDelete is the action here that removes area
            // rows explicitly.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 单条数据更新 ,可以局部更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_FILE_PUBLISH entity)
        {
            // Updates a single record through WitUpdate. Unlike FullUpdate, it does no area
            // validation, status change or notices.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量数据更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_FILE_PUBLISH> entity)
        {
            // Uses the null-conditional operator, so a missing body passes null Data to
            // WitBantchUpdate.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量数据删除数据
        /// </summary>
        /// <param name="ids">ids 已“,”分割</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Deletes several records whose IDs come as one comma-separated string, through
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取一条数据(entity轨道查询)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_FILE_PUBLISH> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single record matched by the filter through WitEntity, without the detail
            // flattening that GetEdit performs.
            return WitEntity(filter: filter);
        }
        #endregion
    }
}
