/*
 * Validates and saves a critical/permit work ticket posted by the client, together with its
 * personnel, pre-job safety confirmations, process safety measures and post-job handling measures.
 * The four child collections are detached from the ticket, checked, stamped with the ticket's
 * ORG_ID and ID, and then saved beside it. A plain save commits everything with IS_PUBLISH 0. With
 * PUBLISH "SaveAndNotify", the ticket either gets confirmation notification tasks for every other
 * listed worker (IS_PUBLISH 2) or, when the applicant is the only worker, is passed to
 * InsertApprove (IS_PUBLISH 4) with the saving moved into a callback.
 */
#nullable disable
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        /// <summary>
        /// 完整
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public  JsonActionResult<bool> FullUpdate([FromBody] T_FO_CRUCIAL_LICENSE_JOB entity)
        {
            return  SafeExecute(() =>
            {
                
                // Person rows are read before the navigation is cleared. Unlike the other three
                // lists they are not filtered on IS_DELETED, so rows flagged as deleted still go
                // through the checks and the save.
                var users = entity.Nav_CrucialLicensePerson;
                // Only non-deleted rows are kept, so an item the client marked as deleted is
                // neither validated nor saved. Because of ToList these lists are never null, only
                // possibly empty.
                var safeConfirms = entity.Nav_SafeConfirms.Where(t=>t.IS_DELETED==false).ToList();
                var safeMeasures = entity.Nav_SafeMeasures.Where(t => t.IS_DELETED == false).ToList();
                var dealMeasures = entity.Nav_DealMeasures.Where(t => t.IS_DELETED == false).ToList();
               var loginUserId = AppContext.CurrentSession.UserID;
 
                // The navigations are nulled so that updating the ticket row does not also carry
                // the child graphs. The children are saved later and explicitly from the local
                // lists.
                entity.Nav_CrucialLicensePerson = null;
                entity.Nav_SafeConfirms = null;
                entity.Nav_SafeMeasures = null;
                entity.Nav_DealMeasures = null;
                // IS_PUBLISH starts at 0 and is raised to 2 or 4 only in the SaveAndNotify
                // branches below. Applicant and department are always taken from the session,
                // whatever the client sent.
                entity.IS_PUBLISH = 0;
                entity.APPLY_USER_ID = loginUserId;
                entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID;

                // These checks run before this method writes or generates anything, so a rejected
                // ticket leaves no saved rows and consumes no serial number.
                if (entity.MONITOR_USER_ID == null || entity.MONITOR_USER_ID == Guid.Empty) throw new Exception("监护人必须填写！");
                if (entity.JOB_DATE == null) throw new Exception("作业开始时间必须填写");
                if (entity.JOB_END_DATE == null) throw new Exception("作业结束时间必须填写");
                // Equal start and end times are also rejected, because the end must be strictly
                // later.
                if (entity.JOB_DATE >= entity.JOB_END_DATE) throw new Exception("作业结束时间必须大于作业开始时间");
                // Each of the three lists must hold at least one item, and each item needs a NAME.
                // A failing item throws after earlier items were already stamped, but nothing has
                // been saved at that point.
                if (safeConfirms!=null&&safeConfirms.Any())
                {
                    safeConfirms.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                        if (string.IsNullOrEmpty(x.NAME)) throw new Exception("作业前名称不能为空");

                    });
                }
                else
                {
                    throw new Exception("作业前安全确认必须填写！");
                }
                
                if (safeMeasures != null && safeMeasures.Any())
                {
                    safeMeasures.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                        if (string.IsNullOrEmpty(x.NAME)) throw new Exception("作业流程及安全措施不能为空");

                    });
                }
                else
                {
                    throw new Exception("作业流程及安全措施必须填写！");
                }
                if (dealMeasures != null && dealMeasures.Any())
                {
                    dealMeasures.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                        if (string.IsNullOrEmpty(x.NAME)) throw new Exception("作业后处理措施不能为空");

                    });
                }
                else
                {
                    throw new Exception("作业后处理措施必须填写！");
                }

                // A ticket number is generated only when the client sent none, so a re-saved
                // ticket keeps its CODE. The service returns a comma-separated string, and with
                // Count 1 its first element is the code.
                if (string.IsNullOrEmpty(entity.CODE))
                {
                    //业务主键
                    SystemCodeFilter rs = new SystemCodeFilter();
                    rs.CodeType = 509;
                    rs.Count = 1;
                    rs.OrgId = entity.ORG_ID;
                    string add = CodeRuleService.NewGenSerial(rs);
                    string[] Code = add.Split(',');
                    entity.CODE = Code[0];
                }


                // notices stays empty and task stays null on every path except the one that
                // notifies other workers, so the save blocks below skip them otherwise.
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>() { };
                //获取通知待办
                T_FM_NOTIFICATION_TASK task = null;

                DateTime tasktime;

                // At least one person row is required on every path, including a plain save.
                if (users != null && users.Any())
                {
                    // In a plain save the person rows are saved exactly as sent, without the
                    // ORG_ID/ticket stamping or the document check below.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))//保存并发布
                    {
                        //人员关联信息的组织机构ID
                        users.ForEach(t =>
                        {
                            t.ORG_ID = entity.ORG_ID;
                            t.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                            // The applicant's own row is closed at once, because userIds below
                            // excludes the applicant, who therefore gets no confirmation task.
                            if (t.USER_ID == loginUserId) t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;//如果是申请人自动处理
                            t.Nav_User = null;
                            t.Nav_Train = null;
                            // Each worker needs either a linked training record or job document
                            // text.
                            if (!t.TRAIN_ID.HasValue && string.IsNullOrEmpty(t.JOB_DOCUMENT))  throw new Exception("人员证件不能为空！");

                        });
                        // Example: rows for applicant A, B, B and C give userIds [B, C].
                        // Duplicates collapse and the applicant is dropped.
                        var userIds = users.Where(t => t.USER_ID != loginUserId).Select(t => t.USER_ID.Value).Distinct().ToList();//需要发布待办的人

                        // If anyone besides the applicant is listed, confirmation tasks are
                        // created. Otherwise the else branch sends the ticket to approval
                        // directly.
                        if (userIds != null && userIds.Any())
                        {
                            //保存待办
                            tasktime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.重大许可工作票确认, entity.ORG_ID.Value, DateTime.Now);
                          
                            // When the request came from an existing to-do (TaskID set), that task
                            // is loaded through GetTaskFinishModel, retagged to FO017_SHOWPRINT
                            // and updated with the ticket in the final commit.
                            if (entity.TaskID != Guid.Empty)
                            {
                                task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");

                                task.SOURCE_FORMCODE ="FO017_SHOWPRINT";

                                tasktime = (DateTime)entity.JOB_DATE;
                            }
                            entity.IS_PUBLISH = 2;
                            // Pending FO017/FO017_SHOWPRINT tasks for the same ticket and users are reused
                            // instead of duplicated, so publishing again does not create a second set.
                            notices = GetEntities<T_FM_NOTIFICATION_TASK>(t => (t.SOURCE_FORMCODE == "FO017" || t.SOURCE_FORMCODE == "FO017_SHOWPRINT") && t.SOURCE_DATA_ID == entity.ID && t.NOTICE_STATUS == 0 && userIds.Contains(t.USER_ID), new BaseFilter(entity.ORG_ID)).ToList();
                            // When no user has a pending task, one task per user is created. Its
                            // title holds the job start date with slashes removed, and it is due
                            // at JOB_DATE.
                            if (notices.Count() == 0)//如果没有任何一条数据，则是新插入的
                            {
                                List<string> userNames = new List<string> { };

                                // Only enabled users are looked up. Names are collected in userIds
                                // order so they line up with the ids passed next, and a disabled
                                // or missing user contributes a null name.
                                var users1 = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));//所有负责人
                                foreach (var user in userIds)
                                {
                                    var userT = users1.FirstOrDefault(t => t.ID == user);
                                    userNames.Add(userT?.NAME);
                                }

                                notices = NotificationTaskService.InsertUserNoticeTaskModels("关键作业/许可作业工作票确认(" + ((DateTime)entity.JOB_DATE).ToShortDateString().Replace("/", "") + ")", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now, (DateTime)entity.JOB_DATE, 0, "FO017_SHOWPRINT");
                            }
                            else
                            {
                                foreach (T_FM_NOTIFICATION_TASK t in notices)
                                {
                                    // A pending FO017 task becomes a confirmation task; one that
                                    // already is keeps its title.
                                    if (t.SOURCE_FORMCODE == "FO017") t.NOTICE_TITLE = t.NOTICE_TITLE + "确认";

                                    t.SOURCE_FORMCODE = "FO017_SHOWPRINT";
                                }
                                // Continuing the example, if only B already has a pending task,
                                // newIds is [C]. C gets a new task while B's existing one is
                                // reused.
                                var newIds = userIds.Where(id => !notices.Any(n => n.USER_ID == id)).ToList();
                                if (newIds.Any())
                                {
                                    List<string> newNames = new List<string> { };
                                    var newUsers = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && newIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                                    foreach (var user in newIds)
                                    {
                                        var userT = newUsers.FirstOrDefault(t => t.ID == user);
                                        newNames.Add(userT?.NAME);
                                    }
                                    notices.AddRange(NotificationTaskService.InsertUserNoticeTaskModels("关键作业/许可作业工作票确认(" + ((DateTime)entity.JOB_DATE).ToShortDateString().Replace("/", "") + ")", entity.ID, entity.ORG_ID, newIds, newNames, DateTime.Now, (DateTime)entity.JOB_DATE, 0, "FO017_SHOWPRINT"));
                                }
                            }
                        }
                        else
                        {
                            // Here every person row carries the applicant's ID, since any other ID
                            // would have landed in userIds. No confirmation round is needed, so a
                            // license number (CodeType 1) is generated for the approval.
                            entity.IS_PUBLISH = 4;
                            //重大许可 许可证编号生成规则 code=1
                            SystemCodeFilter rs = new SystemCodeFilter();
                            rs.CodeType = 1;
                            rs.Count = 1;
                            rs.OrgId = entity.ORG_ID;
                            string add = CodeRuleService.NewGenSerial(rs);
                            string[] Code = add.Split(',');
                            // AUDIT_LEVEL is turned into its HMOperationTaskAuditEnum member name
                            // and passed as the approval level. A value that is not defined in the
                            // enum yields null.
                            string UserLevel = Enum.GetName(typeof(HMOperationTaskAuditEnum), entity.AUDIT_LEVEL);
                            //进入审批流程之前，重新获取多选用户工号
                          
                           var users11=users.Select(x => x.USER_ID).Distinct().ToList();
                            // The list is the distinct person USER_IDs plus the applicant. On this
                            // path that reduces to the applicant alone.
                            users11.Add(entity.APPLY_USER_ID);
                            var users1 = users11.Distinct().ToList();
                            entity.Nav_ApplyUser = null;
                            entity.Nav_MonitorUser = null;
                            entity.Nav_OperationStep = null;
                            // The ticket and child rows are not saved directly here; the save is
                            // handed to InsertApprove as a callback. On this path notices is empty
                            // and task is null, so the callback writes only the ticket and its
                            // child lists.
                            InsertApprove(Code[0],
                         "FO017", UserLevel, entity.ID, "FO017_SHOWPRINT", entity.TaskID, true, entity.APPLY_USER_ID,
                         () =>
                         {
                             //审批后台的业务回调
                             if (entity != null) UpdateEntityNoCommit(entity);//保存主信息

                             if (users != null && users.Any()) BantchSaveEntityNoCommit(users);
                             if (safeConfirms != null && safeConfirms.Any()) BantchSaveEntityNoCommit(safeConfirms);
                             if (safeMeasures != null && safeMeasures.Any()) BantchSaveEntityNoCommit(safeMeasures);
                             if (dealMeasures != null && dealMeasures.Any()) BantchSaveEntityNoCommit(dealMeasures);

                             if (notices != null && notices.Any()) BantchSaveEntityNoCommit(notices);
                             if (task != null) UpdateEntityNoCommit(task);


                         },
                         null,
                         null,
                         null,
                         null,
                         "", "FO017_SHOWPRINT",users1);

                            // Returning here skips the UnifiedCommit below, so this path relies
                            // only on the callback for persistence.
                            return true;

                        }
                    }

                }
                else
                {
                    throw new Exception("作业人员不能为空");
                }

                // Cleared just before saving, as the approval path also does, so the referenced
                // applicant, monitor and step objects are not attached to the ticket when it is
                // updated.
                entity.Nav_ApplyUser = null;
                entity.Nav_MonitorUser = null;
                entity.Nav_OperationStep = null;

                // All writes are queued with NoCommit calls and committed together by
                // UnifiedCommit, in this order: ticket, persons, the three measure lists, the
                // notification tasks, then the source task.
                UnifiedCommit(() =>
                        {
                            if (entity != null) UpdateEntityNoCommit(entity);//保存主信息

                            if (users != null && users.Any()) BantchSaveEntityNoCommit(users);
                            if (safeConfirms != null && safeConfirms.Any()) BantchSaveEntityNoCommit(safeConfirms);
                            if (safeMeasures != null && safeMeasures.Any()) BantchSaveEntityNoCommit(safeMeasures);
                            if (dealMeasures != null && dealMeasures.Any()) BantchSaveEntityNoCommit(dealMeasures);

                            if (notices != null && notices.Any()) BantchSaveEntityNoCommit(notices);
                            if (task != null) UpdateEntityNoCommit(task);


                        });
                // Reached by a plain save and by a SaveAndNotify that notified other workers.
                return  true;
            });
        }

 
    }
}
