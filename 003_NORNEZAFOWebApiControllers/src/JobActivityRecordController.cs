/*
 * Serves the HTTP endpoints for a job activity record and its child rows: participants, detail
 * confirmations, flow steps and measures, the last three each with attached files. The read
 * endpoints load the record with navigation paths and sort the child lists by NUM, then by text.
 * FullUpdate strips the children off the posted record and stamps them with the record's ORG_ID
 * and ID. On a SaveAndNotify publish it checks that every child is confirmed, builds notices and
 * possibly a training notice, and saves everything inside one UnifiedCommit. PersonalAgree closes
 * the form once no other participant is pending, and FullOrderPaged scopes the listing by
 * department.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Principal;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
   /// <summary>
   /// 作业活动记录表制定
   /// </summary>
   [Route("api/FO/FOJobActivityRecord")]
   public class JobActivityRecordController : AuthorizeApiController<T_FO_JOB_ACTIVITY_RECORD>
    {
        private IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>
        /// Creates notice task models, turns a to-do task into its finished model and gives the
        /// task end value used by FullUpdate and PersonalAgree.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// Expands a department into its department ID list for FullOrderPaged's visibility scope.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }
        /// <summary>
        /// The services arrive through the constructor and are the only state kept. Each request
        /// otherwise works through the base class data calls.
        /// </summary>
        public JobActivityRecordController(IPFCodeRuleService codeRuleService,IFMNotificationTaskService notificationTaskService,IFMDepartmentService departmentService)
        {
            CodeRuleService = codeRuleService;
            NotificationTaskService = notificationTaskService;
            DepartmentService= departmentService;
        }

        /// <summary>
        /// GetEdit
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetEditOld")]
        public JsonActionResult<T_FO_JOB_ACTIVITY_RECORD> GetEditOld([FromBody]KeywordFilter filter)
        {
            // Loads the record with one GetEntity call whose include paths cover the whole child
            // graph, down to each file's Nav_File, and then reorders the child lists in memory.
            return SafeExecute(() =>
            {
                // The ID is taken from the first filter rule whose Field is "ID". When no such
                // rule exists the value is null, and the empty check below raises 060010.
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID")?.Value.ToString();
                if (string.IsNullOrEmpty(id)) ThrowError("060010");
                var result = GetEntity<T_FO_JOB_ACTIVITY_RECORD>(id, new[] { "Nav_CreateUser", "Nav_OperationStep",
                    "Nav_JobActivityPerson", "Nav_JobActivityPerson.Nav_User","Nav_JobActivityPerson.Nav_User.Nav_Department" ,"Nav_JobActivityPerson.Nav_RelatedUser" ,"Nav_JobName","Nav_Details","Nav_Details.Nav_Files","Nav_Details.Nav_Files.Nav_ImgFile","Nav_Details.Nav_Files.Nav_ImgFile.Nav_File","Nav_Flow","Nav_Flow.Nav_Files","Nav_Flow.Nav_Files.Nav_ImgFile","Nav_Flow.Nav_Files.Nav_ImgFile.Nav_File","Nav_Measure","Nav_Measure.Nav_Files","Nav_Measure.Nav_Files.Nav_ImgFile","Nav_Measure.Nav_Files.Nav_ImgFile.Nav_File" });
                if (result != null)
                {
                    // Children are sorted by NUM and then by their text column to give a stable
                    // order. For example, (1,'b'), (1,'a'), (0,'c') becomes (0,'c'), (1,'a'),
                    // (1,'b'). A null or empty list is left untouched.
                    if (result.Nav_Details != null && result.Nav_Details.Any()) result.Nav_Details = result.Nav_Details.OrderBy(t => t.NUM).ThenBy(m=>m.SafeConfirmsStr).ToList();
                    if (result.Nav_Flow != null && result.Nav_Flow.Any()) result.Nav_Flow = result.Nav_Flow.OrderBy(t => t.NUM).ThenBy(m=>m.SafeMeasuresStr).ToList();
                    if (result.Nav_Measure != null && result.Nav_Measure.Any()) result.Nav_Measure = result.Nav_Measure.OrderBy(t => t.NUM).ThenBy(m => m.DealMeasuresStr).ToList();
                }
                
                return result;
            });
        }

        /// <summary>
        /// GetEdit
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_FO_JOB_ACTIVITY_RECORD> GetEdit([FromBody] KeywordFilter filter)
        {
            // Same contract as GetEditOld, but the four child sets are fetched by separate queries
            // with narrow field lists instead of one large include graph.
            return SafeExecute(() =>
            {
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID")?.Value.ToString();
                if (string.IsNullOrEmpty(id)) ThrowError("060010");

                // Only the creator, the operation step and the job name's monitor-user signature
                // file path are included here. The children are filled in below.
                var result = GetEntity<T_FO_JOB_ACTIVITY_RECORD>(id, new[] { "Nav_CreateUser", "Nav_OperationStep", "Nav_JobName.Nav_MonitorUser.Nav_UserSignFiles.Nav_ImgFile.Nav_File" });
                if (result != null)
                {
                    // One BaseFilter scoped to the request's OrgId is reused for all four queries.
                    // Only SelectField is swapped before each call, so each query carries just its
                    // own field list.
                    BaseFilter baseFilter = new BaseFilter(filter.OrgId);
                    baseFilter.SelectField = new List<string> { "ID", "DEAL_STATUS", "JOB_ACTIVITY_RECORD_ID","JOB_DOCUMENT", "USER_ID", "RELATED_USER_ID","Nav_User.NAME","Nav_User.CODE","Nav_User.Nav_Department", "Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File", "Nav_RelatedUser.NAME", "Nav_RelatedUser.Nav_Signs.Nav_ImgFile.Nav_File" };
                    // Participants matched on this record's ID replace whatever
                    // Nav_JobActivityPerson held. The field list brings the user's name, code,
                    // department and signature file, plus the related user's name and signs.
                    var persons = GetEntities<T_FO_JOB_ACTIVITY_PERSON>(t => t.JOB_ACTIVITY_RECORD_ID==result.ID,baseFilter, new string[0]).ToList();
                    result.Nav_JobActivityPerson = persons;

                    baseFilter.SelectField = new List<string> { "ID", "NUM", "JOB_ACTIVITY_RECORD_ID", "SafeConfirmsStr", "IS_CONFIRM", "Nav_Files.Nav_ImgFile.Nav_File" };
                    var details = GetEntities<T_FO_JOB_ACTIVITY_DETAIL>(t => t.JOB_ACTIVITY_RECORD_ID == result.ID, baseFilter, new string[0]).ToList();
                    // Unlike GetEditOld, these lists are assigned unconditionally, so a query with
                    // no rows leaves an empty list rather than null.
                    result.Nav_Details = details.OrderBy(t => t.NUM).ThenBy(m => m.SafeConfirmsStr).ToList();

                    baseFilter.SelectField = new List<string> { "ID", "NUM", "JOB_ACTIVITY_RECORD_ID", "SafeMeasuresStr", "IS_CONFIRM", "Nav_Files.Nav_ImgFile.Nav_File" };
                    var flows = GetEntities<T_FO_JOB_ACTIVITY_FLOW>(t => t.JOB_ACTIVITY_RECORD_ID == result.ID, baseFilter, new string[0]).ToList();
                    result.Nav_Flow = flows.OrderBy(t => t.NUM).ThenBy(m => m.SafeMeasuresStr).ToList();

                    baseFilter.SelectField = new List<string> { "ID", "NUM", "JOB_ACTIVITY_RECORD_ID", "DealMeasuresStr", "IS_CONFIRM", "Nav_Files.Nav_ImgFile.Nav_File" };
                    var measures = GetEntities<T_FO_JOB_ACTIVITY_MEASURE>(t => t.JOB_ACTIVITY_RECORD_ID == result.ID, baseFilter, new string[0]).ToList();
                    result.Nav_Measure = measures.OrderBy(t => t.NUM).ThenBy(m => m.DealMeasuresStr).ToList();
                }
                
                // When GetEntity gives null, the child queries are skipped and null is returned.
                return result;
            });
        }
        /// <summary>
        /// FullGet
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullGet")]
        public JsonActionResult<T_FO_JOB_ACTIVITY_RECORD> FullGet([FromBody]KeywordFilter filter)
        {
            // Unlike the edit reads, a missing ID is not an error. The result stays null and is
            // returned as is.
            return SafeExecute(() =>
            {
                T_FO_JOB_ACTIVITY_RECORD result = null;
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID")?.Value.ToString();
                if(!string.IsNullOrEmpty(id))
                {
                    // The false argument is passed through to GetEntity with the include paths.
                    // The file paths here stop at Nav_ImgFile, whereas GetEditOld goes on to
                    // Nav_File.
                    result = GetEntity<T_FO_JOB_ACTIVITY_RECORD>(id, false, new[] { "Nav_CreateUser", "Nav_OperationStep", "Nav_JobActivityPerson", "Nav_JobActivityPerson.Nav_User", "Nav_JobActivityPerson.Nav_User.Nav_Department", "Nav_JobName", "Nav_Details", "Nav_Details.Nav_Files", "Nav_Details.Nav_Files.Nav_ImgFile", "Nav_Flow", "Nav_Flow.Nav_Files", "Nav_Flow.Nav_Files.Nav_ImgFile", "Nav_Measure", "Nav_Measure.Nav_Files", "Nav_Measure.Nav_Files.Nav_ImgFile" });
                    if (result != null)
                    {
                        if (result.Nav_Details != null && result.Nav_Details.Any()) result.Nav_Details = result.Nav_Details.OrderBy(t => t.NUM).ThenBy(m=>m.SafeConfirmsStr).ToList();
                        if (result.Nav_Flow != null && result.Nav_Flow.Any()) result.Nav_Flow = result.Nav_Flow.OrderBy(t => t.NUM).ThenBy(m => m.SafeMeasuresStr).ToList();
                        if (result.Nav_Measure != null && result.Nav_Measure.Any()) result.Nav_Measure = result.Nav_Measure.OrderBy(t => t.NUM).ThenBy(m => m.DealMeasuresStr).ToList();
                    }
                }
                return result;
            });
        }

        /// <summary>
        /// FullUpdate
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FO_JOB_ACTIVITY_RECORD entity)
        {
            // Saves the posted record with all its children and, when PUBLISH is "SaveAndNotify",
            // also produces notices and a possible training notice.
            return SafeExecute(() => 
            {
                // Files of the three child kinds are gathered into these lists. Each child's
                // Nav_Files is cleared before saving, and the files are saved as their own
                // batches.
                List<T_FO_JOB_ACTIVITY_FILE> file = new List<T_FO_JOB_ACTIVITY_FILE>();
                List<T_FO_JOB_ACTIVITY_FLOW_FILE> flowFile = new List<T_FO_JOB_ACTIVITY_FLOW_FILE>();
                List<T_FO_JOB_ACTIVITY_MEASURE_FILE> measureFile = new List<T_FO_JOB_ACTIVITY_MEASURE_FILE>();
                T_SE_TRAIN_NOTIFY notify = null;

                // Rows flagged IS_DELETED are dropped here, so they are not part of the saved
                // participant batch. A null list stays null.
                var users = entity.Nav_JobActivityPerson;
                if(users!= null && users.Any())
                {
                    users = users.Where(t => !t.IS_DELETED).ToList();
                }
                // Every navigation collection is cut from the record before UpdateEntityNoCommit.
                // The record row is then written alone, and each child set is batch-saved on its
                // own.
                entity.Nav_JobActivityPerson = null;

                var details = entity.Nav_Details;
                
                entity.Nav_Details = null;

                var flows = entity.Nav_Flow;
               
                entity.Nav_Flow = null;

                var measures = entity.Nav_Measure;
                
                entity.Nav_Measure = null;

                // The record's department is overwritten with the caller's session department on
                // every save.
                entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID;

                // Clearing the user navigations leaves only the key columns to save. Each
                // participant is bound to this record's ORG_ID and ID.
                users?.ForEach(t =>
                {
                    t.Nav_User = null;
                    t.Nav_RelatedUser  = null;
                    t.ORG_ID = entity.ORG_ID;
                    t.JOB_ACTIVITY_RECORD_ID = entity.ID;
                });

                if (details !=null && details.Any())
                {
                    details.ForEach(t =>
                    {
                        // During a SaveAndNotify publish, any unconfirmed detail aborts the whole
                        // request with 060001 before UnifiedCommit runs. A plain save accepts
                        // unconfirmed rows.
                        if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify") && !t.IS_CONFIRM)
                        {
                            ThrowError("060001");
                        }
                        t.ORG_ID = entity.ORG_ID;
                        t.JOB_ACTIVITY_RECORD_ID = entity.ID;
                        if (t.Nav_Files != null && t.Nav_Files.Any()) 
                        {
                            t.Nav_Files.ForEach(x =>
                            {
                                x.ORG_ID = entity.ORG_ID;
                                // Each file takes the owning detail's ID as its parent key and the
                                // record's ORG_ID, then joins the shared file list.
                                x.T_FO_JOB_ACTIVITY_DETAIL_ID = t.ID;
                                file.Add(x);
                            });
                        }
                     
                        // Cleared after its files are moved out, so files reach storage only
                        // through the file batch below.
                        t.Nav_Files = null;
                    });
                }
                else
                {
                    // A publish with no detail rows at all is refused with 060007. Flows (060008)
                    // and measures (060009) follow the same rule below.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        ThrowError("060007");
                    }
                }

                if (flows !=null && flows.Any())
                {
                    flows.ForEach(t =>
                    {
                        // Same confirmation rule as for details: an unconfirmed flow step blocks a
                        // publish with 060003.
                        if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify") && !t.IS_CONFIRM)
                        {
                            ThrowError("060003");
                        }
                        t.ORG_ID = entity.ORG_ID;
                        t.JOB_ACTIVITY_RECORD_ID = entity.ID;
                        if (t.Nav_Files != null && t.Nav_Files.Any())
                        {
                            t.Nav_Files.ForEach(x =>
                            {
                                x.ORG_ID = entity.ORG_ID;
                                x.T_FO_JOB_ACTIVITY_FLOW_ID = t.ID;
                                flowFile.Add(x);
                            });
                        }

                        t.Nav_Files = null;
                    });
                }
                else
                {
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        ThrowError("060008");
                    }
                }

                if (measures != null && measures.Any())
                {
                    measures.ForEach(t =>
                    {
                        // Measures repeat the pattern, and an unconfirmed measure blocks a publish
                        // with 060005.
                        if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify") && !t.IS_CONFIRM)
                        {
                            ThrowError("060005");
                        }
                        t.ORG_ID = entity.ORG_ID;
                        t.JOB_ACTIVITY_RECORD_ID = entity.ID;
                        if (t.Nav_Files != null && t.Nav_Files.Any())
                        {
                            t.Nav_Files.ForEach(x =>
                            {
                                x.ORG_ID = entity.ORG_ID;
                                x.T_FO_JOB_ACTIVITY_MEASURE_ID = t.ID;
                                measureFile.Add(x);
                            });
                        }

                        t.Nav_Files = null;
                    });
                }
                else
                {
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        ThrowError("060009");
                    }
                }

                #region 发布，生成消息任务，培训通知

                // A plain save leaves FORM_STATUS at 0. A publish raises it to 1 while other
                // participants must still act, or to 2 when none must.
                entity.FORM_STATUS = 0;
                var UserID = AppContext.CurrentSession.UserID;

                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                List<T_SE_TRAIN_NOTIFY_PERSONS> persons = new List<T_SE_TRAIN_NOTIFY_PERSONS>();
                T_FM_NOTIFICATION_TASK task = null;

                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    entity.FORM_STATUS = 2;
                    // Computed from now for the BUSINESS_FO001_16 task type and the record's org.
                    // This value is handed to every notice created in this publish. ORG_ID must
                    // have a value here.
                    var id = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.BUSINESS_FO001_16, entity.ORG_ID.Value, DateTime.Now);

                    #region 消息
                    if (users != null && users.Any())
                    {
                        // An outsourced record with a RELATED_ID sends no participant notices.
                        // Every participant is marked handled (DEAL_STATUS 1) and the form
                        // finishes at status 2.
                        if (entity.IS_OUTSOURCE && entity.RELATED_ID != null)
                        {
                            entity.FORM_STATUS = 2;
                            users.ForEach(t => t.DEAL_STATUS = 1);
                        }
                        else
                        {
                            // Otherwise the form waits at status 1 until the other participants
                            // respond through PersonalAgree.
                            entity.FORM_STATUS = 1;
                            users.ForEach(t => {
                                if (t.USER_ID == UserID) t.DEAL_STATUS = 1;//发起人默认状态修改为已读
                            });
                            // The caller is excluded and duplicates are removed. For example,
                            // participants A, B, B and the caller give [A, B]. USER_ID must have a
                            // value on every row.
                            var userIds = users.Where(x => x.USER_ID != UserID).Select(t => t.USER_ID.Value).Distinct().ToList();
                            if (userIds != null && userIds.Any())
                            {
                                List<string> names = new List<string>();
                                // Names come only from enabled users. The loop keeps names aligned
                                // with userIds by position, adding null where no enabled user
                                // matched, so both lists stay the same length.
                                var res = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID), new string[0]);
                                foreach (var item in userIds)
                                {
                                    var v = res.FirstOrDefault(t => t.ID == item);
                                    names.Add(v?.NAME);
                                }

                                // One notice per user ID, linked to this record's ID and the
                                // FO021_SHOWPRINT form code.
                                notices = NotificationTaskService.InsertUserNoticeTaskModels("作业活动记录表单(关键和许可作业)", entity.ID, entity.ORG_ID, userIds
                                    , names, DateTime.Now, id, 0, BusinessCode.FO021_SHOWPRINT.ToString());
                            }
                            else
                            {
                                // When the caller is the only participant nobody else has to act,
                                // so the form finishes at once.
                                entity.FORM_STATUS = 2;
                            }
                        }
                    }
                    #endregion

                    // When the request carries the to-do task that opened this form, that task
                    // becomes its finished model tagged with the FO021_SHOWPRINT code, and it is
                    // saved in the commit below.
                    if (entity.TaskID != null && entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                        task.SOURCE_FORMCODE = Enum.GetName(typeof(BusinessCode), BusinessCode.FO021_SHOWPRINT).ToString();
                    }

                    #region 培训通知
                    // A training notice is raised only when IS_NEED is 0 and the record is not
                    // outsourced. It also requires the caller's department to have a USER_ID to
                    // launch it.
                    if (entity.IS_NEED == 0 && !entity.IS_OUTSOURCE)
                    {
                        var selfDepartmentId = AppContext.CurrentSession.DepartmentId;
                        // The session department ID string is parsed to a Guid. Nav_User is
                        // included because its NAME is needed for the notice below.
                        var selfDepartment = GetEntity<T_FM_DEPARTMENT>(t => t.ID ==Guid.Parse(selfDepartmentId), new[] { "Nav_User" });
                        if (selfDepartment != null && selfDepartment.USER_ID != null)
                        {
                            notify = new T_SE_TRAIN_NOTIFY { ID = Guid.NewGuid() };
                            notify.ORG_ID = entity.ORG_ID;
                            notify.LAUNCH_TIME = DateTime.Now;
                            notify.LAUNCH_DEPARTMENT_ID = selfDepartment.ID;
                            notify.LAUNCH_USER_ID = selfDepartment.USER_ID;
                            // CODE is the current local time formatted to fourteen digits, from
                            // year down to seconds.
                            notify.CODE = DateTime.Now.ToString("yyyyMMddHHmmss");
                            notify.NAME = "关键许可作业活动记录培训通知";
                            notify.STATUS = (SETrainNotifyStatus)0;//生成
                            #region 参训人员
                            // Every remaining participant, the caller included, is added as a
                            // trainee on this notice and is marked as not on leave.
                            if (users.Any())
                            {
                                users.ForEach(t =>
                                {
                                    T_SE_TRAIN_NOTIFY_PERSONS person = new T_SE_TRAIN_NOTIFY_PERSONS();
                                    person.USER_ID = t.USER_ID.Value;
                                    person.NOTIFY_ID = notify.ID;
                                    person.ORG_ID = notify.ORG_ID;
                                    person.IS_LEAVE = SETrainYesNoEnum.No;
                                    persons.Add(person);
                                });
                            }
                            #endregion

                            #region 消息
                            // The department's user receives a notice pointing at the training
                            // notice ID under form code SE014, alongside the participant notices.
                            notices.Add(NotificationTaskService.InsertUserNoticeTaskModel("关键许可作业活动记录培训通知", notify.ID, notify.ORG_ID, selfDepartment.USER_ID.Value, selfDepartment.Nav_User.NAME, DateTime.Now, id, 0, BusinessCode.SE014.ToString()));
                            #endregion
                        }
                    }
               
                    #endregion


                }
                #endregion

                // All writes are issued inside one UnifiedCommit, after every validation above has
                // run. Empty lists are skipped so no empty batch is sent.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (users != null && users.Any()) BantchSaveEntityNoCommit(users);
                    if (details != null && details.Any()) BantchSaveEntityNoCommit(details);
                    if (flows != null && flows.Any()) BantchSaveEntityNoCommit(flows);
                    if (measures != null && measures.Any()) BantchSaveEntityNoCommit(measures);
                    if (file != null && file.Any()) BantchSaveEntityNoCommit(file);
                    if (flowFile != null && flowFile.Any()) BantchSaveEntityNoCommit(flowFile);
                    if (measureFile != null && measureFile.Any()) BantchSaveEntityNoCommit(measureFile);

                    if (notices != null && notices.Any()) BantchSaveEntityNoCommit(notices);
                    if (task != null) UpdateEntityNoCommit(task);
                    // The new training notice goes through UpdateEntityNoCommit, while its trainee
                    // rows go through the batch save.
                    if (notify != null) UpdateEntityNoCommit(notify);
                    if (persons != null && persons.Any()) BantchSaveEntityNoCommit(persons);


                });

                return true;
            });
        }

        /// <summary>
        /// FullDelete
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            // Collects the IDs of the record's participants, details, flows, measures and their
            // files from one graph load, then deletes them together with the record.
            return SafeExecute(() => 
            {
                // The key is matched by comparing its string form with the query value. The false
                // argument is passed through to GetEntity as in FullGet.
                var entity = GetEntity<T_FO_JOB_ACTIVITY_RECORD>(t => t.ID.ToString() == id, false, new string[] { "Nav_JobActivityPerson", "Nav_Details", "Nav_Details.Nav_Files", "Nav_Flow", "Nav_Flow.Nav_Files", "Nav_Measure", "Nav_Measure.Nav_Files" });
                List<Guid> userIds = new List<Guid>();
                List<Guid> detailIds = new List<Guid>();
                List<Guid> fileIds = new List<Guid>();
                List<Guid> flowIds = new List<Guid>();
                List<Guid> flowFileIds = new List<Guid>();
                List<Guid> measureIds = new List<Guid>();
                List<Guid> measureFileIds = new List<Guid>();
                if (entity.Nav_JobActivityPerson != null && entity.Nav_JobActivityPerson.Any())
                {
                    var users = entity.Nav_JobActivityPerson.Select(t => t.ID).ToList();
                    userIds.AddRange(users);
                }
                if (entity.Nav_Details != null && entity.Nav_Details.Any())
                {
                    var details = entity.Nav_Details.Select(t => t.ID).ToList();
                    detailIds.AddRange(details);

                    entity.Nav_Details.ForEach(t =>
                    {
                        // File IDs are read from each child's Nav_Files, which is why the include
                        // paths above load the files with their parents.
                        var file = t.Nav_Files.Select(m => m.ID).ToList();
                        fileIds.AddRange(file);
                    });
                }
                if (entity.Nav_Flow != null && entity.Nav_Flow.Any())
                {
                    var flows = entity.Nav_Flow.Select(t => t.ID).ToList();
                    flowIds.AddRange(flows);

                    entity.Nav_Flow.ForEach(t =>
                    {
                        var file = t.Nav_Files.Select(m => m.ID).ToList();
                        flowFileIds.AddRange(file);
                    });
                }
                if (entity.Nav_Measure != null && entity.Nav_Measure.Any())
                {
                    var measures = entity.Nav_Measure.Select(t => t.ID).ToList();
                    measureIds.AddRange(measures);

                    entity.Nav_Measure.ForEach(t =>
                    {
                        var file = t.Nav_Files.Select(m => m.ID).ToList();
                        measureFileIds.AddRange(file);
                    });
                }
                UnifiedCommit(() =>
                {
                    // Participants, children and files are queued for deletion first. The record
                    // itself is queued last, inside the same UnifiedCommit.
                    if (userIds != null && userIds.Any()) BantchDeleteEntityNoCommit<T_FO_JOB_ACTIVITY_PERSON>(userIds);

                    if (detailIds != null && detailIds.Any()) BantchDeleteEntityNoCommit<T_FO_JOB_ACTIVITY_DETAIL>(detailIds);
                    if (fileIds != null && fileIds.Any()) BantchDeleteEntityNoCommit<T_FO_JOB_ACTIVITY_FILE>(fileIds);

                    if (flowIds != null && flowIds.Any()) BantchDeleteEntityNoCommit<T_FO_JOB_ACTIVITY_FLOW>(flowIds);
                    if (flowFileIds != null && flowFileIds.Any()) BantchDeleteEntityNoCommit<T_FO_JOB_ACTIVITY_FLOW_FILE>(flowFileIds);

                    if (measureIds != null && measureIds.Any()) BantchDeleteEntityNoCommit<T_FO_JOB_ACTIVITY_MEASURE>(measureIds);
                    if (measureFileIds != null && measureFileIds.Any()) BantchDeleteEntityNoCommit<T_FO_JOB_ACTIVITY_MEASURE_FILE>(measureFileIds);

                    if (entity != null) DeleteEntityNoCommit(entity);

                });

               
                return true;
            });
        }

        /// <summary>
        /// PersonalAgree
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_FO_JOB_ACTIVITY_RECORD entity)
        {
            // Records the caller's response on a record. The form is finished when no other
            // participant is still pending.
            return SafeExecute(() =>
            {
                var ordId = AppContext.CurrentSession.OrgId;
                var UserID = AppContext.CurrentSession.UserID;
                // The posted ORG_ID is replaced by the session org, which also scopes the lookups
                // below.
                entity.ORG_ID = ordId;

                // Finds the caller's own participant row on this record.
                var user = GetEntity<T_FO_JOB_ACTIVITY_PERSON>(t => t.JOB_ACTIVITY_RECORD_ID == entity.ID && t.USER_ID == UserID, new BaseFilter(ordId), new string[0]);

                user.DEAL_STATUS = 1;
                // Counts other participants still at DEAL_STATUS 0. The caller is excluded because
                // their row is changed only in memory and is not yet saved. For example, with one
                // other participant pending the count is 1 and the form stays at status 1.
                var count = GetCount<T_FO_JOB_ACTIVITY_PERSON>(t => t.JOB_ACTIVITY_RECORD_ID == entity.ID && t.DEAL_STATUS == 0 && t.USER_ID!= UserID, new BaseFilter(ordId));
                T_FO_JOB_ACTIVITY_RECORD model = null;
                if(count == 0)
                {
                    // The stored record is reloaded rather than using the posted one, so the save
                    // writes the stored values with only FORM_STATUS changed to 2.
                    model = GetEntity<T_FO_JOB_ACTIVITY_RECORD>(entity.ID.ToString(), new string[0]);
                    model.FORM_STATUS = 2;
                }
                T_FM_NOTIFICATION_TASK task = null;
                // Same task-finishing step as in FullUpdate: the opening to-do task is marked
                // finished with the FO021_SHOWPRINT code.
                if (entity.TaskID != null && entity.TaskID != Guid.Empty)
                {
                    task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                    task.SOURCE_FORMCODE = Enum.GetName(typeof(BusinessCode), BusinessCode.FO021_SHOWPRINT).ToString();
                }
                UnifiedCommit(() =>
                {
                    if (model != null) UpdateEntityNoCommit(model);
                    if (task != null) UpdateEntityNoCommit(task);
                    if (user != null) UpdateEntityNoCommit(user);
                });
                return true;
            });
        }
        /// <summary>
        /// 结果
        /// </summary>
        /// <param name="pageFilter">条件</param>
        /// <returns></returns>

        [HttpPost]
        [Route("FullOrderPaged")]
        public PagedActionResult<T_FO_JOB_ACTIVITY_RECORD> FullOrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Pages the records the caller may see. An optional PARENT_NAME rule filters them by
            // the creator's top-level department name.
            PagedActionResult<T_FO_JOB_ACTIVITY_RECORD> result = new PagedActionResult<T_FO_JOB_ACTIVITY_RECORD>();
            var filter = pageFilter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "PARENT_NAME");
            Expression<Func<T_FO_JOB_ACTIVITY_RECORD, bool>> parentExpression = null;
            if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()))
            {
                pageFilter.FilterGroup.Rules.Remove(filter);
                //PARENT_NAME 非字段：分页前按创建人一级部门名称筛选
                List<T_FM_DEPARTMENT> parents = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId), new string[0]).ToList();
                // A department qualifies when its top-level ancestor from GetDEPARTMENTLevel has a
                // NAME containing the filter text. For example, the text "Mine" matches every
                // department under a level-0 department named "North Mine".
                var parentIds = parents.Where(t => GetDEPARTMENTLevel(parents, t.ID)?.NAME?.Contains(filter.Value.ToString()) == true).Select(t => t.ID).ToList();
                // Records then match when their creator's DEPARTMENT_ID is one of those
                // departments.
                parentExpression = t => t.Nav_CreateUser.DEPARTMENT_ID != null && parentIds.Contains(t.Nav_CreateUser.DEPARTMENT_ID.Value);
            }
            var DepartmentID = AppContext.CurrentSession.DepartmentID;
            var UserID = AppContext.CurrentSession.UserID;
            var userCode = AppContext.CurrentSession.UserCode;
            // The department of the first enabled user holding the approve role with the literal
            // name given here marks the department that sees everything.
            var firstDepartmentId = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null&&t.Nav_ApproveRole.NAME== "安环部负责人"&&t.ENABLE_STATUS==0,new string[0])?.DEPARTMENT_ID;
            // The user coded "admin" and members of that department see all records, narrowed only
            // by the PARENT_NAME expression.
            if (userCode =="admin"|| DepartmentID == firstDepartmentId)
            {
                result = GetOrderPageEntities<T_FO_JOB_ACTIVITY_RECORD>(parentExpression, pageFilter, new string[0]);

            }
            else
            {
                //获取部门二级部门ID
                List<Guid> departmentIds = new List<Guid>() { DepartmentID.Value };
                List<Guid> departIds = new List<Guid>() { DepartmentID.Value };
                // GetDepartmentIds fills departmentIds through ref, starting from the caller's own
                // department. That department is already in the list before the call.
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, departIds, ref departmentIds);

                if (departmentIds != null && departmentIds.Any())
                {
                    // The creator-department scope is ANDed onto the PARENT_NAME expression, so
                    // both conditions apply in the paged query.
                    result = GetOrderPageEntities<T_FO_JOB_ACTIVITY_RECORD>(parentExpression.And(t => t.Nav_CreateUser.DEPARTMENT_ID != null && departmentIds.Contains(t.Nav_CreateUser.DEPARTMENT_ID.Value)), pageFilter, new string[0]);

                }
                else result.Data = null;
            }
            //获取下拉列表部门名称
            if (result.Data.Any())
            {
                // Every enabled department of the org is loaded once, so the top-level lookup for
                // each row runs in memory.
                List<T_FM_DEPARTMENT> departments = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId), new string[0]).ToList();
                result.Data.ForEach(t =>
                {
                    if (t.Nav_CreateUser != null && t.Nav_CreateUser.DEPARTMENT_ID.HasValue)
                    {
                        var department = GetDEPARTMENTLevel(departments, t.Nav_CreateUser.DEPARTMENT_ID.Value);
                        // PARENT_NAME gets the creator's top-level department name, or null when
                        // the walk returns no department.
                        t.PARENT_NAME = department?.NAME;
                    }
                });
                // The name filter is applied again to the returned page, keeping only rows whose
                // filled PARENT_NAME contains the text.
                if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString())) result.Data = result.Data.Where(t => t.PARENT_NAME!=null&&t.PARENT_NAME.Contains(filter.Value.ToString()));
            }
            return result;
        }
        /// <summary>
        /// 获取一级部门
        /// </summary>
        /// <param name="departList"></param>
        /// <param name="DepartmentID"></param>
        /// <returns></returns>
        public T_FM_DEPARTMENT GetDEPARTMENTLevel(List<T_FM_DEPARTMENT> departList, Guid DepartmentID)
        {
            // Walks up the PARENT_ID links within the given list. A type-0 department is returned
            // as the top level, a type-3 department ends the walk with null, and any other type
            // moves on to its parent. For example, a type 2 whose parent is type 1, whose parent
            // is type 0, returns that type-0 department.
            var department = departList.FirstOrDefault(t => t.ID == DepartmentID);
            // A type-3 department anywhere on the path yields null, so records under it get no
            // PARENT_NAME and never match the name filter.
            if (department.DEPARTMENT_TYPE == 3)
            {
                return null;
            }
            if (department.DEPARTMENT_TYPE == 0)
            {
                return department;
            }
            // To continue the walk, PARENT_ID must have a value and the parent must be in
            // departList.
            department = GetDEPARTMENTLevel(departList, department.PARENT_ID.Value);
            return department;
        }
    }
}
