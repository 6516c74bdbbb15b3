/*
 * Serves the HTTP endpoints for a safety technical disclosure form and its signer rows, and turns
 * a fully signed form into a job activity record. The read endpoints load the form with its
 * navigation data and sort its signer rows by modify time and status. FullUpdate and PersonalAgree
 * move FORM_STATUS through 0, 1 and 2 and mark signer rows as done. They queue notification tasks,
 * and once no other signer is left they build one T_FO_JOB_ACTIVITY_RECORD with its person,
 * detail, flow and measure rows, copied from either the in-house job (Nav_JobName) or the
 * outsourced job (Nav_JobNameOut). Each write endpoint collects its changes in locals first and
 * saves them together in one UnifiedCommit call. The paged query limits rows by the caller's
 * department unless the caller is admin or belongs to the department of the user holding the named
 * approve role.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>  
    /// 安全技术交底表 T_FO_TECH_DISCLOSURE_FROM 控制器
    /// </summary>
    [Route("api/FO/FOTechDisclosureFrom")]
    public class TechDisclosureFromController : AuthorizeApiController<T_FO_TECH_DISCLOSURE_FROM>
    {
        #region service
        /// <summary>
        /// Issues the serial codes for new job activity records, always asked for with code type
        /// 603 and a count of 1.
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>
        /// Computes task deadlines, builds new notification tasks and turns an existing task into
        /// its finished form for the commit blocks below.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// Used only by FullOrderPaged, to fill the list of department IDs that filters the paged
        /// query.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }
        #endregion
        #region 构造函数 
        /// <summary>
        /// 构造函数
        /// </summary>
        public TechDisclosureFromController(IPFCodeRuleService codeRuleService, IFMNotificationTaskService notificationTaskService, IFMDepartmentService departmentService)
        {
            // The three services come in through the constructor and are not reassigned anywhere
            // else in this controller.
            CodeRuleService = codeRuleService;
            NotificationTaskService = notificationTaskService;
            DepartmentService = departmentService;
        }
        #endregion

        /// <summary>
        /// 获取修改可编辑的作业活动记录和交底活动记录表单（已过期）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetEditOld")]
        public JsonActionResult<T_FO_TECH_DISCLOSURE_FROM> GetEditOld([FromBody] KeywordFilter filter)
        {

            // The include list sent by the client is cleared and replaced with this fixed set, so
            // the caller cannot widen or narrow the navigations loaded with the form.
            filter.Include.Clear();
            filter.Include.Add("Nav_JobName");
            filter.Include.Add("Nav_JobNameOut");
            filter.Include.Add("Nav_OperationStep");
            // Sign images are reached through Nav_UserSignFiles for the disclosure person and for
            // signer users, but through Nav_Signs for related users.
            filter.Include.Add("Nav_DisclosurePerson.Nav_UserSignFiles.Nav_ImgFile.Nav_File");
            filter.Include.Add("Nav_Person.Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File");
            filter.Include.Add("Nav_Person.Nav_RelatedUser.Nav_Signs.Nav_ImgFile.Nav_File");
                // The null condition leaves the choice of form to the filter itself; the Data
                // check below covers the case where no form comes back, so the sort is skipped
                // rather than failing.
                JsonActionResult<T_FO_TECH_DISCLOSURE_FROM> result = WitEntity(null, filter);
            if (result.Data != null) {

                // Signer rows are sorted by MODIFY_TIME ascending, and rows with the same time by
                // DEAL_STATUS descending; two rows stamped alike therefore list the higher status
                // value first.
                result.Data.Nav_Person = result.Data.Nav_Person.OrderBy(t => t.MODIFY_TIME).ThenByDescending(m => m.DEAL_STATUS).ToList();
            }
            

            // Returned as built by WitEntity, with only the signer order changed.
            return result;
        }
        
        /// <summary>
        /// 获取修改可编辑的作业活动记录和交底活动记录表单
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetEdit")]
        public JsonActionResult<T_FO_TECH_DISCLOSURE_FROM> GetEdit([FromBody] KeywordFilter filter)
        {
            // Unlike GetEditOld, the signer rows are not loaded as an include of the form but by a
            // second query with a narrow field list; SafeExecute wraps the body and the form it
            // returns becomes the result data.
            return SafeExecute(() =>
            {
                // The form ID comes from the filter rule whose Field is "ID"; a blank value stops
                // the call with ThrowError and the code 060010.
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();
                if (string.IsNullOrEmpty(id))
                {
                    ThrowError("060010");
                }
                // Loads the form with its step, in-house job, outsourced job and the disclosure
                // person's sign image; Nav_Person is not in this list and is filled by the query
                // below instead.
                var tech = GetEntity<T_FO_TECH_DISCLOSURE_FROM>(id, new string[] { "Nav_OperationStep", "Nav_JobName", "Nav_JobNameOut", "Nav_DisclosurePerson.Nav_UserSignFiles.Nav_ImgFile.Nav_File" });
                if (tech != null) {

                    // The signer query runs under the filter's organization, and SelectField
                    // restricts each row to the IDs, status, user name and code and the sign image
                    // paths listed here.
                    BaseFilter baseFilter = new BaseFilter(filter.OrgId);
                    baseFilter.SelectField = new List<string>{
                    "ID",
                    "DEAL_STATUS",
                    "TECH_DISCLOSURE_FROM_ID",
                    "USER_ID",
                    "RELATED_USER_ID",
                    "Nav_User.NAME",
                    "Nav_User.CODE",
                    "Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File",
                    "Nav_RelatedUser.NAME",
                    "Nav_RelatedUser.Nav_Signs.Nav_ImgFile.Nav_File"
                };
                    // Matches every signer row whose TECH_DISCLOSURE_FROM_ID is this form, with no
                    // status condition, so done and pending rows both come back.
                    List<T_FO_TECH_DISCLOSURE_PERSON> persons = GetEntities<T_FO_TECH_DISCLOSURE_PERSON>(t => t.TECH_DISCLOSURE_FROM_ID == tech.ID, baseFilter).ToList();

                    // Same ordering as GetEditOld, so both endpoints list the signers alike.
                    tech.Nav_Person = persons.OrderBy(t => t.MODIFY_TIME).ThenByDescending(m => m.DEAL_STATUS).ToList();
                }
                
                // A form that does not exist returns null data rather than raising an error.
                return tech;
            });
        }
        /// <summary>
        /// 整体编辑安全技术交底单
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>JsonResult</returns>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FO_TECH_DISCLOSURE_FROM entity)
        {
            // Saves an edited form. Without PUBLISH equal to SaveAndNotify it only resets
            // FORM_STATUS to 0, stores the form and its kept signers and removes deleted ones.
            // With it, the form goes to status 1 with sign tasks when other signers remain, or to
            // status 2 with a newly built job activity record when none do, and the task named by
            // TaskID is finished.
            return SafeExecute(() =>
            {

                // Status 0 is the starting state; the SaveAndNotify branches below raise it to 1
                // or 2, so only a plain save leaves it at 0.
                entity.FORM_STATUS = 0;//驳回时将表单状态置为初始状态
                var persons = entity.Nav_Person;
                var deleteIds = new List<Guid>();
                // Rows flagged IS_DELETED are not removed by the IDs the client sent; those IDs
                // are first matched against stored rows of this same form in the form's
                // organization, so an ID from another form or one that does not exist is dropped.
                // Afterwards the list keeps only rows whose IS_DELETED is false.
                if (persons!=null && persons.Any()) {
                //已删除的人员记录
                    var requestedDeleteIds = persons.Where(t=>t.IS_DELETED==true).Select(t=>t.ID).ToList();
                    if (requestedDeleteIds.Any())
                    {
                        //仅删除属于本交底表的人员记录
                        deleteIds = GetEntities<T_FO_TECH_DISCLOSURE_PERSON>(
                            t => t.TECH_DISCLOSURE_FROM_ID == entity.ID && requestedDeleteIds.Contains(t.ID),
                            new BaseFilter(entity.ORG_ID)).Select(t => t.ID).ToList();
                    }
                    //过滤已删除的人员
                    persons =persons.Where(t=>t.IS_DELETED==false).ToList();
                }
                // The form is detached from its signer list here; the filtered signers are saved
                // on their own in the commit block and the form is updated without them.
                entity.Nav_Person = null;
                // Everything built below lives only in these locals until UnifiedCommit at the
                // end; a null local or an empty list just skips its save there.
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                //创建作业活动记录
                T_FM_NOTIFICATION_TASK task = null;
                T_FO_JOB_ACTIVITY_RECORD record = null;
                List<T_FO_JOB_ACTIVITY_PERSON> apersons = new List<T_FO_JOB_ACTIVITY_PERSON>();
                List<T_FO_JOB_ACTIVITY_DETAIL> detailList = new List<T_FO_JOB_ACTIVITY_DETAIL>();//安全交底确认记录
                List<T_FO_JOB_ACTIVITY_FLOW> flowList = new List<T_FO_JOB_ACTIVITY_FLOW>();//风险防范措施
                List<T_FO_JOB_ACTIVITY_MEASURE> measureList = new List<T_FO_JOB_ACTIVITY_MEASURE>();


                // The caller's user ID decides which signer row counts as signed by this request,
                // and the caller's session department is written onto the form in place of
                // whatever the client posted.
                var loginUserId = AppContext.CurrentSession.UserID;
                entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID;
                // Leading and trailing whitespace is trimmed and every space character removed, so
                // " a b c " is stored as "abc".
                entity.DisclosureContent = entity.DisclosureContent.Trim().Replace(" ","");
                if (persons != null && persons.Any())
                {
                    // Each kept signer row is tied to this form's ID and organization, overriding
                    // any values the client sent for those two fields.
                    persons.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.TECH_DISCLOSURE_FROM_ID = entity.ID;
                    });
                }

                //安全技术交底表(关键/特殊作业)  整体编辑 全部签字成功 , 创建作业活动记录(待生成关键作业票据)
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    //安全技术交底表(关键/许可作业) 外包
                    if (entity.IS_OUTSOURCE && entity.RELATED_ID != null)
                    {

                        // Outsourced path, taken when IS_OUTSOURCE is set and RELATED_ID is
                        // present. The caller's row and every row with a related user are marked
                        // done, and every row with a USER_ID, the caller's included, is collected
                        // for a sign task. So rows for the caller A and user B send tasks to both
                        // and set status 1, while rows carrying only related users send none and
                        // go to status 2.
                        List<Guid> userIds = new List<Guid>();
                        persons.ForEach(t =>
                        {
                            if (t.USER_ID == loginUserId)
                            {
                                
                                t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                            }
                            if (t.RELATED_USER_ID != null) {
                                t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                            }
                            if (t.USER_ID != null)
                            {
                                userIds.Add((Guid)t.USER_ID);
                            }
                        });
                        // The stored form is reloaded with the outsourced job and its license
                        // persons, safe confirms, safe measures and deal measures, because the
                        // record rows below are copied from these stored values and not from the
                        // posted entity.
                        var tech = GetEntity<T_FO_TECH_DISCLOSURE_FROM>(entity.ID, new string[] { 
                            "Nav_JobNameOut",
                            "Nav_JobNameOut.Nav_CrucialLicensePerson",
                            "Nav_Person",
                            "Nav_JobNameOut.Nav_SafeConfirms",
                            "Nav_JobNameOut.Nav_SafeMeasures", 
                            "Nav_JobNameOut.Nav_DealMeasures"
                        });
                        if (userIds != null && userIds.Any())
                        {
                            //驳回时需将表单状态置为未签字
                            entity.FORM_STATUS = 1;
                            //推送待办安全负责人
                            var userNames = new List<string>();
                            // Only enabled users (ENABLE_STATUS 0) in the form's organization are
                            // looked up, in one query covering all the collected IDs.
                            var manageUsers = GetEntities<T_FM_USER>(
                                    t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID),
                                    new BaseFilter(entity.ORG_ID));
                            // Names are added in the same order as userIds so the two lists line
                            // up by index; an ID with no enabled user adds a null name instead of
                            // being skipped.
                            foreach (var u in userIds)
                            {

                                var manageUser = manageUsers.FirstOrDefault(t => t.ID == u);
                                userNames.Add(manageUser?.NAME);
                            }
                            // The deadline comes from the notification service for task type
                            // FO019, counted from now.
                            var taskEndTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.FO019,
                                entity.ORG_ID.Value, DateTime.Now);
                            // Replaces the empty notices list with one task per user, each
                            // pointing at this form with source app FO019_SHOWPRINT. The title
                            // carries the outsourced job date's short form with slashes removed; a
                            // missing job or date leaves the parentheses empty because a null
                            // interpolates as nothing.
                            notices = NotificationTaskService.InsertUserNoticeTaskModels(
                                $"安全技术交底表外包确认({tech?.Nav_JobNameOut?.JOB_DATE?.ToShortDateString().Replace("/","")})",
                                entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now,
                                taskEndTime,
                                sourceAppId: "FO019_SHOWPRINT");
                        }
                        else
                        {
                            // No user is left to sign, so the form is complete (status 2) and the
                            // job activity record is built at once.
                            entity.FORM_STATUS = 2;
                            //创建作业活动记录表单(安环部 外包有签字人时)
                            record = new T_FO_JOB_ACTIVITY_RECORD() { ID = Guid.NewGuid() };
                            // Asks for one serial of code type 603 in the form's organization; the
                            // reply is split on commas and the first piece becomes the record
                            // code.
                            var filter = new SystemCodeFilter();
                            filter.CodeType = 603;
                            filter.Count = 1;
                            filter.OrgId = tech.ORG_ID;
                            var serial = CodeRuleService.NewGenSerial(filter);
                            var serialList = serial.Split(',');
                            record.CODE = serialList[0];
                            // The record links back to the outsourced job, the operation step and
                            // this form.
                            record.JOB_NAME_OUTSOURCE_ID = tech.JOB_NAME_OUTSOURCE_ID;
                            record.OPERATION_STEP_ID = tech.OPERATION_STEP_ID;
                            record.TECH_DISCLOSURE_ID = tech.ID;
                            // A missing job start or end date falls back to the current time.
                            record.JOB_DATE = tech.Nav_JobNameOut?.JOB_DATE == null ? DateTime.Now
                                : tech.Nav_JobNameOut.JOB_DATE;
                            record.JOB_END_DATE = tech.Nav_JobNameOut?.JOB_END_DATE == null ? DateTime.Now
                                : tech.Nav_JobNameOut.JOB_END_DATE;
                            record.ORG_ID = tech.ORG_ID;
                            record.JOB_LOCATION = tech.Nav_JobNameOut?.JOB_LOCATION;
                            // All five flags start at 1 on a newly built record.
                            record.IS_EFFECTIVE = 1;
                            record.IS_EXIST = 1;
                            record.IS_NEED = 1;
                            record.IS_REQUIRES = 1;
                            record.IS_SUITABLE = 1;
                            // The outsourced variant marks IS_OUTSOURCE true and carries the
                            // form's RELATED_ID.
                            record.IS_OUTSOURCE = true;
                            record.RELATED_ID = tech.RELATED_ID;
                            // Each license person of the outsourced job becomes an activity
                            // person; its certificate name is the job document, and its user goes
                            // into RELATED_USER_ID rather than USER_ID.
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.Nav_CrucialLicensePerson != null && tech.Nav_JobNameOut.Nav_CrucialLicensePerson.Any()) {

                                tech.Nav_JobNameOut.Nav_CrucialLicensePerson.ForEach(t => {

                                    T_FO_JOB_ACTIVITY_PERSON prson = new T_FO_JOB_ACTIVITY_PERSON();
                                    prson.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    prson.JOB_DOCUMENT = t.CERTIFICATE_NAME;
                                    prson.RELATED_USER_ID = t.USER_ID;
                                    prson.ORG_ID = t.ORG_ID;
                                    apersons.Add(prson);
                                });
                            
                            }

                            // Safe confirm items become detail rows, safe measures become flow
                            // rows and deal measures become measure rows. Each keeps only the
                            // item's NAME and organization, points at the new record and starts
                            // with IS_CONFIRM false, waiting to be confirmed on the record.
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.Nav_SafeConfirms != null && tech.Nav_JobNameOut.Nav_SafeConfirms.Any()) {

                                tech.Nav_JobNameOut.Nav_SafeConfirms.ForEach(t=> {

                                    T_FO_JOB_ACTIVITY_DETAIL detal = new T_FO_JOB_ACTIVITY_DETAIL();
                                    detal.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    detal.SafeConfirmsStr = t.NAME;
                                    detal.IS_CONFIRM = false;
                                    detal.ORG_ID = t.ORG_ID;
                                    detailList.Add(detal);
                                });
                            
                            }
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.Nav_SafeMeasures != null && tech.Nav_JobNameOut.Nav_SafeMeasures.Any())
                            {

                                tech.Nav_JobNameOut.Nav_SafeMeasures.ForEach(t=> {

                                    T_FO_JOB_ACTIVITY_FLOW flow = new T_FO_JOB_ACTIVITY_FLOW();
                                    flow.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    flow.SafeMeasuresStr = t.NAME;
                                    flow.IS_CONFIRM = false;
                                    flow.ORG_ID = t.ORG_ID;
                                    flowList.Add(flow);
                                });

                            }
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.Nav_DealMeasures != null && tech.Nav_JobNameOut.Nav_DealMeasures.Any())
                            {
                                tech.Nav_JobNameOut.Nav_DealMeasures.ForEach(t => {

                                    T_FO_JOB_ACTIVITY_MEASURE measure = new T_FO_JOB_ACTIVITY_MEASURE();
                                    measure.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    measure.DealMeasuresStr = t.NAME;
                                    measure.IS_CONFIRM = false;
                                    measure.ORG_ID = t.ORG_ID;
                                    measureList.Add(measure);
                                });
                            }
                            // When the outsourced job names a monitor user, that user becomes the
                            // record's creator and receives a task for the record; the lookup only
                            // finds the user while ENABLE_STATUS is 0.
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.MONITOR_USER_ID != null)
                            {

                                record.CREATER_ID = tech.Nav_JobNameOut.MONITOR_USER_ID;
                                var monitor = GetEntity<T_FM_USER>(
                                t => t.ENABLE_STATUS == 0 && t.ID == tech.Nav_JobNameOut.MONITOR_USER_ID);
                                var taskEndTimeMonitor = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.FO019,
                                    tech.ORG_ID.Value, DateTime.Now);
                                // This task points at the record's ID with code FO021, unlike the
                                // sign tasks that point at the form with FO019_SHOWPRINT; it is
                                // due at the job end date, or now when none is set.
                                notices.Add(NotificationTaskService.InsertUserNoticeTaskModel($"作业活动记录表单(关键/许可作业)-外包",
                                    record.ID, record.ORG_ID, monitor.ID, monitor.NAME, DateTime.Now,
                                    tech.Nav_JobNameOut.JOB_END_DATE ?? DateTime.Now, 0, "FO021"));
                            }
                        }
                    }
                    else
                    {
                        // In-house path: status 1, every RELATED_USER_ID is cleared, and only the
                        // caller's own row is marked done, while the other rows keep their status.
                        entity.FORM_STATUS = 1;
                        //签字通过后，将UserID置为RelatedUserID
                        persons.ForEach(t =>
                        {
                            t.RELATED_USER_ID = null;
                            if (t.USER_ID == loginUserId) { 
                                
                                t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                            }
                        });

                        // Reloads the stored form with the in-house job and its license persons
                        // and measure lists, the source for the record built below.
                        var tech = GetEntity<T_FO_TECH_DISCLOSURE_FROM>(entity.ID, new string[] { 
                            "Nav_JobName", 
                            "Nav_JobName.Nav_CrucialLicensePerson",
                            "Nav_Person",
                            "Nav_JobName.Nav_SafeConfirms",
                            "Nav_JobName.Nav_SafeMeasures", 
                            "Nav_JobName.Nav_DealMeasures"
                        });
                        // Sign tasks go to the distinct non-null USER_IDs other than the caller,
                        // so when the caller is the only signer with a user the form skips
                        // straight to status 2 and the record.
                        var userIds = persons.Where(m=>m.USER_ID != null && m.USER_ID != loginUserId).Select(t => t.USER_ID.Value).Distinct().ToList();
                        if (userIds != null && userIds.Any())
                        {
                            //推送待办安全负责人
                            var userNames = new List<string>();
                            var manageUsers = GetEntities<T_FM_USER>(
                                    t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID),
                                    new BaseFilter(entity.ORG_ID));
                            foreach (var u in userIds)
                            {

                                var manageUser = manageUsers.FirstOrDefault(t => t.ID == u);
                                userNames.Add(manageUser?.NAME);
                            }
                            var taskEndTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.FO019,
                                entity.ORG_ID.Value, DateTime.Now);
                            // Same task shape as the outsourced path, titled with the in-house job
                            // date.
                            notices = NotificationTaskService.InsertUserNoticeTaskModels(
                                $"安全技术交底表确认({tech?.Nav_JobName?.JOB_DATE?.ToShortDateString().Replace("/", "")})",
                                entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now,
                                taskEndTime,
                                sourceAppId: "FO019_SHOWPRINT");
                        }
                        else
                        {
                            // No other signer remains, so the form is complete and the record is
                            // built from the in-house job.
                            entity.FORM_STATUS = 2;

                            record = new T_FO_JOB_ACTIVITY_RECORD() { ID = Guid.NewGuid() };
                            var filter = new SystemCodeFilter();
                            filter.CodeType = 603;
                            filter.Count = 1;
                            filter.OrgId = tech.ORG_ID;
                            var serial = CodeRuleService.NewGenSerial(filter);
                            var serialList = serial.Split(',');
                            record.CODE = serialList[0];
                            // The in-house record sets JOB_NAME_ID, clears RELATED_ID and marks
                            // IS_OUTSOURCE false.
                            record.JOB_NAME_ID = tech.JOB_NAME_ID;
                            record.OPERATION_STEP_ID = tech.OPERATION_STEP_ID;
                            record.TECH_DISCLOSURE_ID = tech.ID;
                            record.JOB_DATE = tech.Nav_JobName?.JOB_DATE == null ? DateTime.Now
                                : tech.Nav_JobName.JOB_DATE;
                            record.JOB_END_DATE = tech.Nav_JobName?.JOB_END_DATE == null ? DateTime.Now
                                : tech.Nav_JobName.JOB_END_DATE;
                            record.ORG_ID = tech.ORG_ID;
                            record.JOB_LOCATION = tech.Nav_JobName?.JOB_LOCATION;
                            record.IS_EFFECTIVE = 1;
                            record.IS_EXIST = 1;
                            record.IS_NEED = 1;
                            record.IS_REQUIRES = 1;
                            record.IS_SUITABLE = 1;
                            record.IS_OUTSOURCE = false;
                            record.RELATED_ID = null;
                            if (tech.Nav_JobName != null && tech.Nav_JobName.Nav_CrucialLicensePerson != null
                                && tech.Nav_JobName.Nav_CrucialLicensePerson.Any())
                            {

                                tech.Nav_JobName.Nav_CrucialLicensePerson.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_PERSON prson = new T_FO_JOB_ACTIVITY_PERSON();
                                    prson.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    // The job document is JOB_DOCUMENT when it has text, otherwise
                                    // the training's certificate name, which is null when there is
                                    // no training; the user goes into USER_ID here.
                                    prson.JOB_DOCUMENT = string.IsNullOrEmpty(t.JOB_DOCUMENT) ? t.Nav_Train?.CERTIFICATE_NAME : t.JOB_DOCUMENT;
                                    prson.USER_ID = t.USER_ID;
                                    prson.ORG_ID = t.ORG_ID;
                                    apersons.Add(prson);
                                });

                            }

                            // Confirm items, safe measures and deal measures are copied the same
                            // way as on the outsourced path, only from Nav_JobName.
                            if (tech.Nav_JobName != null && tech.Nav_JobName.Nav_SafeConfirms != null
                                && tech.Nav_JobName.Nav_SafeConfirms.Any())
                            {

                                tech.Nav_JobName.Nav_SafeConfirms.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_DETAIL detal = new T_FO_JOB_ACTIVITY_DETAIL();
                                    detal.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    detal.SafeConfirmsStr = t.NAME;
                                    detal.IS_CONFIRM = false;
                                    detal.ORG_ID = t.ORG_ID;
                                    detailList.Add(detal);
                                });

                            }
                            if (tech.Nav_JobName != null && tech.Nav_JobName.Nav_SafeMeasures != null
                                && tech.Nav_JobName.Nav_SafeMeasures.Any())
                            {

                                tech.Nav_JobName.Nav_SafeMeasures.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_FLOW flow = new T_FO_JOB_ACTIVITY_FLOW();
                                    flow.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    flow.SafeMeasuresStr = t.NAME;
                                    flow.IS_CONFIRM = false;
                                    flow.ORG_ID = t.ORG_ID;
                                    flowList.Add(flow);
                                });

                            }
                            if (tech.Nav_JobName != null && tech.Nav_JobName.Nav_DealMeasures != null
                                && tech.Nav_JobName.Nav_DealMeasures.Any())
                            {
                                tech.Nav_JobName.Nav_DealMeasures.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_MEASURE measure = new T_FO_JOB_ACTIVITY_MEASURE();
                                    measure.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    measure.DealMeasuresStr = t.NAME;
                                    measure.IS_CONFIRM = false;
                                    measure.ORG_ID = t.ORG_ID;
                                    measureList.Add(measure);
                                });
                            }
                            // The monitor becomes the record's creator; the task title carries the
                            // in-house job date with slashes removed, and the task is due at the
                            // job end date or now.
                            if (tech.Nav_JobName != null && tech.Nav_JobName.MONITOR_USER_ID != null)
                            {

                                record.CREATER_ID = tech.Nav_JobName.MONITOR_USER_ID;
                                var monitor = GetEntity<T_FM_USER>(
                                t => t.ENABLE_STATUS == 0 && t.ID == tech.Nav_JobName.MONITOR_USER_ID);
                                var taskEndTimeMonitor = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.FO019,
                                    tech.ORG_ID.Value, DateTime.Now);
                                notices.Add(NotificationTaskService.InsertUserNoticeTaskModel($"关键/许可作业活动记录表单({tech?.Nav_JobName?.JOB_DATE?.ToShortDateString().Replace("/", "")})",
                                    record.ID, record.ORG_ID, monitor.ID, monitor.NAME, DateTime.Now,
                                    tech.Nav_JobName.JOB_END_DATE ?? DateTime.Now, 0, "FO021"));
                            }
                        }

                    }

                    //同意修改待办
                    if (entity.TaskID != Guid.Empty)
                    {
                        // Only on the SaveAndNotify path, the task the user came from is turned
                        // into its finished form and tagged FO019_SHOWPRINT before the commit
                        // updates it.
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                        task.SOURCE_FORMCODE = "FO019_SHOWPRINT";
                    }
                    
                }
                // 提交数据
                UnifiedCommit(() =>
                {
                    // All writes happen in this one UnifiedCommit call, so the form, signers,
                    // tasks, record and its child rows are saved together; each save runs only
                    // when its local holds something.
                    if (entity != null) UpdateEntityNoCommit(entity);

                    if (persons != null && persons.Any())
                        BantchSaveEntityNoCommit(persons);

                    if (notices != null && notices.Any()) BantchSaveEntityNoCommit(notices);
                    if (task != null) UpdateEntityNoCommit(task);
                    if (record != null) UpdateEntityNoCommit(record);
                    if (apersons != null && apersons.Any()) BantchSaveEntityNoCommit(apersons);
                    if (detailList != null && detailList.Any()) BantchSaveEntityNoCommit(detailList);
                    if (flowList != null && flowList.Any()) BantchSaveEntityNoCommit(flowList);
                    if (measureList != null && measureList.Any()) BantchSaveEntityNoCommit(measureList);

                    if (deleteIds != null && deleteIds.Any())
                    {
                        // Deletes only the signer IDs that were confirmed earlier to belong to
                        // this form.
                        BantchDeleteEntityNoCommit<T_FO_TECH_DISCLOSURE_PERSON>(deleteIds);
                    }
                });
                // Returns true whenever the commit block finishes without throwing.
                return true;
            });
        }

        /// <summary>
        /// 发布到用户身份确认  草稿保存
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("PublishToIdentify")]
        public JsonActionResult<bool> PublishToIdentify(Guid id)
        {
            // Moves a form to status 1 and sends a single sign task to its disclosured person, due
            // 24 hours from now.
            return SafeExecute(() =>
            {
                // Loaded without navigations, since only the form's own fields are read and
                // written here.
                var entity = GetEntity<T_FO_TECH_DISCLOSURE_FROM>(t => t.ID == id);
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                entity.FORM_STATUS = 1;
                //推送工作负责人
                if (entity != null && entity.DISCLOSURED_PERSON_ID != null)
                {
                    // A one-item ID list lets the same batch task helper used by FullUpdate serve
                    // a single user; the name comes from an enabled user, or stays null.
                    List<Guid> userIds = new List<Guid>();
                    userIds.Add((Guid)entity.DISCLOSURED_PERSON_ID);
                    var userNames = new List<string>();
                    var manageUser = GetEntity<T_FM_USER>(
                            t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID));
                    userNames.Add(manageUser?.NAME);
                    // A fixed deadline of 24 hours after now, so a call at 09:00 is due at 09:00
                    // the next day, instead of the FO019 service deadline used elsewhere.
                    var taskEndTime = DateTime.Now.AddHours(24);
                    // The task title carries the form's CODE, and the task points at the form with
                    // source app FO019_SHOWPRINT.
                    notices = NotificationTaskService.InsertUserNoticeTaskModels(
                        $"表单【{entity.CODE}】技术交底表待签字", entity.ID, entity.ORG_ID, userIds, userNames,
                        DateTime.Now,
                        taskEndTime,
                        sourceAppId: "FO019_SHOWPRINT");
                }


              

                // 提交数据
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    // New tasks are added with BantchAddEntityNoCommit while the form is updated,
                    // both in the same commit.
                    if (notices.Any()) BantchAddEntityNoCommit(notices);
                });
                return true;
            });
        }

        /// <summary>
        /// 个人签字同意(添加或修改)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
         [HttpPost, Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_FO_TECH_DISCLOSURE_FROM entity)
        {
            // Records the caller's signature. When the caller's row was pending and at most one
            // pending row with a user is stored, the form goes to status 2; if the form has no job
            // activity record yet, one is built from the in-house job when JOB_NAME_ID is set and
            // from the outsourced job otherwise. The caller's task is finished whether or not the
            // form completes.
            return SafeExecute(() =>
            {

                // loginUserId holds the session OrgId and serves as the organization for the
                // filters and the deadline below; loginUser holds the caller's user ID.
                var loginUserId = AppContext.CurrentSession.OrgId;
               var  loginUser = AppContext.CurrentSession.UserID;
                // The first load brings the in-house job with its license persons and their
                // training, used when JOB_NAME_ID is set.
                var tech = GetEntity<T_FO_TECH_DISCLOSURE_FROM>(entity.ID, new string[] { 
                    "Nav_JobName","Nav_JobName.Nav_CrucialLicensePerson.Nav_Train",
                    "Nav_Person",
                    "Nav_JobName.Nav_SafeConfirms",
                    "Nav_JobName.Nav_SafeMeasures", 
                    "Nav_JobName.Nav_DealMeasures"
                });

                // Finds the caller's own signer row on this form within the session organization.
                T_FO_TECH_DISCLOSURE_PERSON user = GetEntity<T_FO_TECH_DISCLOSURE_PERSON>(t => t.TECH_DISCLOSURE_FROM_ID == tech.ID
                && t.USER_ID==loginUser, new BaseFilter(loginUserId));
                // The status before this call is kept so that signing again after already being
                // done cannot start record creation a second time.
                var wasPending = user.DEAL_STATUS == FOUserShiftStatusEnum.未完成;
                user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;

                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                //创建作业活动记录
                T_FO_JOB_ACTIVITY_RECORD record = null;
                List<T_FO_JOB_ACTIVITY_PERSON> persons = new List<T_FO_JOB_ACTIVITY_PERSON>();
                List<T_FO_JOB_ACTIVITY_DETAIL> detailList = new List<T_FO_JOB_ACTIVITY_DETAIL>();//安全交底确认记录
                List<T_FO_JOB_ACTIVITY_FLOW> flowList = new List<T_FO_JOB_ACTIVITY_FLOW>();//风险防范措施
                List<T_FO_JOB_ACTIVITY_MEASURE> measureList = new List<T_FO_JOB_ACTIVITY_MEASURE>();

                // Counted from stored rows, before this call's change is saved, so the caller's
                // pending row is still included: 1 means the caller is the last signer, and 0 is
                // accepted too. Rows A done, B pending and caller C pending give 2, so nothing is
                // built; once B has signed, C's call sees 1 and builds the record. Rows without a
                // USER_ID are not counted.
                var unsignedCount = GetCount<T_FO_TECH_DISCLOSURE_PERSON>(t => t.TECH_DISCLOSURE_FROM_ID == tech.ID && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成 && t.USER_ID != null, new BaseFilter(loginUserId));
                // An existing record for this form stops a second one from being built; status 2
                // is still set.
                var records = GetEntity<T_FO_JOB_ACTIVITY_RECORD>(t => t.TECH_DISCLOSURE_ID == tech.ID);
                if (wasPending && (unsignedCount == 0 || unsignedCount == 1)) //最后一人点击自动生成标准作业活动记录单
                {
                    tech.FORM_STATUS = 2;
                    if (records==null)
                    {

                        // The new record gets a 603 serial, the step, the form link and the five
                        // flags set to 1 before the in-house or outsourced details are filled.
                        record = new T_FO_JOB_ACTIVITY_RECORD() { ID = Guid.NewGuid() };
                        var filter = new SystemCodeFilter();
                        filter.CodeType = 603;
                        filter.Count = 1;
                        filter.OrgId = tech.ORG_ID;
                        var serial = CodeRuleService.NewGenSerial(filter);
                        var serialList = serial.Split(',');
                        record.CODE = serialList[0];
                        record.OPERATION_STEP_ID = tech.OPERATION_STEP_ID;
                        record.TECH_DISCLOSURE_ID = tech.ID;
                        record.ORG_ID = tech.ORG_ID;
                        record.IS_EFFECTIVE = 1;
                        record.IS_EXIST = 1;
                        record.IS_NEED = 1;
                        record.IS_REQUIRES = 1;
                        record.IS_SUITABLE = 1;
                        // JOB_NAME_ID decides between the in-house copy here and the outsourced
                        // copy in the else branch.
                        if (tech.JOB_NAME_ID != null)
                        {
                            record.JOB_NAME_ID = tech.JOB_NAME_ID;
                            record.JOB_DATE = tech.Nav_JobName?.JOB_DATE == null ? DateTime.Now
                                : tech.Nav_JobName.JOB_DATE;
                            record.JOB_END_DATE = tech.Nav_JobName?.JOB_END_DATE == null ? DateTime.Now
                                : tech.Nav_JobName.JOB_END_DATE;
                            record.JOB_LOCATION = tech.Nav_JobName?.JOB_LOCATION;
                            record.IS_OUTSOURCE = false;
                            record.RELATED_ID = null;
                            if (tech.Nav_JobName != null && tech.Nav_JobName.Nav_CrucialLicensePerson != null
                                && tech.Nav_JobName.Nav_CrucialLicensePerson.Any())
                            {

                                tech.Nav_JobName.Nav_CrucialLicensePerson.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_PERSON prson = new T_FO_JOB_ACTIVITY_PERSON();
                                    prson.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    // Same job document rule as FullUpdate: JOB_DOCUMENT when it
                                    // has text, otherwise the training's certificate name.
                                    prson.JOB_DOCUMENT = string.IsNullOrEmpty(t.JOB_DOCUMENT) ? t.Nav_Train?.CERTIFICATE_NAME : t.JOB_DOCUMENT;
                                    prson.USER_ID = t.USER_ID;
                                    prson.ORG_ID = t.ORG_ID;
                                    persons.Add(prson);
                                });

                            }

                            if (tech.Nav_JobName != null && tech.Nav_JobName.Nav_SafeConfirms != null
                                && tech.Nav_JobName.Nav_SafeConfirms.Any())
                            {

                                tech.Nav_JobName.Nav_SafeConfirms.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_DETAIL detal = new T_FO_JOB_ACTIVITY_DETAIL();
                                    detal.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    detal.SafeConfirmsStr = t.NAME;
                                    detal.IS_CONFIRM = false;
                                    detal.ORG_ID = t.ORG_ID;
                                    detailList.Add(detal);
                                });

                            }
                            if (tech.Nav_JobName != null && tech.Nav_JobName.Nav_SafeMeasures != null
                                && tech.Nav_JobName.Nav_SafeMeasures.Any())
                            {

                                tech.Nav_JobName.Nav_SafeMeasures.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_FLOW flow = new T_FO_JOB_ACTIVITY_FLOW();
                                    flow.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    flow.SafeMeasuresStr = t.NAME;
                                    flow.IS_CONFIRM = false;
                                    flow.ORG_ID = t.ORG_ID;
                                    flowList.Add(flow);
                                });

                            }
                            if (tech.Nav_JobName != null && tech.Nav_JobName.Nav_DealMeasures != null
                                && tech.Nav_JobName.Nav_DealMeasures.Any())
                            {
                                tech.Nav_JobName.Nav_DealMeasures.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_MEASURE measure = new T_FO_JOB_ACTIVITY_MEASURE();
                                    measure.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    measure.DealMeasuresStr = t.NAME;
                                    measure.IS_CONFIRM = false;
                                    measure.ORG_ID = t.ORG_ID;
                                    measureList.Add(measure);
                                });
                            }
                            if (tech.Nav_JobName != null && tech.Nav_JobName.MONITOR_USER_ID != null)
                            {

                                record.CREATER_ID = tech.Nav_JobName.MONITOR_USER_ID;
                                var monitor = GetEntity<T_FM_USER>(
                                t => t.ENABLE_STATUS == 0 && t.ID == tech.Nav_JobName.MONITOR_USER_ID);
                                var taskEndTimeMonitor = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.FO019,
                                    loginUserId.Value, DateTime.Now);
                                // The monitor task is due one hour after the job end date, or one
                                // hour from now when none is set; an end at 17:00 gives 18:00.
                                notices.Add(NotificationTaskService.InsertUserNoticeTaskModel($"作业活动记录表单(关键/许可作业)",
                                    record.ID, record.ORG_ID, monitor.ID, monitor.NAME, DateTime.Now,
                                    (tech.Nav_JobName.JOB_END_DATE ?? DateTime.Now).AddHours(1), 0, "FO021"));
                            }
                        }
                        else {
                            // The form is reloaded with the outsourced job's navigations, and this
                            // reloaded instance is the one the commit block updates.
                            tech = GetEntity<T_FO_TECH_DISCLOSURE_FROM>(entity.ID, new string[] { 
                                        "Nav_JobNameOut",
                                        "Nav_JobNameOut.Nav_CrucialLicensePerson",
                                        "Nav_Person",
                                        "Nav_JobNameOut.Nav_SafeConfirms",
                                        "Nav_JobNameOut.Nav_SafeMeasures", 
                                        "Nav_JobNameOut.Nav_DealMeasures"
                                    });
                            //外包信息
                           
                            record.JOB_NAME_OUTSOURCE_ID = tech.JOB_NAME_OUTSOURCE_ID;
                            // Outsourced job dates fall back to now when missing, as on the
                            // in-house side.
                            record.JOB_DATE = tech.Nav_JobNameOut?.JOB_DATE == null ? DateTime.Now
                                : tech.Nav_JobNameOut.JOB_DATE;
                            record.JOB_END_DATE = tech.Nav_JobNameOut?.JOB_END_DATE == null ? DateTime.Now
                                : tech.Nav_JobNameOut.JOB_END_DATE;
                            record.JOB_LOCATION = tech.Nav_JobNameOut?.JOB_LOCATION;
                            record.IS_OUTSOURCE = true;
                            record.RELATED_ID = tech.RELATED_ID;

                            //由JobName 改为 JobNameOutSource
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.Nav_CrucialLicensePerson != null
                                && tech.Nav_JobNameOut.Nav_CrucialLicensePerson.Any())
                            {

                                // Outsourced license persons fill RELATED_USER_ID and take
                                // CERTIFICATE_NAME as the job document, as in FullUpdate.
                                tech.Nav_JobNameOut.Nav_CrucialLicensePerson.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_PERSON prson = new T_FO_JOB_ACTIVITY_PERSON();
                                    prson.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    prson.JOB_DOCUMENT = t.CERTIFICATE_NAME;
                                    prson.RELATED_USER_ID = t.USER_ID;
                                    prson.ORG_ID = t.ORG_ID;
                                    persons.Add(prson);
                                });

                            }

                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.Nav_SafeConfirms != null
                                && tech.Nav_JobNameOut.Nav_SafeConfirms.Any())
                            {

                                tech.Nav_JobNameOut.Nav_SafeConfirms.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_DETAIL detal = new T_FO_JOB_ACTIVITY_DETAIL();
                                    detal.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    detal.SafeConfirmsStr = t.NAME;
                                    detal.IS_CONFIRM = false;
                                    detal.ORG_ID = t.ORG_ID;
                                    detailList.Add(detal);
                                });

                            }
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.Nav_SafeMeasures != null 
                                && tech.Nav_JobNameOut.Nav_SafeMeasures.Any())
                            {

                                tech.Nav_JobNameOut.Nav_SafeMeasures.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_FLOW flow = new T_FO_JOB_ACTIVITY_FLOW();
                                    flow.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    flow.SafeMeasuresStr = t.NAME;
                                    flow.IS_CONFIRM = false;
                                    flow.ORG_ID = t.ORG_ID;
                                    flowList.Add(flow);
                                });

                            }
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.Nav_DealMeasures != null
                                && tech.Nav_JobNameOut.Nav_DealMeasures.Any())
                            {
                                tech.Nav_JobNameOut.Nav_DealMeasures.ForEach(t =>
                                {

                                    T_FO_JOB_ACTIVITY_MEASURE measure = new T_FO_JOB_ACTIVITY_MEASURE();
                                    measure.JOB_ACTIVITY_RECORD_ID = record.ID;
                                    measure.DealMeasuresStr = t.NAME;
                                    measure.IS_CONFIRM = false;
                                    measure.ORG_ID = t.ORG_ID;
                                    measureList.Add(measure);
                                });
                            }
                            if (tech.Nav_JobNameOut != null && tech.Nav_JobNameOut.MONITOR_USER_ID != null)
                            {

                                record.CREATER_ID = tech.Nav_JobNameOut.MONITOR_USER_ID;
                                var monitor = GetEntity<T_FM_USER>(
                                t => t.ENABLE_STATUS == 0 && t.ID == tech.Nav_JobNameOut.MONITOR_USER_ID);
                                var taskEndTimeMonitor = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.FO019,
                                    loginUserId.Value, DateTime.Now);
                                // Outsourced monitor task, pointing at the record with code FO021
                                // and due one hour after the outsourced job end date or now.
                                notices.Add(NotificationTaskService.InsertUserNoticeTaskModel($"作业活动记录表单外包(关键/许可作业)",
                                    record.ID, record.ORG_ID, monitor.ID, monitor.NAME, DateTime.Now,
                                    (tech.Nav_JobNameOut.JOB_END_DATE ?? DateTime.Now).AddHours(1), 0, "FO021"));
                            }
                        }
                    }
                }
                T_FM_NOTIFICATION_TASK task = null;
                // Runs outside the completion check, so the caller's task is finished even when
                // other signers are still pending.
                if (entity.TaskID != Guid.Empty)
                {
                    task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                    task.SOURCE_FORMCODE = "FO019_SHOWPRINT";
                }
                // 提交数据
                UnifiedCommit(() =>
                {
                    // The form, the caller's row, the finished task, new notices and, when built,
                    // the record and its child rows are saved in one commit.
                    if (tech != null) UpdateEntityNoCommit(tech);
                    if (user != null) UpdateEntityNoCommit(user);
                    if (task != null) UpdateEntityNoCommit(task);
                    if (notices != null && notices.Any()) BantchSaveEntityNoCommit(notices);
                    if (record != null) UpdateEntityNoCommit(record);
                    if (persons != null && persons.Any()) BantchSaveEntityNoCommit(persons);
                    if (detailList != null && detailList.Any()) BantchSaveEntityNoCommit(detailList);
                    if (flowList != null && flowList.Any()) BantchSaveEntityNoCommit(flowList);
                    if (measureList != null && measureList.Any()) BantchSaveEntityNoCommit(measureList);
                });
                // Returns true whenever the commit block finishes without throwing.
                return true;
            });
        }
        /// <summary>
        /// 完整的安全技术交底(过程)分页查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("FullOrderPaged")]
        public PagedActionResult<T_FO_TECH_DISCLOSURE_FROM> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This method does not use SafeExecute; it starts from an empty paged result that one
            // of the branches below replaces.
            PagedActionResult<T_FO_TECH_DISCLOSURE_FROM> data = new PagedActionResult<T_FO_TECH_DISCLOSURE_FROM>();

            var departmentId = AppContext.CurrentSession.DepartmentID;
            var userId = AppContext.CurrentSession.UserID;

            var userCode = AppContext.CurrentSession.UserCode;
            // Looks up one enabled user whose approve role carries the given name; that user's
            // department marks the staff who see every form.
            var safaUser = GetEntity<T_FM_USER>(t=>t.Nav_ApproveRole!=null && t.Nav_ApproveRole.NAME== "安环部负责人" && t.ENABLE_STATUS==0);
            var safaDepId = safaUser?.DEPARTMENT_ID;
            // User code admin, or the same department as that user, returns all forms paged by the
            // filter alone; if no such user exists safaDepId is null and matches only a session
            // whose department is also null.
            if ((userCode== "admin" || departmentId == safaDepId)) 
            {
                data = GetOrderPageEntities<T_FO_TECH_DISCLOSURE_FROM>(null, pageFilter);
            }
            else 
            //用单位id
            {
                // The caller's department seeds both lists; departmentIds is passed by ref, and
                // the list it holds after the call is the set of departments whose forms are
                // shown.
                List<Guid> id = new List<Guid>() { (Guid)departmentId};
                List<Guid> departmentIds = new List<Guid>() { (Guid)departmentId };
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, id, ref departmentIds);
                //同部室的人
                if (departmentIds != null && departmentIds.Any())
                {
                    // A form is shown only when its disclosure person is set and that person's
                    // department is in the list.
                    data = GetOrderPageEntities<T_FO_TECH_DISCLOSURE_FROM>(t => t.Nav_DisclosurePerson!=null&&departmentIds.Contains((Guid)t.Nav_DisclosurePerson.DEPARTMENT_ID), pageFilter);
                }
                else data.Data = null;
            }
            // Other users receive only the forms whose disclosure person belongs to a listed
            // department.
            return data;
        }
    }
}
