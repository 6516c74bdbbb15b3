/*
 * Moves an employee's three-level safety training card through its stages. FullUpdate saves a
 * training record and, when published, checks it, picks the next stage's approver from the
 * department tree, creates the next record and its notification tasks, and closes the current
 * task. PersonalAgree lets the trainee sign a record and, once no other record waits for signing,
 * marks the card 完成 and sends a review task. Both methods build every change in memory and write
 * them together in one UnifiedCommit at the end, so an exception thrown before that step ends the
 * call with nothing written.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    [Route("api/SE/SEThreeLevelSafeTrainRecord")]
    public class SEThreeLevelTrainRecordController : AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>
    {
        /// <summary>
        /// Builds the notification task models that both actions add or update inside their
        /// commits.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        public SEThreeLevelTrainRecordController(IFMNotificationTaskService notificationTaskService)
        {
            this.NotificationTaskService = notificationTaskService;
        }

        /// <summary>
        /// 全量保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost()]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD entity)
        {
            return SafeExecute(() =>
            {
                // Used only as the source of a default DEPARTMENT_ID. UserID.Value throws if the
                // session has no user.
                T_FM_USER info = GetEntity<T_FM_USER>(AppContext.CurrentSession.UserID.Value);
                // A null or empty USER_ID falls back to the signed-in user, and the same rule is
                // applied to DEPARTMENT_ID just below.
                if (entity.USER_ID == null || entity.USER_ID == Guid.Empty)
                {
                    entity.USER_ID = AppContext.CurrentSession.UserID;
                }
                if (entity.DEPARTMENT_ID == null || entity.DEPARTMENT_ID == Guid.Empty)
                {
                    entity.DEPARTMENT_ID = info.DEPARTMENT_ID;
                }
                //增加下一条教育培训记录
                T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD next_train_record = null;
                T_FM_NOTIFICATION_TASK sendNotice1 = null;
                T_FM_NOTIFICATION_TASK sendNotice2 = null;
                T_FM_NOTIFICATION_TASK finishNotice = null;

                // The attached file lists are kept in locals here and saved with
                // BantchSaveEntityNoCommit during the commit.
                var Nav_TrainRecordFile = entity.Nav_TrainRecordFile;
                var Nav_TrainSignatureFile = entity.Nav_TrainSignatureFile;

                // The card is loaded with Nav_User because its NAME is used in every notification
                // title below.
                T_SE_THREE_LEVEL_SAFE_EDU_CARD eduCard = GetEntity<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(entity.EDU_CARD_ID , "Nav_User");

                // Loads every department of the record's organisation so the parent walks below
                // can be done in memory.
                List<T_FM_DEPARTMENT> departmentList = GetEntities<T_FM_DEPARTMENT>(null, new BaseFilter(entity.ORG_ID)).ToList();

                T_FM_DEPARTMENT nextTrainDep = null;

                T_FM_USER nextTrainUser = null;


                #region  //同时更新三级安全教育培训卡片时更新人员的部门和岗位
                // Refreshes the card's ID number, entry time, department and post from the
                // trainee's enabled user record. This happens on every save, published or not, and
                // the refreshed card is written in the commit.
                T_FM_USER user = GetEntity<T_FM_USER>(t => t.ID == eduCard.USER_ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Person");
                if (user != null)
                {
                    eduCard.ID_CARD_NUMBER = user.ID_CARD;
                    eduCard.IN_TIME = user.ENTRYTIME;
                    eduCard.DEPARTMENT_ID = user.DEPARTMENT_ID;
                    eduCard.POST_ID = user.Nav_Person.POST_ID;
                }
                #endregion

                // The trainee's department is taken from the refreshed card, so the approver
                // search below uses the user's current department.
                T_FM_DEPARTMENT trainee_department = GetEntity<T_FM_DEPARTMENT>(t => t.ID == eduCard.DEPARTMENT_ID);

                // 签名操作
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    // Publishing is refused when the hours text is empty or exactly "0". A value
                    // such as "0.0" passes this check.
                    if (entity.TRAINNING_TIME == "0" || string.IsNullOrEmpty(entity.TRAINNING_TIME))
                    {
                        throw new Exception("学时不能为0!");
                    }
                    
                    // Neither the start nor the end of the training may fall before the card's
                    // entry time.
                    if ((entity.START_TIME < eduCard.IN_TIME)||(entity.END_TIME< eduCard.IN_TIME))
                    {
                        throw new Exception("培训时间不能早于入职时间!");
                    }

                    //当前三级安全教育培训阶段
                    if (eduCard.STATUS == SEThreeLevelSafeTrainStatus.公司级)
                    {

                        // 获取下一级阶段的审批人
                        if (trainee_department.DEPARTMENT_TYPE == 2)
                        {
                            // Type 2 department: go up to its parent. If the parent is type 1, go
                            // up once more and look for a 部门安全员 there. If the parent is any other
                            // type, no approver is found, and the card goes straight to 签到.
                            nextTrainDep = departmentList.Where(t => t.ID == trainee_department.PARENT_ID.Value).FirstOrDefault();

                            if (nextTrainDep.DEPARTMENT_TYPE == 1)//车间
                            {
                                nextTrainDep = departmentList.Where(t => t.ID == nextTrainDep.PARENT_ID.Value).FirstOrDefault();

                                // Fallback order for this branch: a 部门安全员 in the grandparent, then
                                // a 车间安全员 in the trainee's own department, then a 车间安全员 in its
                                // parent.
                                nextTrainUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "部门安全员" && t.DEPARTMENT_ID == nextTrainDep.ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Department");

                                if (nextTrainUser == null)
                                {
                                    nextTrainUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "车间安全员" && t.DEPARTMENT_ID == trainee_department.ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Department");
                                    if (nextTrainUser == null)
                                    {
                                        nextTrainUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "车间安全员" && t.DEPARTMENT_ID == trainee_department.PARENT_ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Department");
                                    }
                                        
                                }
                            }

                        }
                        else if (trainee_department.DEPARTMENT_TYPE == 1)
                        {
                            // Type 1 department: a 部门安全员 in the parent department is tried first,
                            // then a 车间安全员 in the trainee's own department.
                            nextTrainDep = departmentList.Where(t => t.ID == trainee_department.PARENT_ID.Value).FirstOrDefault();

                            nextTrainUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "部门安全员" && t.DEPARTMENT_ID == nextTrainDep.ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Department");

                            if (nextTrainUser == null)
                            {
                                nextTrainUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "车间安全员" && t.DEPARTMENT_ID == trainee_department.ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Department");
                            }
                        }
                        else if (trainee_department.DEPARTMENT_TYPE == 0)
                        {

                            // Type 0 department: both the 部门安全员 and the 车间安全员 fallback are
                            // searched in the trainee's own department. For any other department
                            // type, nextTrainUser stays null.
                            nextTrainDep = departmentList.Where(t => t.ID == trainee_department.ID).FirstOrDefault();

                            nextTrainUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "部门安全员" && t.DEPARTMENT_ID == nextTrainDep.ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Department");

                            if (nextTrainUser == null)
                            {
                                nextTrainUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "车间安全员" && t.DEPARTMENT_ID == trainee_department.ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Department");
                            }
                        }
                    }

                    // 下一级阶段的审批人
                    bool isNoNext = false;

                    // These two checks read the status before it is incremented. At 车间级 the next
                    // approver is the 班组负责人 of the trainee's department. At 工段级 there is never a
                    // next stage. Any status other than these three leaves nextTrainUser null,
                    // which also leads to the sign-in branch.
                    if (eduCard.STATUS == SEThreeLevelSafeTrainStatus.车间级)//当前
                    {
                        nextTrainUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "班组负责人" && t.DEPARTMENT_ID == trainee_department.ID && t.ENABLE_STATUS == BaseData.Domain.Enums.EnumBaseStatus.Enable, "Nav_Department");

                        if (nextTrainUser == null)
                        {
                            isNoNext = true;
                        }
                    }
                    if (eduCard.STATUS == SEThreeLevelSafeTrainStatus.工段级)
                    {
                        isNoNext = true;
                    }

                    // oldStatus keeps the stage just finished, for the trainee's sign-in notice
                    // title.
                    SEThreeLevelSafeTrainStatus oldStatus = eduCard.STATUS;
                    // Advances the card to the next enum value. That value is used to find the
                    // content and to tag the new record, unless it is overwritten with 签到 below.
                    eduCard.STATUS++;

                    // 增加下一级的培训记录
                    if (isNoNext || nextTrainUser == null)
                    {
                        // 无下一级，等待签到
                        eduCard.STATUS = SEThreeLevelSafeTrainStatus.签到;

                        // With no next stage, the trainee gets a sign-in task that points at the
                        // current record. The title uses the stage just before 签到 in the enum, not
                        // oldStatus. The deadline is one month after the entry time, and the cast
                        // throws if IN_TIME is null.
                        sendNotice2 = NotificationTaskService.InsertUserNoticeTaskModel("三级安全培训记录-" + eduCard.Nav_User.NAME + "-" + (eduCard.STATUS - 1).GetDescription() + "签到",
                        entity.ID, entity.ORG_ID, (Guid)eduCard.USER_ID, eduCard.Nav_User.NAME, DateTime.Now, ((DateTime)eduCard.IN_TIME).AddMonths(1), workflowTodo: "SE015_SHOWPRINT");
                    }
                    else
                    {
                        // 学习内容
                        var content = GetEntity<T_SE_THREE_LEVEL_SAFE_CONTENT>(t => t.THREE_LEVEL_SAFE_TRAIN_TYPE == (SEThreeLevelSafeTrainStatus)eduCard.STATUS);
                        // Each stage needs a configured content row. Without one the publish fails
                        // before anything is saved.
                        if (content == null)
                        {
                            throw new Exception("请配置三级安全教育培训内容!");
                        }

                        // The next stage's record starts almost empty. It is filled in later by
                        // the approver, who is sent a SE042 task pointing at this new record's ID.
                        // The trainee also gets a sign-in task for the current record.
                        next_train_record = new T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD()
                        {
                            ID = Guid.NewGuid(),
                            EDU_CARD_ID = eduCard.ID,
                            ORG_ID = eduCard.ORG_ID,
                            CONTENT_ID = content.ID,
                            THREE_LEVEL_SAFE_TRAIN_TYPE = eduCard.STATUS
                        };

                        // 下级审批发送通知

                        sendNotice1 = NotificationTaskService.InsertUserNoticeTaskModel("三级安全培训记录-" + eduCard.Nav_User.NAME + "-" + eduCard.STATUS.GetDescription(),
                        next_train_record.ID, entity.ORG_ID, nextTrainUser.ID, nextTrainUser.NAME, DateTime.Now, ((DateTime)eduCard.IN_TIME).AddMonths(1), workflowTodo: "SE042");


                        // 发起人通知
                        sendNotice2 = NotificationTaskService.InsertUserNoticeTaskModel("三级安全培训记录-" + eduCard.Nav_User.NAME + "-" + oldStatus.GetDescription() + "签到",
                       entity.ID, entity.ORG_ID, (Guid)eduCard.USER_ID, eduCard.Nav_User.NAME, DateTime.Now, ((DateTime)eduCard.IN_TIME).AddMonths(1), workflowTodo: "SE015_SHOWPRINT");



                    }
                    // Closes the task that opened this form. This happens only on publish, and for
                    // both branches.
                    finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, formCode: "SE015_SHOWPRINT");
                }

                // The record, its files, the new record, the card and the notices are written
                // together. On a plain save only the record, its files and the refreshed card are
                // written.
                UnifiedCommit(() =>
                {

                    UpdateEntityNoCommit(entity);

                    if (Nav_TrainRecordFile != null && Nav_TrainRecordFile.Any()) BantchSaveEntityNoCommit(Nav_TrainRecordFile);
                    if (Nav_TrainSignatureFile != null && Nav_TrainSignatureFile.Any()) BantchSaveEntityNoCommit(Nav_TrainSignatureFile);

                    if (next_train_record != null) AddEntityNoCommit(next_train_record);

                    // 教育卡片
                    if (eduCard != null) UpdateEntityNoCommit(eduCard);
                    // 发送通知
                    if (sendNotice1 != null) AddEntityNoCommit(sendNotice1);
                    // 发送通知
                    if (sendNotice2 != null) AddEntityNoCommit(sendNotice2);
                    // 完成通知
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                });
                return true;
            });
        }

        /// <summary>
        /// 个人签到
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost()]
        [Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] KeywordFilter filter)
        {
            // filter.Parameter1 is the training record ID and filter.Parameter2 is the ID of the
            // task to close. Guid.Parse throws on a malformed Parameter2.
            return SafeExecute(() =>
            {
                Guid? userId = AppContext.CurrentSession.UserID;
                T_FM_NOTIFICATION_TASK sendNotice = null;
                T_FM_NOTIFICATION_TASK finishNotice = null;


                T_SE_THREE_LEVEL_SAFE_EDU_CARD eduCard = null;
                T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD eduRecord = null;

                finishNotice = NotificationTaskService.GetTaskFinishModel(Guid.Parse(filter.Parameter2));

                eduRecord = GetEntity<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>(filter.Parameter1, "Nav_User");

                // Set in memory only. If the owner check below fails, the exception stops the call
                // before the commit, so this status is never stored.
                eduRecord.STATUS = SEThreeLevelSafeTrainRecordStatus.已签到;

                // Nav_TrainRecordList is loaded so the remaining unsigned records can be counted.
                eduCard = GetEntity<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(eduRecord.EDU_CARD_ID, "Nav_User", "Nav_TrainRecordList");

                // Only the trainee who owns the card may sign.
                if (eduCard.USER_ID != userId)
                {
                    throw new Exception("只能本人签到!");
                }

                // 刚签到的记录在卡片的列表里仍是读出时的状态，不计入
                var finishNum = eduCard.Nav_TrainRecordList.Count(t => t.ID != eduRecord.ID && t.STATUS == SEThreeLevelSafeTrainRecordStatus.待签到);

                // Example: with three records, where this one is being signed and the other two
                // are already 已签到, the count is 0 and the card is completed.
                if (finishNum == 0)
                {
                    T_FM_USER tfu = null;

                    // The reviewer is the first user whose approve role is 安环部负责人. This lookup
                    // does not filter by organisation or enabled status. If no such user exists,
                    // tfu.ID throws.
                    tfu = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "安环部负责人", "Nav_Department");

                    eduCard.STATUS = SEThreeLevelSafeTrainStatus.完成;
                    // The review task points at the card, not the record, and is due twelve hours
                    // from now.
                    sendNotice = NotificationTaskService.InsertUserNoticeTaskModel("三级安全培训记录-" + eduCard.Nav_User.NAME + "-审核", eduCard.ID, eduCard.ORG_ID, tfu.ID, tfu.NAME, DateTime.Now, DateTime.Now.AddHours(12), workflowTodo: "SE015_SHOWPRINT");

                }

                // The card, the signed record, the closed task and any review task are written
                // together.
                UnifiedCommit(() =>
                {
                    // 教育卡片
                    if (eduCard != null) UpdateEntityNoCommit(eduCard);
                    // 教育卡片
                    if (eduRecord != null) UpdateEntityNoCommit(eduRecord);
                    // 发送通知
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                    // 发送通知
                    if (sendNotice != null) AddEntityNoCommit(sendNotice);
                });
                return true;
            });
        }


        
    }
}
