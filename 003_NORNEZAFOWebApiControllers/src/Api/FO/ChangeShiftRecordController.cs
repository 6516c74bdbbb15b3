/*
 * Handles shift-handover records. A submitter posts a record with its chosen takeover staff, each
 * of them confirms it, and a paged list is limited by the caller's department. SaveAndNotice
 * either moves a record from status 0 to 2 and sends each takeover user a notice, or, when the
 * caller is still a pending takeover user, records that caller's confirmation. PersonalAgree and
 * GetPreShiftMeetingRecord read and change the same per-user USER_SHIFT_STATUS flag. A record
 * reaches status 3 once no takeover row is left at 0. Writes are queued inside one UnifiedCommit
 * or NotificationTaskFinish call, so the record, takeover rows and notification tasks go out
 * together.
 */
using NORNEZA.Infrastructure.Core;

using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.Infrastructure.Api;

using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.FM;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enum.FM;

namespace NORNEZA.FO.WebApi.Controllers.Api.FO
{
    [Route("api/FO/FOChangeShiftRecord")]
    public class ChangeShiftRecordController : NORNEZA.Utility.AuthorizeApiController<T_FO_CHANGE_SHIFT_RECORD>
    {

        /// <summary>
        /// Injected services: NotificationTaskService builds, sends and finishes notification
        /// tasks, and DepartmentService expands department lists for OrderPaged.
        /// </summary>
        IFMNotificationTaskService NotificationTaskService { get; set; }

        NORNEZA.BaseData.Domain.IServices.IPFCodeRuleService CodeRuleService { get; set; }
        IFMDepartmentService DepartmentService { get; set; }

        public ChangeShiftRecordController(NORNEZA.BaseData.Domain.IServices.IPFCodeRuleService codeRuleService, NORNEZA.BaseData.Domain.IServices.FM.IFMNotificationTaskService notificationTaskService, NORNEZA.BaseData.Domain.IServices.FM.IFMDepartmentService departmentService)
        {




            NotificationTaskService = notificationTaskService;
            CodeRuleService = codeRuleService;
            DepartmentService = departmentService;

        }

