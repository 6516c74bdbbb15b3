/*
 * Serves HTTP endpoints for team safety activity records: saving a record with its participants
 * and attachments, participant sign-in or read confirmation, and a paged list limited by
 * department. FullUpdate checks the submitted record and writes it, its users, its files and any
 * finishing task in one unified commit. When OpType is 0 it also marks the record complete and
 * sends every other non-deleted participant a 24-hour notification task. TeamActivityUserUpdate
 * signs in the logged-in user, and once no required participant remains unsigned it sets the
 * activity to END. The injected services are kept in private properties shared by the actions.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.FO.WebApi.Controllers.Api.FO
{
    /// <summary>
    /// 班组活动控制类
    /// </summary>
    [Route("api/FO/FOTeamActivity")]
    public class TeamActivityController : AuthorizeApiController<T_FO_TEAM_ACTIVITY>
    {

        /// <summary>
        /// Supplies task finish models and sends or finishes notification tasks for FullUpdate,
        /// TeamActivityUserRead and TeamActivityUserUpdate.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        private IPFCodeRuleService CodeRuleService { get; set; }

        /// <summary>
        /// Used only by OrderPaged to collect the department ids a non-privileged user may see.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }



        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="codeRuleService"></param>
        /// <param name="notificationTaskService"></param>
        /// <param name="departmentService"></param>
        public TeamActivityController(IPFCodeRuleService codeRuleService
            , IFMNotificationTaskService notificationTaskService
            , IFMDepartmentService departmentService
         )
        {
            this.NotificationTaskService = notificationTaskService;
            this.CodeRuleService = codeRuleService;
            this.DepartmentService = departmentService;
        }

        /// <summary>
        /// 完整更新
        /// </summary>
        /// <param name="entity">实体</param>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FO_TEAM_ACTIVITY entity)
        {
            // Every check before UnifiedCommit throws, so a failed check leaves nothing written.
            return SafeExecute((() =>
            {

                // At least one participant row is required, even if every row has an empty
                // USER_ID; the error key is "040002".
                if (entity.Nav_TeamActivityUser == null || entity.Nav_TeamActivityUser.Count()== 0) ThrowError("040002");

                // Rows with an empty USER_ID are dropped. The query captures the collection now,
                // so clearing the navigation property below does not empty it.
                IEnumerable<T_FO_TEAM_ACTIVITY_USER> users = entity.Nav_TeamActivityUser.Where(t => t.USER_ID != Guid.Empty);

                IEnumerable<T_FO_TEAM_ACTIVITY_FILE> files = entity.Nav_TeamActivityFile;

                // The header is written without its child collections; users and files are
                // batch-saved separately inside the same commit.
                entity.Nav_TeamActivityUser = null;
                entity.Nav_TeamActivityFile = null;

                // An unset date arrives as DateTime.MinValue, so the record is rejected.
                if (entity.ACTIVITY_TIME == DateTime.MinValue)
                {
                    throw (new Exception("请修改活动日期!"));
                }

                // Duplicates are checked only among non-deleted rows; one deleted and one active
                // row for the same USER_ID pass.
                HashSet<Guid> hashSet = new HashSet<Guid>();
                foreach (T_FO_TEAM_ACTIVITY_USER teamActivityUser in users.Where(t => t.IS_DELETED == false))
                {
                    if (hashSet.Add(teamActivityUser.USER_ID) == false)
                    {
                        throw (new Exception("人员存在重复!"));

                    }

                }
                // One record per team and exact ACTIVITY_TIME is allowed; records with
                // NOT_APPROVED status do not count.
                T_FO_TEAM_ACTIVITY teamActivity = GetEntity<T_FO_TEAM_ACTIVITY>(t => t.TEAM_ID == entity.TEAM_ID && t.ACTIVITY_TIME == entity.ACTIVITY_TIME && t.TA_STATUS != (int)UsingStatus.NOT_APPROVED);
                if (teamActivity != null)
                {
                    throw (new Exception($"{entity.ACTIVITY_TIME.ToDateString()}已存在班组安全活动记录!"));

                }


                T_FM_NOTIFICATION_TASK finishTask = null;
                // A finishing model is fetched only when submitting (OpType 0) from an existing
                // to-do task.
                if (entity.TaskID != Guid.Empty && entity.OpType == 0)
                {
                    finishTask = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "FO010_SHOWPRINT");

                }

                // Submission requires at least one attachment; any other OpType may be saved
                // without files.
                if (entity.OpType == 0 && (files == null || files.Count() == 0))
                {
                    throw (new Exception("请上传附件!"));
                }
                // Header, users, files and the finishing task are committed together.
                UnifiedCommit(() => {
                    if (entity != null)
                        if (entity != null && entity.OpType == 0) entity.TA_STATUS = (int)TeamActivityStatus.COMPLETE;
                    // An empty ID means a new record, so it is inserted; otherwise the existing
                    // row is updated.
                    if (entity.ID == Guid.Empty)
                    {
                        AddEntityNoCommit(entity);
                    }
                    else
                    {
                        UpdateEntityNoCommit(entity);
                    }


                    if (users.Any()) BantchSaveEntityNoCommit(users);
                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);

                    UpdateEntityNoCommit(finishTask);


                });
                ///<summary>发送消息</summary>
                if (entity != null && entity.OpType == 0)
                {
                   
                    if (files == null || files.Count() == 0)
                    {
                     
                            throw (new Exception("请上传附件!"));
                    }

                            // The submitting user is signed in directly in the loop below and gets
                            // no message.
                            var userID = AppContext.CurrentSession.UserID;
                                BaseFilter filter1 = new BaseFilter(entity.ORG_ID);
                          

                            // Only ID and NAME are loaded, which is all the name lookup needs.
                            filter1.SelectField = new string[] { "ID", "NAME" };
                    // From here on, only non-deleted participants are notified and saved again.
                    users = users.Where(t => t.IS_DELETED == false).ToList();

                    var User_ids = users.Select(t => t.USER_ID);

                    // Loads the participants' user rows so each message can carry the recipient
                    // name.
                    var User = GetEntities<T_FM_USER>(t => User_ids.Contains(t.ID), filter1).ToList();
                    

                    if (users.Count() > 0)
                    {


                            // The four lists are parallel: entry i of each describes the same
                            // message (title, recipient id, recipient name, business id).
                            var msgs = new List<string>();
                            var msguserids = new List<Guid>();
                            var msguserNames = new List<string>();
                            var msgbusinesssids = new List<Guid>();
                            foreach (var rs in users)
                            {
                                if (rs.USER_ID == userID)
                                {
                                    rs.SIGN_IN_STATUS = (int)Signins.sign_In;
                                }
                                else
                                {
                                // Participants with attendance status Read get a read-confirmation
                                // title; all others get a sign-in confirmation title.
                                if (rs.ATTEND_STATUS == (int)Attends.Read)
                                {
                                    msgs.Add("班组安全活动记录表-查阅确认");

                                }
                                else
                                {
                                    msgs.Add("班组安全活动记录表-签到确认");

                                }
                                msguserids.Add(rs.USER_ID);
                                // Looks up the recipient's name among the user rows loaded above.
                                var userName = User.Where(t => t.ID == rs.USER_ID).FirstOrDefault().NAME;
                                msguserNames.Add(userName);
                                msgbusinesssids.Add(entity.ID);
                            }
                            }
                            // With a TaskID, the new tasks are sent and the originating task is
                            // finished together. Without one, they are only sent. Either way the
                            // window is now to now plus 24 hours, and the callback saves the users
                            // again so the submitter's SIGN_IN_STATUS is stored.
                            if (entity.TaskID != Guid.Empty)
                            {
                               
                            NotificationTaskService.SendAndFinishNotificationTask(msgs, msgbusinesssids, entity.ORG_ID, msguserids, msguserNames, DateTime.Now, DateTime.Now.AddHours(24), 0, "FO010_SHOWPRINT", entity.TaskID, () =>

                            {
                            if (users.Any()) BantchSaveEntityNoCommit(users);

                        });

                            }
                            else
                            {
                                NotificationTaskService.SendNotificationTask(msgs, msgbusinesssids, entity.ORG_ID, msguserids, msguserNames, DateTime.Now, DateTime.Now.AddHours(24), 0, "FO010_SHOWPRINT", () =>
                                {
                                    if (users.Any()) BantchSaveEntityNoCommit(users);

                                });

                            }
                    }
                   
                    }
                    return true;
            }));
        }

        /// <summary>
        /// 人员代办签到
        /// </summary>
        /// <param name="entity">实体</param>
        [HttpPost, Route("TeamActivityUserRead")]
        public JsonActionResult<bool> TeamActivityUserRead([FromBody] T_FO_TEAM_ACTIVITY entity)
        {
            // Only finishes the given to-do task; the empty callback saves nothing else, and no
            // participant row changes.
            return SafeExecute((() => { 


            if (entity.TaskID == Guid.Empty)
            {
                throw (new Exception("没有待办任务ID,请刷新重试!"));
            }
                
                NotificationTaskService.NotificationTaskFinish(entity.TaskID,(() => {
            
                }));

            return true;
            }));
        }

        /// <summary>
        /// 人员签到
        /// </summary>
        /// <param name="entity">实体</param>
        [HttpPost, Route("TeamActivityUserUpdate")]
        public JsonActionResult<bool> TeamActivityUserUpdate([FromBody] T_FO_TEAM_ACTIVITY entity)
        {
            return SafeExecute((() =>
            { 
                // A to-do task id is required, because the task is either finished or deleted
                // below.
                if (entity.TaskID == Guid.Empty)
            {
                    throw (new Exception("没有待办任务ID,请刷新重试!"));
                }
                T_FM_NOTIFICATION_TASK task = null;
                Guid? o = entity.ORG_ID;
                Guid? loginUserId = AppContext.CurrentSession.UserID;
                
                var user = new T_FO_TEAM_ACTIVITY_USER();
                T_FO_TEAM_ACTIVITY Teams = null;


                     // Finds the logged-in user's participant row for this activity.
                     user = GetEntity<T_FO_TEAM_ACTIVITY_USER>(t => t.TEAM_ACTIVITY_ID == entity.ID && t.USER_ID == loginUserId!.Value);
                if (user != null)
                {
                    user.SIGN_IN_STATUS = (int)Signins.sign_In;
                    // The finishing model is requested with an empty code, unlike FullUpdate.
                    task = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "");

                    // Counts required participants other than the current user who are still
                    // unsigned. Example: with three required participants, two already signed and
                    // the third signing now, the count is 0 and the activity is set to END.
                    var teamActivityUsers = GetEntities<T_FO_TEAM_ACTIVITY_USER>(t => t.TEAM_ACTIVITY_ID == entity.ID && t.SIGN_IN_STATUS == (int)Signins.UN_SignIn && t.ATTEND_STATUS == (int)Attends.Required && t.USER_ID!=loginUserId!.Value, new BaseFilter(o)).ToList();
                    if (teamActivityUsers.Count == 0) {
                        Teams = GetEntity<T_FO_TEAM_ACTIVITY>(b => b.ID == entity.ID);

                        Teams.TA_STATUS = (int)TeamActivityStatus.END;

                    }

                    // The sign-in field, the finished task and any status change are written in
                    // one commit; only SIGN_IN_STATUS is updated on the user row.
                    UnifiedCommit(() => {
                        UpdateEntityNoCommit(user, "SIGN_IN_STATUS");
                        if (task != null)  UpdateEntity(task);
                        if (Teams != null)  UpdateEntity(Teams);



                    });
                }
                else {

                    // A user with no participant row on this activity has the task deleted instead
                    // of finished.
                    var _task = this.GetEntity<T_FM_NOTIFICATION_TASK >(t => t.ID == entity.TaskID && t.USER_ID == loginUserId);
                    if (_task != null) this.DeleteEntity(_task);
                }

                

                return true;
            }));
        }






        /// <summary>
        /// 结果数据
        /// </summary>
        /// <param name="pageFilter">搜索条件</param>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FO_TEAM_ACTIVITY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            var result = new PagedActionResult<T_FO_TEAM_ACTIVITY>();

            var loginUserId = AppContext.CurrentSession.UserID;

            // The first enabled user whose CODE contains "admin" is treated as the privileged
            // login.
            var Loginname = GetEntity<T_FM_USER>(t => t.CODE.Contains("admin") && t.ENABLE_STATUS == (int)EnableStatus.Enable);
            var   Gloginuser = Loginname?.ID;
            var loguser = AppContext.CurrentSession.DepartmentID!.Value;
           // Takes the department of a user holding either of the two named approval roles; users
           // in that department see every record.
           Guid?  _emerge = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "安环部负责人" || t.Nav_ApproveRole.NAME == "安环部安全员")?.DEPARTMENT_ID;

            // The admin user, or anyone whose session department matches that department, gets the
            // unfiltered page.
            if (loginUserId == Gloginuser || loguser == _emerge)
            {
                result = GetOrderPageEntities<T_FO_TEAM_ACTIVITY>(null, pageFilter);
            }
            else
            {
              
                // Reads the login user's department from the user table; the session department is
                // used separately below.
                var loginDepartmentId = GetEntity<T_FM_USER>(t => t.ID == loginUserId && t.ENABLE_STATUS == (int)EnableStatus.Enable)?.DEPARTMENT_ID;
                

                List<Guid> parentDepartments = new List<Guid>();

                parentDepartments.Add(loginDepartmentId.Value);
                // The list starts with the session department; the service then receives the login
                // department as a parent and the list by reference.
                List<Guid> departmentIds = new List<Guid>() { loguser };

                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value,parentDepartments, ref departmentIds);

                if (departmentIds != null && departmentIds.Any())
                {
                    // Keeps records whose team belongs to one of the collected departments.
                    result = GetOrderPageEntities<T_FO_TEAM_ACTIVITY>(t => departmentIds.Contains(t.Nav_Taem.DEPARTMENT_ID.Value), pageFilter);
                }
                else
                    result.Data = null;
            }


            // When no department ids were collected, Data is null instead of an empty page.
            return result;
        }


    }
}
