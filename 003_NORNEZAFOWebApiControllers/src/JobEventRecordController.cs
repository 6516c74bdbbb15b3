/*
 * Serves the HTTP endpoints for job event records. Each record owns person rows, detail, flow and
 * measure rows, and file rows under each of those. Reads load a record and its children, sorted
 * for display. FullUpdate saves the whole form at once and, on "SaveAndNotify", either sends
 * sign-in notices or submits an approval through MFlowPermitService. PersonalAgree records one
 * person's sign-in and submits the approval once the last pending person signs. Approve and reject
 * callbacks go to ApproveCallBackService, FullOrderPaged limits the listing by the caller's
 * department, and every write is batched into one UnifiedCommit or into the InsertApprove
 * callback.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// WebApi控制器
    /// </summary>
    [Route("api/FO/FOJobEventRecord")]
    public class JobEventRecordController : AuthorizeApiController<T_FO_JOB_EVENT_RECORD>
    {
        /// <summary>
        /// Used by FullUpdate and PersonalAgree to submit the approval flow through InsertApprove,
        /// which also receives the save callback.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }

        /// <summary>
        /// Gives the serial code passed to InsertApprove; the first comma-separated value of
        /// NewGenSerial is used.
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }

        /// <summary>
        /// Gives the notice deadline, builds sign-in and reject notices, and builds the
        /// finished-task model for the caller's task.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// Gives the rejection text shown on status-4 records and handles the approve and reject
        /// callbacks.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// Used only by FullOrderPaged to widen the caller's department into the list of department
        /// ids allowed in the listing.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }

        /// <summary>
        /// WebApi控制器
        /// </summary>
        public JobEventRecordController(
            IPFCodeRuleService codeRuleService,
            IFMNotificationTaskService notificationTaskService,
            IFMFlowPermitService mFlowPermitService,
            IPFApproveCallBackService approveCallBackService,
            IFMDepartmentService departmentService)
        {
            // The injected services are only stored here; all use comes later, in the action
            // methods.
            CodeRuleService = codeRuleService;
            NotificationTaskService = notificationTaskService;
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            DepartmentService = departmentService;
        }

        /// <summary>
        /// 根据ID获得老对象.
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns>Json结果</returns>
        [HttpPost]
        [Route("GetEditOld")]
        public JsonActionResult<T_FO_JOB_EVENT_RECORD> GetEditOld([FromBody] KeywordFilter filter)
        {
            // SafeExecute runs the lambda and wraps its return value, or its thrown error, in the
            // JsonActionResult.
            return SafeExecute(() =>
            {
                // The record id comes from the filter rule whose Field is "ID", not from a route
                // or query value.
                var entityId = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == nameof(T_FO_JOB_EVENT_RECORD.ID)).Value.ToString();
                // An empty id stops the call with error 060010 before any load is tried.
                if (string.IsNullOrEmpty(entityId)) { ThrowError("060010"); }
                // Loads the record and its whole tree in one query through include paths: persons
                // with user and department, then details, flows and measures, each down to their
                // image file's stored file.
                var entity = GetEntity<T_FO_JOB_EVENT_RECORD>(entityId, nameof(T_FO_JOB_EVENT_RECORD.Nav_CreateUser),
                          nameof(T_FO_JOB_EVENT_RECORD.Nav_OperationStep),
                          nameof(T_FO_JOB_EVENT_RECORD.Nav_JobEventPerson), $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_JobEventPerson)}.{nameof(T_FO_JOB_EVENT_PERSON.Nav_User)}", $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_JobEventPerson)}.{nameof(T_FO_JOB_EVENT_PERSON.Nav_User)}.{nameof(T_FM_USER.Nav_Department)}",
                          nameof(T_FO_JOB_EVENT_RECORD.Nav_Meeting),
                          nameof(T_FO_JOB_EVENT_RECORD.Nav_Details), $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Details)}.{nameof(T_FO_JOB_EVENT_DETAIL.Nav_Files)}", $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Details)}.{nameof(T_FO_JOB_EVENT_DETAIL.Nav_Files)}.{nameof(T_FO_JOB_EVENT_FILE.Nav_ImgFile)}", $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Details)}.{nameof(T_FO_JOB_EVENT_DETAIL.Nav_Files)}.{nameof(T_FO_JOB_EVENT_FILE.Nav_ImgFile)}.{nameof(T_FM_IMGFILE.Nav_File)}",
                          nameof(T_FO_JOB_EVENT_RECORD.Nav_Flow), $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Flow)}.{nameof(T_FO_JOB_EVENT_FLOW.Nav_Files)}", $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Flow)}.{nameof(T_FO_JOB_EVENT_FLOW.Nav_Files)}.{nameof(T_FO_JOB_EVENT_FLOW_FILE.Nav_ImgFile)}", $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Flow)}.{nameof(T_FO_JOB_EVENT_FLOW.Nav_Files)}.{nameof(T_FO_JOB_EVENT_FLOW_FILE.Nav_ImgFile)}.{nameof(T_FM_IMGFILE.Nav_File)}",
                          nameof(T_FO_JOB_EVENT_RECORD.Nav_Measure), $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Measure)}.{nameof(T_FO_JOB_EVENT_MEASURE.Nav_Files)}", $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Measure)}.{nameof(T_FO_JOB_EVENT_MEASURE.Nav_Files)}.{nameof(T_FO_JOB_EVENT_MEASURE_FILE.Nav_ImgFile)}", $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Measure)}.{nameof(T_FO_JOB_EVENT_MEASURE.Nav_Files)}.{nameof(T_FO_JOB_EVENT_MEASURE_FILE.Nav_ImgFile)}.{nameof(T_FM_IMGFILE.Nav_File)}");

                if(entity is not null)
                {
                    // Status 4 is the value RejectUpdate sets, so only rejected records get the
                    // rejection text in CONTEXT.
                    if (entity.FORM_STATUS == 4)
                    {
                        entity.CONTEXT = ApproveCallBackService.RejectContent(entity.ID);
                    }

                    if (entity.Nav_Details is not null && entity.Nav_Details.Any())
                    {
                        // Orders by NUM, and rows with the same NUM by their text, so the client
                        // gets a stable order. Example: NUM 2 "b", NUM 1 "z", NUM 1 "a" gives 1
                        // "a", 1 "z", 2 "b".
                        entity.Nav_Details = entity.Nav_Details.OrderBy(t => t.NUM).ThenBy(m => m.SafeConfirmsStr).ToList();
                    }

                    if(entity.Nav_Flow is not null && entity.Nav_Flow.Any())
                    {
                        // Flow rows use the same NUM-then-text ordering, with SafeMeasuresStr as
                        // the tie-breaker.
                        entity.Nav_Flow = entity.Nav_Flow.OrderBy(t => t.NUM).ThenBy(m => m.SafeMeasuresStr).ToList();
                    }

                    if (entity.Nav_Measure is not null && entity.Nav_Measure.Any())
                    {
                        // Measure rows use the same ordering, with DealMeasuresStr as the
                        // tie-breaker.
                        entity.Nav_Measure = entity.Nav_Measure.OrderBy(t => t.NUM).ThenBy(m => m.DealMeasuresStr).ToList();
                    }
                }


                return entity;
            });
        }

        /// <summary>
        /// 根据ID获得对象.
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns>Json结果</returns>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_FO_JOB_EVENT_RECORD> GetEdit([FromBody] KeywordFilter filter)
        {
            // A lighter form of GetEditOld: it loads the record with three navigations, then loads
            // each child set in its own projected query.
            return SafeExecute(() =>
            {
                var entityId = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == nameof(T_FO_JOB_EVENT_RECORD.ID)).Value.ToString();
                if (string.IsNullOrEmpty(entityId)) { ThrowError("060010"); }
                // Only the creator, operation step and meeting are included here; persons,
                // details, flows and measures are read below with chosen columns.
                var entity = GetEntity<T_FO_JOB_EVENT_RECORD>(entityId, nameof(T_FO_JOB_EVENT_RECORD.Nav_CreateUser), nameof(T_FO_JOB_EVENT_RECORD.Nav_OperationStep), nameof(T_FO_JOB_EVENT_RECORD.Nav_Meeting));
                if (entity is not null)
                {
                    if (entity.FORM_STATUS == 4)
                    {
                        entity.CONTEXT = ApproveCallBackService.RejectContent(entity.ID);
                    }

                    // One BaseFilter, scoped to the caller's org, is reused for all four child
                    // queries; only its SelectField list is swapped before each query.
                    var baseFilter = new BaseFilter(filter.OrgId);
                    // Person columns include the user's name, code, department and sign image
                    // file, so the form can show who signs and how.
                    baseFilter.SelectField = new List<string>() { nameof(T_FO_JOB_EVENT_PERSON.ID), nameof(T_FO_JOB_EVENT_PERSON.DEAL_STATUS), nameof(T_FO_JOB_EVENT_PERSON.JOB_EVENT_RECORD_ID), nameof(T_FO_JOB_EVENT_PERSON.USER_ID), $"{nameof(T_FO_JOB_EVENT_PERSON.Nav_User)}.{nameof(T_FM_USER.NAME)}", $"{nameof(T_FO_JOB_EVENT_PERSON.Nav_User)}.{nameof(T_FM_USER.CODE)}", $"{nameof(T_FO_JOB_EVENT_PERSON.Nav_User)}.{nameof(T_FM_USER.Nav_Department)}", $"{nameof(T_FO_JOB_EVENT_PERSON.Nav_User)}.{nameof(T_FM_USER.Nav_UserSignFiles)}.{nameof(T_FM_USER_SIGNFILE.Nav_ImgFile)}.{nameof(T_FM_IMGFILE.Nav_File)}" };
                    // Each child query matches JOB_EVENT_RECORD_ID to the loaded record, so a
                    // record with no children gets empty lists rather than null.
                    var persons = GetEntities<T_FO_JOB_EVENT_PERSON>(t => t.JOB_EVENT_RECORD_ID == entity.ID, baseFilter).ToList();
                    entity.Nav_JobEventPerson = persons;
                    baseFilter.SelectField = new List<string>() { nameof(T_FO_JOB_EVENT_DETAIL.ID), nameof(T_FO_JOB_EVENT_DETAIL.NUM), nameof(T_FO_JOB_EVENT_DETAIL.JOB_EVENT_RECORD_ID), nameof(T_FO_JOB_EVENT_DETAIL.SafeConfirmsStr), nameof(T_FO_JOB_EVENT_DETAIL.IS_CONFIRM), $"{nameof(T_FO_JOB_EVENT_DETAIL.Nav_Files)}.{nameof(T_FO_JOB_EVENT_FILE.Nav_ImgFile)}.{nameof(T_FM_IMGFILE.Nav_File)}" };
                    var details = GetEntities<T_FO_JOB_EVENT_DETAIL>(t => t.JOB_EVENT_RECORD_ID == entity.ID, baseFilter).ToList();
                    // The same NUM-then-text ordering as GetEditOld, applied to the projected
                    // rows.
                    entity.Nav_Details = details.OrderBy(t => t.NUM).ThenBy(m => m.SafeConfirmsStr).ToList();

                    baseFilter.SelectField = new List<string>() { nameof(T_FO_JOB_EVENT_FLOW.ID), nameof(T_FO_JOB_EVENT_FLOW.NUM), nameof(T_FO_JOB_EVENT_FLOW.JOB_EVENT_RECORD_ID), nameof(T_FO_JOB_EVENT_FLOW.SafeMeasuresStr), nameof(T_FO_JOB_EVENT_FLOW.IS_CONFIRM), $"{nameof(T_FO_JOB_EVENT_FLOW.Nav_Files)}.{nameof(T_FO_JOB_EVENT_FLOW_FILE.Nav_ImgFile)}.{nameof(T_FM_IMGFILE.Nav_File)}" };
                    var flows = GetEntities<T_FO_JOB_EVENT_FLOW>(t => t.JOB_EVENT_RECORD_ID == entity.ID, baseFilter).ToList();
                    entity.Nav_Flow = flows.OrderBy(t => t.NUM).ThenBy(m => m.SafeMeasuresStr).ToList();

                    baseFilter.SelectField = new List<string>() { nameof(T_FO_JOB_EVENT_MEASURE.ID), nameof(T_FO_JOB_EVENT_MEASURE.NUM), nameof(T_FO_JOB_EVENT_MEASURE.JOB_EVENT_RECORD_ID), nameof(T_FO_JOB_EVENT_MEASURE.DealMeasuresStr), nameof(T_FO_JOB_EVENT_MEASURE.IS_CONFIRM), $"{nameof(T_FO_JOB_EVENT_MEASURE.Nav_Files)}.{nameof(T_FO_JOB_EVENT_MEASURE_FILE.Nav_ImgFile)}.{nameof(T_FM_IMGFILE.Nav_File)}" };
                    var measures = GetEntities<T_FO_JOB_EVENT_MEASURE>(t => t.JOB_EVENT_RECORD_ID == entity.ID, baseFilter).ToList();
                    entity.Nav_Measure = measures.OrderBy(t => t.NUM).ThenBy(m => m.DealMeasuresStr).ToList();
                }

                return entity;
            });
        }

        /// <summary>
        /// 修改作业活动记录表.
        /// </summary>
        /// <param name="entity">作业活动记录表</param>
        /// <returns>布尔值</returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FO_JOB_EVENT_RECORD entity)
        {
            // Saves the full form. When PUBLISH equals "SaveAndNotify", it also checks that every
            // row is confirmed and moves the record to sign-in or approval.
            return SafeExecute(() =>
            {
                // The stored record is read first, for the meeting start time and for the
                // operation step name used in notice and approval titles.
                var oldModel = GetEntity<T_FO_JOB_EVENT_RECORD>(entity.ID, nameof(T_FO_JOB_EVENT_RECORD.Nav_Meeting), nameof(T_FO_JOB_EVENT_RECORD.Nav_OperationStep));
                if (oldModel != null && oldModel.Nav_Meeting != null) 
                {
                    // Saving is refused while the linked meeting's start time is still in the
                    // future; a record with no meeting skips this check.
                    if (DateTime.Now < oldModel.Nav_Meeting.START_TIME) 
                        throw new Exception("作业开始时间未到,请稍后再作业!"); 
                }
                // These three lists collect the file rows of all details, flows and measures, so
                // each file type is saved in one batch.
                List<T_FO_JOB_EVENT_FILE> file = new List<T_FO_JOB_EVENT_FILE>();
                List<T_FO_JOB_EVENT_FLOW_FILE> flowFile = new List<T_FO_JOB_EVENT_FLOW_FILE>();
                List<T_FO_JOB_EVENT_MEASURE_FILE> measureFile = new List<T_FO_JOB_EVENT_MEASURE_FILE>();
                var users = entity.Nav_JobEventPerson;
                if (users is not null && users.Any())
                {
                    // Only persons with a user and not flagged deleted go on to notices and
                    // saving; blank or removed rows from the client are dropped here.
                    users = users.Where(t => t.USER_ID.HasValue && !t.IS_DELETED).ToList();
                }
                // The child collections are moved into locals and cleared on the record, so
                // UpdateEntityNoCommit saves the record alone and each child set is saved by its
                // own batch call.
                entity.Nav_JobEventPerson = null;
                var details = entity.Nav_Details;
                entity.Nav_Details = null;
                var flows = entity.Nav_Flow;
                entity.Nav_Flow = null;
                var measures = entity.Nav_Measure;
                entity.Nav_Measure = null;

                var loginUserId = AppContext.CurrentSession.UserID;
                // The record's department is overwritten with the caller's session department on
                // every save.
                entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID;
                if (details is not null && details.Any())
                {
                    details.ForEach(t =>
                    {
                        // On publish, any unconfirmed detail row aborts the whole call with
                        // 060001, before anything is written.
                        if(entity.PUBLISH is not null && entity.PUBLISH.Equals("SaveAndNotify") && !t.IS_CONFIRM)
                        {
                            ThrowError("060001");
                        }
                        t.ORG_ID = entity.ORG_ID;
                        // Each detail is tied to this record and org, and its files get the
                        // detail's own ID as foreign key, so the client may send new children
                        // without these keys.
                        t.JOB_EVENT_RECORD_ID = entity.ID;
                        if (t.Nav_Files is not null && t.Nav_Files.Any())
                        {
                            t.Nav_Files.ForEach(x => {
                                x.ORG_ID = entity.ORG_ID;
                                x.T_FO_JOB_EVENT_DETAIL_ID = t.ID;
                                file.Add(x);
                            });
                        }
                        // Files are taken off the detail once copied into file, so they are saved
                        // only through the separate file batch.
                        t.Nav_Files = null;
                    });
                }
                else
                {
                    if (entity.PUBLISH is not null && entity.PUBLISH.Equals("SaveAndNotify")) 
                    {
                        // Publishing with no detail rows at all is refused with 060007; a plain
                        // save with none is allowed.
                        ThrowError("060007");
                    }
                }

                if (flows is not null && flows.Any())
                {
                    flows.ForEach(t =>
                    {
                        if (entity.PUBLISH is not null && entity.PUBLISH.Equals("SaveAndNotify") && !t.IS_CONFIRM)
                        {
                            // Flow rows follow the same rule as details: unconfirmed rows give
                            // 060003, and an empty list on publish gives 060008.
                            ThrowError("060003");
                        }
                        t.ORG_ID = entity.ORG_ID;
                        t.JOB_EVENT_RECORD_ID = entity.ID;
                        if (t.Nav_Files is not null && t.Nav_Files.Any())
                        {
                            t.Nav_Files.ForEach(x => {
                                x.ORG_ID = entity.ORG_ID;
                                x.T_FO_JOB_EVENT_FLOW_ID = t.ID;
                                flowFile.Add(x);
                            });
                        }
                        t.Nav_Files = null;
                    });
                }
                else
                {
                    if (entity.PUBLISH is not null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        ThrowError("060008");
                    }
                }

                if (measures is not null && measures.Any())
                {
                    measures.ForEach(t =>
                    {
                        // Measure rows follow the same rule: unconfirmed rows give 060005, and an
                        // empty list on publish gives 060009.
                        if (entity.PUBLISH is not null && entity.PUBLISH.Equals("SaveAndNotify") && !t.IS_CONFIRM)
                        {
                            ThrowError("060005");
                        }
                        t.ORG_ID = entity.ORG_ID;
                        t.JOB_EVENT_RECORD_ID = entity.ID;
                        if (t.Nav_Files is not null && t.Nav_Files.Any())
                        {
                            t.Nav_Files.ForEach(x => {
                                x.ORG_ID = entity.ORG_ID;
                                x.T_FO_JOB_EVENT_MEASURE_ID = t.ID;
                                measureFile.Add(x);
                            });
                        }
                        t.Nav_Files = null;
                    });
                }
                else
                {
                    if (entity.PUBLISH is not null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        ThrowError("060009");
                    }
                }

                // Status 0 stays for a plain save. The publish branch below moves it to 2 with no
                // persons, 1 with persons still to sign, or 3 when approval is submitted.
                entity.FORM_STATUS = 0;            
                var notices = new List<T_FM_NOTIFICATION_TASK>();
                T_FM_NOTIFICATION_TASK task = null;
                if (entity.PUBLISH is not null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    entity.FORM_STATUS = 2;
                    // The notice deadline is computed once, from now, for this task type and org,
                    // and is used for every sign-in notice below.
                    var endTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.人危作业活动记录表, entity.ORG_ID.Value, DateTime.Now);
                    if (users is not null && users.Any())
                    {
                        entity.FORM_STATUS = 1;
                        users.ForEach(t =>
                        {
                            t.ORG_ID = entity.ORG_ID;
                            t.JOB_EVENT_RECORD_ID = entity.ID;
                            // The caller's own person row is marked signed (DEAL_STATUS 1), so the
                            // submitter never gets a sign-in notice for their own form.
                            if (t.USER_ID == loginUserId)
                                t.DEAL_STATUS = 1;
                            t.Nav_User = null;
                        });

                        // Holds the distinct users other than the caller. Example: persons A (the
                        // caller), B and B give [B]; persons A alone give an empty list, which
                        // triggers the approval path.
                        List<Guid> userIds = users.Where(m => m.USER_ID.HasValue && m.USER_ID != loginUserId).Select(t => t.USER_ID.Value).Distinct().ToList();
                        if (userIds.Count() == 0)
                        {
                            // With nobody else to sign, the record goes straight to status 3 and
                            // an approval is opened.
                            entity.FORM_STATUS = 3;

                            var codefilter = new SystemCodeFilter();
                            codefilter.CodeType = 1;
                            codefilter.Count = 1;
                            codefilter.OrgId = entity.ORG_ID;
                            var newCodes = CodeRuleService.NewGenSerial(codefilter);
                            var codes = newCodes.Split(",");
                            var departmentId = AppContext.CurrentSession.DepartmentID;
                            // The caller's department type is turned into its enum member name,
                            // which InsertApprove takes as the department name.
                            var departmentType = GetEntity<T_FM_DEPARTMENT>(t => t.ID == departmentId)?.DEPARTMENT_TYPE;
                            string departmentName = Enum.GetName(typeof(FMDepartmentType), departmentType);
                            // InsertApprove takes a callback that writes the same record, persons,
                            // children and files as the commit further below. This path returns
                            // early, so the UnifiedCommit below does not run for it.
                            MFlowPermitService.InsertApprove(codes[0], "FO015", departmentName, entity.ID, "FO015_SHOWPRINT", entity.TaskID, true, () =>
                            {

                                if (entity is not null)
                                {
                                    UpdateEntityNoCommit(entity);
                                }

                                if (users is not null && users.Any())
                                {
                                    BantchSaveEntityNoCommit(users);
                                }

                                if (details is not null && details.Any())
                                {
                                    BantchSaveEntityNoCommit(details);
                                }

                                if (flows is not null && flows.Any())
                                {
                                    BantchSaveEntityNoCommit(flows);
                                }

                                if (measures is not null && measures.Any())
                                {
                                    BantchSaveEntityNoCommit(measures);
                                }

                                if (file is not null && file.Any())
                                {
                                    BantchSaveEntityNoCommit(file);
                                }

                                if (flowFile is not null && flowFile.Any())
                                {
                                    BantchSaveEntityNoCommit(flowFile);
                                }

                                if (measureFile is not null && measureFile.Any())
                                {
                                    BantchSaveEntityNoCommit(measureFile);
                                }
                            }, showPrintUrlType: "FO015_SHOWPRINT", title: "作业活动记录表(一般作业)" + oldModel?.Nav_OperationStep?.NAME, sourceFormType: FMTASKTYPE.人危作业活动记录表);

                            // The early return skips the notices and task update below; the
                            // caller's task is passed to InsertApprove as entity.TaskID.
                            return true;
                        }
                        else
                        {
                            entity.FORM_STATUS = 1;
                            // Looks for unread notices (NOTICE_STATUS 0) on this record, under
                            // either form code, that belong to the users who must sign. It reuses
                            // them so that saving again does not send a second notice to the same
                            // person.
                            notices = GetEntities<T_FM_NOTIFICATION_TASK>(t => (t.SOURCE_FORMCODE == "FO015" || t.SOURCE_FORMCODE == "FO015_SHOWPRINT") && t.SOURCE_DATA_ID == entity.ID && t.NOTICE_STATUS == 0 && userIds.Contains(t.USER_ID), new BaseFilter(entity.ORG_ID)).ToList();
                            if (notices is null || notices.Count() == 0)
                            {
                                List<string> userNames = new List<string>();
                                var userModels = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                                // Names are added in userIds order, so names[i] matches
                                // userIds[i]; a missing or disabled user adds a null name and
                                // keeps the lists aligned.
                                foreach (var item in userIds)
                                {
                                    var user = userModels.FirstOrDefault(t => t.ID == item);
                                    userNames.Add(user?.NAME);
                                }
                                notices = NotificationTaskService.InsertUserNoticeTaskModels(oldModel?.Nav_OperationStep?.NAME + "作业活动记录表(一般作业)" + "签到", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now, endTime, 0, "FO015_SHOWPRINT");
                            }
                            else
                            {
                                // Existing notices are moved to the sign-in form code, and those
                                // still under "FO015" get the sign-in suffix on their title;
                                // notices already under the sign-in code keep their title as is.
                                foreach (var item in notices)
                                {
                                    if (item.SOURCE_FORMCODE == "FO015")
                                        item.NOTICE_TITLE = item.NOTICE_TITLE + "签到";
                                    item.SOURCE_FORMCODE = "FO015_SHOWPRINT";
                                }
                                // Only users without a reusable notice get a new one. Example:
                                // userIds [B, C] with an open notice for B gives newIds [C].
                                var newIds = userIds.Where(id => !notices.Any(n => n.USER_ID == id)).ToList();
                                if (newIds.Any())
                                {
                                    List<string> newNames = new List<string>();
                                    var newUsers = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && newIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                                    foreach (var item in newIds)
                                    {
                                        newNames.Add(newUsers.FirstOrDefault(t => t.ID == item)?.NAME);
                                    }
                                    notices.AddRange(NotificationTaskService.InsertUserNoticeTaskModels(oldModel?.Nav_OperationStep?.NAME + "作业活动记录表(一般作业)" + "签到", entity.ID, entity.ORG_ID, newIds, newNames, DateTime.Now, endTime, 0, "FO015_SHOWPRINT"));
                                }
                            }

                            // The caller's own notice task is closed and moved to the sign-in form
                            // code; an empty TaskID means there is no task to close.
                            if (entity.TaskID != Guid.Empty)
                            {
                                task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                                task.SOURCE_FORMCODE = "FO015_SHOWPRINT";
                            }
                        }
                    }
                }

                // Every change from this call is written in one commit: the record, persons,
                // children, flattened files, notices and the finished task. Empty sets are
                // skipped.
                UnifiedCommit(() =>
                {
                    if (entity is not null)
                    {
                        UpdateEntityNoCommit(entity);
                    }

                    if (users is not null && users.Any())
                    {
                        BantchSaveEntityNoCommit(users);
                    }

                    if (details is not null && details.Any())
                    {
                        BantchSaveEntityNoCommit(details);
                    }

                    if (flows is not null && flows.Any())
                    {
                        BantchSaveEntityNoCommit(flows);
                    }

                    if (measures is not null && measures.Any())
                    {
                        BantchSaveEntityNoCommit(measures);
                    }

                    if (file is not null && file.Any())
                    {
                        BantchSaveEntityNoCommit(file);
                    }

                    if (flowFile is not null && flowFile.Any())
                    {
                        BantchSaveEntityNoCommit(flowFile);
                    }

                    if (measureFile is not null && measureFile.Any())
                    {
                        BantchSaveEntityNoCommit(measureFile);
                    }

                    if (notices is not null && notices.Any())
                    {
                        BantchSaveEntityNoCommit(notices);
                    }

                    if (task is not null)
                    {
                        UpdateEntityNoCommit(task);
                    }
                });

                return true;
            });
        }


        /// <summary>
        /// 删除作业活动记录表.
        /// </summary>
        /// <param name="id">主键id</param>
        /// <returns>布尔值</returns>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                // Loads the record with persons and every child level down to the file rows, so
                // that all their IDs can be gathered before deleting.
                var entity = GetEntity<T_FO_JOB_EVENT_RECORD>(t => t.ID.ToString() == id, false, nameof(T_FO_JOB_EVENT_RECORD.Nav_JobEventPerson),
                             nameof(T_FO_JOB_EVENT_RECORD.Nav_Details), $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Details)}.{nameof(T_FO_JOB_EVENT_DETAIL.Nav_Files)}",
                             nameof(T_FO_JOB_EVENT_RECORD.Nav_Flow), $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Flow)}.{nameof(T_FO_JOB_EVENT_FLOW.Nav_Files)}",
                             nameof(T_FO_JOB_EVENT_RECORD.Nav_Measure), $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_Measure)}.{nameof(T_FO_JOB_EVENT_MEASURE.Nav_Files)}");
                List<Guid> userIds = new List<Guid>();
                List<Guid> detailIds = new List<Guid>();
                List<Guid> fileIds = new List<Guid>();
                List<Guid> flowIds = new List<Guid>();
                List<Guid> flowFileIds = new List<Guid>();
                List<Guid> measureIds = new List<Guid>();
                List<Guid> measureFileIds = new List<Guid>();
                // IDs are gathered by type, because BantchDeleteEntityNoCommit deletes one entity
                // type per call.
                if (entity.Nav_JobEventPerson is not null && entity.Nav_JobEventPerson.Any())
                {
                    var userIds_1 = entity.Nav_JobEventPerson.Select(t => t.ID).ToList();
                    userIds.AddRange(userIds_1);
                }

                if (entity.Nav_Details is not null && entity.Nav_Details.Any())
                {
                    var detailIds_1 = entity.Nav_Details.Select(t => t.ID).ToList();
                    detailIds.AddRange(detailIds_1);
                    entity.Nav_Details.ForEach(t =>
                    {
                        // Each child's file IDs are added to the file list for that level, so
                        // files under several details end up in one delete batch.
                        var fileIds_1 = t.Nav_Files.Select(m => m.ID).ToList();
                        fileIds.AddRange(fileIds_1);
                    });
                }

                if (entity.Nav_Flow is not null && entity.Nav_Flow.Any())
                {
                    var flowIds_1 = entity.Nav_Flow.Select(t => t.ID).ToList();
                    flowIds.AddRange(flowIds_1);
                    entity.Nav_Flow.ForEach(t =>
                    {
                        var fileIds_1 = t.Nav_Files.Select(m => m.ID).ToList();
                        flowFileIds.AddRange(fileIds_1);
                    });
                }

                if (entity.Nav_Measure is not null && entity.Nav_Measure.Any())
                {
                    var measureIds_1 = entity.Nav_Measure.Select(t => t.ID).ToList();
                    measureIds.AddRange(measureIds_1);
                    entity.Nav_Measure.ForEach(t =>
                    {
                        var fileIds_1 = t.Nav_Files.Select(m => m.ID).ToList();
                        measureFileIds.AddRange(fileIds_1);
                    });
                }

                // Deletes run in one commit: persons, each child level with its files, and the
                // record last.
                UnifiedCommit(() =>
                {
                    if (userIds != null && userIds.Any())
                    {
                        BantchDeleteEntityNoCommit<T_FO_JOB_EVENT_PERSON>(userIds);
                    }

                    if (detailIds != null && detailIds.Any())
                    {
                        BantchDeleteEntityNoCommit<T_FO_JOB_EVENT_DETAIL>(detailIds);
                    }

                    if (fileIds != null && fileIds.Any())
                    {
                        BantchDeleteEntityNoCommit<T_FO_JOB_EVENT_FILE>(fileIds);
                    }

                    if (flowIds != null && flowIds.Any())
                    {
                        BantchDeleteEntityNoCommit<T_FO_JOB_EVENT_FLOW>(flowIds);
                    }

                    if (flowFileIds != null && flowFileIds.Any())
                    {
                        BantchDeleteEntityNoCommit<T_FO_JOB_EVENT_FLOW_FILE>(flowFileIds);
                    }

                    if (measureIds != null && measureIds.Any())
                    {
                        BantchDeleteEntityNoCommit<T_FO_JOB_EVENT_MEASURE>(measureIds);
                    }

                    if (measureFileIds != null && measureFileIds.Any())
                    {
                        BantchDeleteEntityNoCommit<T_FO_JOB_EVENT_MEASURE_FILE>(measureFileIds);
                    }

                    if (entity != null)
                    {
                        DeleteEntityNoCommit(entity);
                    }
                });

                return true;
            });
        }

        /// <summary>
        /// 个人签到确认.
        /// </summary>
        /// <param name="entity">作业活动记录表</param>
        /// <returns>布尔值</returns>
        [HttpPost]
        [Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_FO_JOB_EVENT_RECORD entity)
        {
            return SafeExecute(() =>
            {
                // The org comes from the session, not from the client body, and it scopes both
                // person queries below.
                var orgId = AppContext.CurrentSession.OrgId;
                var userId = AppContext.CurrentSession.UserID;
                entity.ORG_ID = orgId;
                // Finds the caller's own person row on this record; a caller who is not listed
                // gets null and nothing is marked.
                var user = GetEntity<T_FO_JOB_EVENT_PERSON>(t => t.JOB_EVENT_RECORD_ID == entity.ID && t.USER_ID == userId, new BaseFilter(orgId));
                // wasPending keeps whether the caller had not signed before this call, so a repeat
                // sign-in cannot start the approval a second time.
                var wasPending = user is not null && user.DEAL_STATUS == 0;
                if (user is not null)
                    user.DEAL_STATUS = 1;
                // The count runs before the caller's change is saved, so a pending caller is still
                // counted. A count of 1 means the caller is the last person left.
                var count = GetCount<T_FO_JOB_EVENT_PERSON>(t => t.JOB_EVENT_RECORD_ID == entity.ID && t.DEAL_STATUS == 0, new BaseFilter(orgId));
                T_FO_JOB_EVENT_RECORD model = null;
                T_FM_NOTIFICATION_TASK task = null;
                if (wasPending && (count == 0 || count == 1))
                {
                    // The record is reloaded with its operation step, for the approval title, and
                    // set to status 3 because every listed person has now signed.
                    model = GetEntity<T_FO_JOB_EVENT_RECORD>(entity.ID.ToString(), nameof(T_FO_JOB_EVENT_RECORD.Nav_OperationStep));
                    model.FORM_STATUS = 3;

                    var codefilter = new SystemCodeFilter();
                    codefilter.CodeType = 1;
                    codefilter.Count = 1;
                    codefilter.OrgId = orgId;
                    var newCodes = CodeRuleService.NewGenSerial(codefilter);
                    var codes = newCodes.Split(",");
                    var departmentId = AppContext.CurrentSession.DepartmentID;
                    var departmentType = GetEntity<T_FM_DEPARTMENT>(t => t.ID == departmentId)?.DEPARTMENT_TYPE;
                    string departmentName = Enum.GetName(typeof(FMDepartmentType), departmentType);
                    // As in FullUpdate, the save happens inside the InsertApprove callback. The
                    // title argument reads Nav_OperationStep before the callback clears it for the
                    // update.
                    MFlowPermitService.InsertApprove(codes[0], "FO015", departmentName, entity.ID, "FO015_SHOWPRINT", entity.TaskID, true, () =>
                    {
                        if (model is not null)
                        {
                            model.Nav_OperationStep = null;
                            UpdateEntityNoCommit(model);
                        }

                        if (user is not null)
                        {
                            UpdateEntityNoCommit(user);
                        }
                    }, showPrintUrlType: "FO015_SHOWPRINT", title: "作业活动记录表(一般作业)" + model.Nav_OperationStep?.NAME, sourceFormType: FMTASKTYPE.人危作业活动记录表);

                    return true;
                }
                else
                {
                    // If others are still pending, the caller's notice task is marked finished and
                    // moved to the sign-in form code, then saved with the caller's person row.
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                        task.SOURCE_FORMCODE = "FO015_SHOWPRINT";
                    }

                    if (model is not null)
                    {
                        model.Nav_OperationStep = null;
                    }

                    // Only rows that were loaded or built are saved; model is null on this path,
                    // so the record itself is not written here.
                    UnifiedCommit(() =>
                    {
                        if (model is not null)
                        {
                            UpdateEntityNoCommit(model);
                        }

                        if (task is not null)
                        {
                            UpdateEntityNoCommit(task);
                        }

                        if (user is not null)
                        {
                            UpdateEntityNoCommit(user);
                        }
                    });

                    return true;
                }
            });
        }


        /// <summary>
        /// 同意.
        /// </summary>
        /// <param name="id">主键id</param>
        [HttpGet]
        [Route("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(string id)
        {
            return SafeExecute(() =>
            {
                // Approval is delegated to the callback service, with this endpoint's route string
                // and the approval id as key.
                return ApproveCallBackService.CallBack("FO/FOJobEventRecord/BackUpdate", id);
            });
        }


        /// <summary>
        /// 同意.
        /// </summary>
        /// <param name="entity">实体</param>
        [HttpPost]
        [Route("BackUpdateNew")]
        public JsonActionResult<bool> BackUpdateNew([FromBody] T_PF_APPROVE entity)
        {

            return SafeExecute(() =>
            {
                // The newer approve callback passes the approval entity itself to the service; the
                // extra true argument is handed on unchanged.
                return ApproveCallBackService.CallBackNew("FO/FOJobEventRecord/BackUpdateNew", entity, true);
            });
        }

        /// <summary>
        /// 驳回.
        /// </summary>
        /// <param name="model">实体</param>
        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE model)
        {

            return SafeExecute(() =>
            {

                T_PF_APPROVE modelApp = null;
                List<T_PF_APPROVE_DETAIL> listAppDetail = null;
                T_FM_NOTIFICATION_TASK taskFinish = null;
                string nextFormCode = string.Empty;
                // GetApproject fills the approval, its detail rows, the task to finish and the
                // next form code through ref arguments; a false result or a missing approval or
                // detail list stops the call with an error.
                var result = ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref nextFormCode);

                if (!result)
                    throw new Exception("驳回失败！");

                if (modelApp is null || listAppDetail is null)
                    throw new Exception("获取驳回信息失败！");

                T_FO_JOB_EVENT_RECORD entity = GetEntity<T_FO_JOB_EVENT_RECORD>(model.DATA_ID, $"{nameof(T_FO_JOB_EVENT_RECORD.Nav_JobEventPerson)}.{nameof(T_FO_JOB_EVENT_PERSON.Nav_User)}", nameof(T_FO_JOB_EVENT_RECORD.Nav_CreateUser));
                // Status 4 marks the record rejected; GetEdit and GetEditOld then show the
                // rejection text.
                entity.FORM_STATUS = 4;
                T_FM_NOTIFICATION_TASK notice = new T_FM_NOTIFICATION_TASK();
                if (entity.Nav_JobEventPerson.Any())
                {
                    // The reject notice goes to the person row with the earliest MODIFY_TIME. With
                    // no persons, the record's creator gets it instead.
                    var deal = entity.Nav_JobEventPerson.OrderBy(t => t.MODIFY_TIME).FirstOrDefault();
                    // The reject notice is open for 24 hours from now and points to the editable
                    // "FO015" form.
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("作业活动记录表(一般作业)已被驳回",
                                    entity.ID, entity.ORG_ID, deal.USER_ID.Value, deal.Nav_User.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "FO015");
                }
                else
                {
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("作业活动记录表(一般作业)已被驳回",
                                   entity.ID, entity.ORG_ID, entity.CREATER_ID.Value, entity.Nav_CreateUser.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "FO015");
                }

                // Record status, notice, approval, approval details and finished task are saved
                // together, so a rejection is never half recorded.
                UnifiedCommit(() =>
                {
                    if (entity is not null)
                    {
                        UpdateEntityNoCommit(entity);
                    }

                    if (notice is not null)
                    {
                        UpdateEntityNoCommit(notice);
                    }

                    if (modelApp is not null)
                    {
                        UpdateEntityNoCommit(modelApp);
                    }

                    if (listAppDetail is not null && listAppDetail.Count > 0)
                    {
                        BantchUpdateEntityNoCommit(listAppDetail);
                    }

                    if (taskFinish is not null)
                    {
                        UpdateEntityNoCommit(taskFinish);
                    }
                });

                return true;
            });
        }

        /// <summary>
        /// 全订单获取
        /// </summary>
        /// <param name="pageFilter">筛选条件分页</param>
        /// <returns>返回订单列表</returns>
        [HttpPost]
        [Route("FullOrderPaged")]
        public PagedActionResult<T_FO_JOB_EVENT_RECORD> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            var result = new PagedActionResult<T_FO_JOB_EVENT_RECORD>();
            // PARENT_NAME is not a stored column. A rule on it is taken out of the page filter and
            // turned into a query condition on the creator's department.
            var filter = pageFilter.FilterGroup.Rules.FirstOrDefault(t => t.Field == nameof(T_FO_JOB_EVENT_RECORD.PARENT_NAME));
            Expression<Func<T_FO_JOB_EVENT_RECORD, bool>> parentExpression = null;
            if (filter is not null && !string.IsNullOrEmpty(filter.Value.ToString()))
            {
                pageFilter.FilterGroup.Rules.Remove(filter);
                //PARENT_NAME 非字段：分页前按创建人一级部门名称筛选
                var parents = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId)).ToList();
                // Keeps departments whose top-level ancestor name contains the typed text.
                // Example: typing "North" keeps every department under a type-0 department whose
                // name contains "North".
                var parentIds = parents.Where(t => GetDEPARTMENTLevel(parents, t.ID)?.NAME?.Contains(filter.Value.ToString()) == true).Select(t => t.ID).ToList();
                parentExpression = t => t.Nav_CreateUser.DEPARTMENT_ID != null && parentIds.Contains(t.Nav_CreateUser.DEPARTMENT_ID.Value);
            }

            var departmentId = AppContext.CurrentSession.DepartmentID;
            var userId = AppContext.CurrentSession.UserID;
            var login = AppContext.CurrentSession.UserCode;
            // Finds the department of an enabled user who holds the fixed approve role name; users
            // in that department see every record.
            var securityId = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人" && t.ENABLE_STATUS == 0)?.DEPARTMENT_ID;

            // The "admin" login or the role's department gets unfiltered paging; all others are
            // limited by department below.
            if (login == "admin" || departmentId == securityId)
            {
                result = GetOrderPageEntities<T_FO_JOB_EVENT_RECORD>(parentExpression, pageFilter, nameof(T_FO_JOB_EVENT_RECORD.Nav_CreateUser));
            }
            else
            {
                // Both lists start with the caller's department. GetDepartmentIds fills
                // departmentIds3 by ref, and that list becomes the set of creator departments
                // allowed.
                List<Guid> departmentIds = new List<Guid>() { departmentId.Value };
                List<Guid> departmentIds3 = new List<Guid>() { departmentId.Value };
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, departmentIds, ref departmentIds3);
                if (departmentIds3 is not null && departmentIds3.Any())
                {
                    // Joins the parent-name condition with the department condition, so both
                    // filters apply to the same page query.
                    result = GetOrderPageEntities<T_FO_JOB_EVENT_RECORD>(parentExpression.And(t => t.Nav_CreateUser.DEPARTMENT_ID != null && departmentIds3.Contains(t.Nav_CreateUser.DEPARTMENT_ID.Value)), pageFilter, nameof(T_FO_JOB_EVENT_RECORD.Nav_CreateUser));
                }
                else
                    result.Data = null;
            }


            if (result.Data.Any())
            {
                // Each row's PARENT_NAME is filled with the name of its creator's top-level
                // department, found with the same lookup used for the filter.
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId)).ToList();
                result.Data.ForEach(t =>
                {
                    if (t.Nav_CreateUser is not null && t.Nav_CreateUser.DEPARTMENT_ID.HasValue)
                    {
                        var depart = GetDEPARTMENTLevel(departments, t.Nav_CreateUser.DEPARTMENT_ID.Value);
                        t.PARENT_NAME = depart?.NAME;
                    }
                });

                // The parent-name text is checked again on the loaded page, in memory, against the
                // PARENT_NAME just filled in.
                if (filter is not null && !string.IsNullOrEmpty(filter.Value.ToString()))
                    result.Data = result.Data.Where(t => t.PARENT_NAME is not null && t.PARENT_NAME.Contains(filter.Value.ToString()));
            }

            return result;
        }

        /// <summary>
        /// Walks up PARENT_ID links until it reaches a type-0 department and returns it. It returns
        /// null if the id is missing from the list or if a type-3 department is met first. Example:
        /// D (type 2) under C (type 1) under B (type 0) returns B.
        /// </summary>
        public T_FM_DEPARTMENT GetDEPARTMENTLevel(List<T_FM_DEPARTMENT> departList, Guid DepartmentID)
        {
            var model = departList.FirstOrDefault(t => t.ID == DepartmentID);
            if (model is null)
            {
                return null;
            }
            // A type-3 department stops the walk with null, so rows under it get no parent name
            // and never match a parent-name filter.
            if (model.DEPARTMENT_TYPE == 3)
            {
                return null;
            }
            else if (model.DEPARTMENT_TYPE == 0)
            {
                return model;
            }
            else
            {
                // Recurses on the parent id; the list passed in is the only source, so a parent
                // missing from it ends the walk with null.
                model = GetDEPARTMENTLevel(departList, model.PARENT_ID.Value);
            }
            return model;
        }

    }
}