        /// <summary>
        ///确认消息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("SaveAndNotice")]
        public JsonActionResult<bool> SaveAndNotice([FromBody] T_FO_CHANGE_SHIFT_RECORD entity)
        {
            return this.SafeExecute<bool>(() =>
            {
                // The stored record decides whether submission is still allowed, not the posted
                // body; only status 0 passes.
                var m = GetEntity<T_FO_CHANGE_SHIFT_RECORD>(entity.ID);
                if (m.SHIFT_STATUS != 0)
                {
                    throw new Exception("对应岗位人员已填写，请刷新确认!");
                }

                var userID = AppContext.CurrentSession.UserID;


                // Deferred query over the posted takeover list. It keeps that list even after
                // Nav_AfterUsers is nulled below, and each later Count or Any re-runs it, so it
                // sees status changes made to its items.
                var afterUsers = entity.Nav_AfterUsers.Where(t => t.IS_DELETED == false);
                if (afterUsers.Count() == 0)
                {
                    throw new Exception("请选择接班人员!");
                }

                // Navigation collections are cleared from the posted record before it is queued
                // for update; the takeover rows are handled separately through afterUsers.
                entity.Nav_PreUsers = null;
                entity.Nav_AfterUsers = null;
                entity.Nav_Files = null;
                entity.EDITOR_ID = userID;



                // If the caller is one of the takeover users still at 0, this call counts as that
                // user's confirmation rather than a new submission.
                var currpreUsers = afterUsers.FirstOrDefault(t => t.USER_ID == userID && t.USER_SHIFT_STATUS == 0);
                if (currpreUsers != null)
                {
                    currpreUsers.USER_SHIFT_STATUS = 1;
                    // Model that closes the caller's own task named by TaskID; it may be null,
                    // which is checked before it is saved.
                    var finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "FO013_SHOWPRINT");





                    // Counted after the caller's flag is set. With three takeover users all at 0,
                    // the caller's flip leaves 2 pending, so the record goes to 2. A sole takeover
                    // user leaves 0 pending, so the record goes to 3.
                    var x = afterUsers.Count(t => t.USER_SHIFT_STATUS == 0);
                    List<T_FM_NOTIFICATION_TASK> updateTasks = null;
                    if (x == 0)
                    {
                        entity.SHIFT_STATUS = 3;
                    }
                    else
                    {
                        entity.SHIFT_STATUS = 2;

                        // Other users' open notices on this record are retitled with the 确认 suffix
                        // and pointed at form FO013_SHOWPRINT.
                        updateTasks = GetEntities<T_FM_NOTIFICATION_TASK>(t => t.SOURCE_DATA_ID == entity.ID && t.USER_ID != userID&&t.NOTICE_STATUS==0, new BaseFilter(entity.ORG_ID)).ToList();

                        foreach(var u in updateTasks)
                        {
                            u.NOTICE_TITLE = u.NOTICE_TITLE + "确认";
                            u.SOURCE_FORMCODE = "FO013_SHOWPRINT";
                        }

                    }

                    // Queues the caller's row, the record, the finish notice and any retitled
                    // tasks within a single UnifiedCommit call.
                    this.UnifiedCommit(() =>
                    {
                        this.UpdateEntityNoCommit(currpreUsers);
                        this.UpdateEntityNoCommit(entity);

                        if (finishNotice != null) this.UpdateEntityNoCommit(finishNotice);

                        if (updateTasks != null && updateTasks.Any()) this.BantchUpdateEntityNoCommit(updateTasks);
                    });



                }
                else
                {
                    var titles = new List<string>();
                    var toUsers = new List<Guid>();
                    var userNames = new List<string>();
                    var taskIds = new List<Guid>();
                    // First submission: the record moves to 2 and every non-deleted takeover user
                    // gets one notice.
                    entity.SHIFT_STATUS = 2;
                    foreach (var add in afterUsers)
                    {
                        titles.Add(m.NAME + "确认");
                        taskIds.Add(m.ID);
                        toUsers.Add(add.USER_ID);
                        // Each posted takeover user must carry Nav_User, because its NAME becomes
                        // the notice's user name; Nav_User is then cleared before the row is
                        // saved.
                        userNames.Add(add.Nav_User.NAME);
                        add.Nav_User = null;
                    }

                    // One entry per takeover user across the four parallel lists, all titled from
                    // the stored record's name and tied to its ID, open from now and due two hours
                    // later.
                    var sendChangeNotices = NotificationTaskService.InsertUserNoticeTaskModels(titles, taskIds, m.ORG_ID, toUsers, userNames, DateTime.Now, DateTime.Now.AddHours(2), 1, "FO013_SHOWPRINT");

                    var finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "FO013_SHOWPRINT");

                    this.UnifiedCommit(() =>
                    {
                        if (sendChangeNotices != null && sendChangeNotices.Any())
                        {
                            this.BantchAddEntityNoCommit(sendChangeNotices);

                        }

                        this.UpdateEntityNoCommit(entity);

                        if (finishNotice != null) this.UpdateEntityNoCommit(finishNotice);

                        if (afterUsers != null && afterUsers.Any())
                        {
                            // Takeover rows go through a save rather than an update, keeping the
                            // status values they were posted with.
                            this.BantchSaveEntityNoCommit(afterUsers);

                        }

                    });
                }

                return true;

            });

        }






        /// <summary>
        ///获取上班记录实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("GetChangeShiftRecord")]
        public JsonActionResult<bool> GetPreShiftMeetingRecord([FromBody] T_FO_CHANGE_SHIFT_RECORD entity)
        {
            return this.SafeExecute<bool>(() =>
            {
                if (entity == null)
                {
                    return false;
                }
                var m = GetEntity<T_FO_CHANGE_SHIFT_RECORD>(entity.ID.ToString());

                var userID = AppContext.CurrentSession.UserID;

                var orgID = AppContext.CurrentSession.OrgId;

                // True only when the caller's takeover row for this record is still at 0, which
                // tells the client the caller has yet to confirm; a null body gives false.
                int  count =  GetCount<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER>(t => t.CHANGE_SHIFT_RECORD_ID == entity.ID && t.USER_ID == userID && t.USER_SHIFT_STATUS == 0, new BaseFilter(orgID));
                if (count>0)
                {
                    return true;
                }
                return false;


            });
        }




        /// <summary>
        ///个人确认
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [HttpPost, Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_FO_CHANGE_SHIFT_RECORD param)
        {
            return this.SafeExecute<bool>(() =>
            {
                var userID = AppContext.CurrentSession.UserID;
                var orgID = AppContext.CurrentSession.OrgId;
                T_FO_CHANGE_SHIFT_RECORD entity = null;

                // Confirms for the caller alone. If the caller has no takeover row at 0, nothing
                // is written and true is still returned.
                var afterUsers = GetEntities<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER>(t => t.CHANGE_SHIFT_RECORD_ID == param.ID, new BaseFilter(orgID));
                var currpreUser = afterUsers.FirstOrDefault(t => t.USER_ID == userID && t.USER_SHIFT_STATUS == 0);
                if (currpreUser != null)
                {
                    currpreUser.USER_SHIFT_STATUS = 1;

                    // When no takeover user is left at 0, the record itself is loaded and set to
                    // 3; otherwise only the caller's row changes.
                    var x = afterUsers.Count(t => t.USER_SHIFT_STATUS == 0);
                    if (x == 0)
                    {
                        entity = GetEntity<T_FO_CHANGE_SHIFT_RECORD>(param.ID);
                        if (entity != null)
                        {
                            entity.SHIFT_STATUS = 3;
                        }
                    }

                    // Closes the caller's task named by TaskID and runs the callback to queue
                    // column-limited updates: SHIFT_STATUS on the record and USER_SHIFT_STATUS on
                    // the row.
                    NotificationTaskService.NotificationTaskFinish(param.TaskID, () =>
                    {
                        if (entity != null) this.UpdateEntityNoCommit(entity, "SHIFT_STATUS");
                        this.UpdateEntityNoCommit(currpreUser, "USER_SHIFT_STATUS");
                    });
                }






                return true;



            });

        }





        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            var s = new PagedActionResult<T_FO_CHANGE_SHIFT_RECORD>();
          var loginUserId  = AppContext.CurrentSession.UserID;
           // Enabled user whose CODE contains admin; null if none is found, in which case no
           // caller matches it.
           var gly = GetEntity<BaseData.Domain.Entities.FM.T_FM_USER>(t=>t.CODE.Contains("admin")&&t.ENABLE_STATUS==0)?.ID;
           // Department of the first user holding either of the two named approval roles; callers
           // in that department see every record.
           var gdbfzr = GetEntity<BaseData.Domain.Entities.FM.T_FM_USER>(t => t.Nav_ApproveRole.NAME=="安环部负责人" || t.Nav_ApproveRole.NAME == "安环部安全员")?.DEPARTMENT_ID;
            var currdep= AppContext.CurrentSession.DepartmentID;

            var dep= currdep.HasValue ? GetEntity<BaseData.Domain.Entities.FM.T_FM_DEPARTMENT>(currdep.Value) : null;
            // A caller in a 工段 department is treated as belonging to its parent, so a section
            // under department D compares as D.
            if(dep!=null&&dep.DEPARTMENT_TYPE== (int)BaseData.Domain.Enum.FM.T_FM_DEPARTMENT_DEPARTMENT_TYPE.工段)
            {
                currdep = dep.PARENT_ID;
            }

            // Both sides are nullable Guids, so a caller with no resolved department also matches
            // when no role user's department is found.
            if (loginUserId == gly || currdep== gdbfzr)
            {
                s = this.GetOrderPageEntities(null, pageFilter);
            }
            else
            { 
                // Needs the caller to be an enabled user with a department, since .Value is read
                // on the next lines.
                var currusers =  GetEntity<BaseData.Domain.Entities.FM.T_FM_USER>(t=>t.ID==loginUserId&&t.ENABLE_STATUS==0)?.DEPARTMENT_ID ;
                List<Guid> tempIds = new List<Guid>();
                tempIds.Add(currusers.Value);
                List<Guid> departmentIds = currdep.HasValue ? new List<Guid>() { currdep.Value } : new List<Guid>();

                // Receives the caller's department and may add to departmentIds by ref;
                // pageFilter.OrgId must be set.
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, tempIds, ref departmentIds);
              
                if (departmentIds != null && departmentIds.Any())
                {
                    // Lists only records whose DEPARTMENT_ID is in the collected list; an empty
                    // list gives a result with null Data.
                    s = this.GetOrderPageEntities(t => departmentIds.Contains(t.DEPARTMENT_ID.Value), pageFilter);
                }
                else s.Data = null;

            }

            return s;

        }
       
    }
}
