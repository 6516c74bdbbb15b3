/*
 * Serves the three-level education card. FullUpdate validates a submitted card and fills in its
 * launch and ownership fields. When asked to notify, it advances the card's STATUS by one, creates
 * the next training record and adds a notification task for a user holding a named approval role.
 * Approve moves a card to BackConfirm and closes the task tied to a training record, and Get
 * accepts either a card ID or a training record ID. Writes are staged with NoCommit calls inside
 * one UnifiedCommit, so the card, records, files and notice are saved together.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    [Route("api/SE/SEThreeLevelSafeEduCard")]
    public class SEThreeLevelEduCardController : AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_EDU_CARD>
    {

        /// <summary>
        /// Supplied through the constructor. FullUpdate uses it to build new notification tasks and
        /// Approve uses it to get the task to finish.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }//任务通知
        public SEThreeLevelEduCardController(IFMNotificationTaskService notificationTaskService)
        {
            NotificationTaskService = notificationTaskService;
        }
        /// <summary>
        /// 完整更新数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_THREE_LEVEL_SAFE_EDU_CARD entity)
        {
            return SafeExecute<bool>(()=>
            {
                // Files are taken off their records, stamped with the parent record's ID and saved
                // in their own batch. The record batch below is therefore saved without its nested
                // file lists.
                List<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE> files = new List<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE>();
                var Nav_Record = entity.Nav_TrainRecordList;
                Nav_Record?.ForEach(t =>
                {
                    if (t.Nav_TrainRecordFile != null && t.Nav_TrainRecordFile.Count() > 0)
                    {
                        t.Nav_TrainRecordFile.ForEach(nf => nf.TRAIN_RECORD_ID = t.ID);
                        files.AddRange(t.Nav_TrainRecordFile);
                        t.Nav_TrainRecordFile = null;
                    }
                });

                Guid? currUser = AppContext.CurrentSession.UserID;
                // Only emptiness and a minimum length of 18 are checked, so longer values pass.
                if (string.IsNullOrEmpty(entity.ID_CARD_NUMBER))
                {
                    throw new Exception("身份证号码不可为空");
                }
                if (entity.ID_CARD_NUMBER.Length < 18)
                {
                    throw new Exception("身份证号码不足18位");
                }

                // Launch department, user and time are only filled when missing, so values already
                // on the card are kept.
                if (entity.LAUNCH_DEPARTMENT_ID == null || entity.LAUNCH_DEPARTMENT_ID == Guid.Empty)
                {
                    var senderInfo = GetEntity<T_FM_USER>(t => t.ID == currUser);
                    entity.LAUNCH_DEPARTMENT_ID = senderInfo.DEPARTMENT_ID; ;//制定人部门ID
                }
                if (entity.LAUNCH_USER_ID == null || entity.LAUNCH_USER_ID == Guid.Empty)
                {
                    entity.LAUNCH_USER_ID = currUser;//制定人ID 
                }
                if (entity.LAUNCH_TIME == null)
                {
                    entity.LAUNCH_TIME = DateTime.Now;//制定时间
                }
                // USER_ID must be set, because .Value throws otherwise. The card's department and
                // post are always refreshed from that user and its Nav_Person.
                var user = GetEntity<T_FM_USER>(entity.USER_ID.Value, "Nav_Person");
                entity.DEPARTMENT_ID = user.DEPARTMENT_ID;//所属单位
                entity.POST_ID = user.Nav_Person.POST_ID;
                //由起草人发送给部门安全员
                //发送通知
                T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD? next_train_record = null;
                T_FM_NOTIFICATION_TASK? sendNotice = null;
                // A notice can only be sent from the Modifing status. STATUS is then incremented
                // by one, and the training-type value with the same integer becomes the new
                // record's type and selects its content.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    if (entity.STATUS != SEThreeLevelSafeTrainStatus.Modifing)
                    {
                        throw new Exception("已发送过通知!");
                    }
                    // Takes the first enabled user whose approval role has exactly this name. If
                    // there is none, the request throws further down, before anything is saved.
                    var nextAccepter = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "安环部安全员" && t.ENABLE_STATUS == 0, "Nav_Department", "Nav_ApproveRole");

                    next_train_record = new T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD()
                    {
                        ID = Guid.NewGuid(),
                        EDU_CARD_ID = entity.ID,
                        ORG_ID = entity.ORG_ID,
                        THREE_LEVEL_SAFE_TRAIN_TYPE = SEThreeLevelSafeTrainStatus.公司级,
                    };
                    entity.STATUS = entity.STATUS + 1;
                    next_train_record.THREE_LEVEL_SAFE_TRAIN_TYPE = (SEThreeLevelSafeTrainStatus)DataHelper.GetInt(entity.STATUS);
                    var next_content = GetEntity<T_SE_THREE_LEVEL_SAFE_CONTENT>(t => t.THREE_LEVEL_SAFE_TRAIN_TYPE == (SEThreeLevelSafeTrainStatus)DataHelper.GetInt(entity.STATUS));
                    next_train_record.CONTENT_ID = next_content.ID;
                    //发送通知
                    if (nextAccepter == null)
                    {
                        throw new Exception("未找到公司安环部安全员");
                    }
                    // The task refers to the new training record's ID, not the card's, which is
                    // why Get maps a record ID back to its card. Its deadline is one month after
                    // IN_TIME, which must not be null.
                    sendNotice = NotificationTaskService.InsertUserNoticeTaskModel("三级安全培训记录-" + user.NAME + "-" + entity.STATUS.GetDescription(), next_train_record.ID, entity.ORG_ID,
                        nextAccepter.ID, nextAccepter.NAME, DateTime.Now, entity.IN_TIME.Value.AddMonths(1), 1, "SE042");
                }



                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(entity);
                    if (Nav_Record != null)
                        BantchSaveEntityNoCommit<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>(Nav_Record);
                    if (files.Any())
                        BantchSaveEntityNoCommit<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE>(files);
                    if (next_train_record != null)
                        AddEntityNoCommit<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>(next_train_record);
                    if (sendNotice != null)
                        AddEntityNoCommit<T_FM_NOTIFICATION_TASK>(sendNotice);
                });
                return true;
            });
        }


        /// <summary>
        /// 授权-人员
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("Approve")]
        public JsonActionResult<bool> Approve([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Parameter2 must be a GUID string identifying the training record, and Parameter1
                // identifies the card. A malformed GUID throws before anything is loaded.
                Guid recordId = new Guid(filter.Parameter2);
                var entity = GetEntity<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(filter.Parameter1);
                entity.STATUS = SEThreeLevelSafeTrainStatus.BackConfirm;
                var finishNotice = this.NotificationTaskService.GetTaskFinishModel(recordId);
                // When no finish model comes back, only the card's status is saved.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(entity);
                    if (finishNotice != null)
                        UpdateEntityNoCommit<T_FM_NOTIFICATION_TASK>(finishNotice);
                });
                return true;
            });
        }


        /// <summary>
        /// 审核-获取信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("Get")]
        public new JsonActionResult<T_SE_THREE_LEVEL_SAFE_EDU_CARD> Get([FromBody] KeywordFilter filter)
        {
            // Hides the base Get. If no card matches, the value of the filter's ID rule is treated
            // as a training record ID and replaced with that record's EDU_CARD_ID, and the query
            // runs again. This fallback needs an ID rule in the filter.
            var rs = WitEntity<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(null, filter);
            if (rs.Data == null)
            {
                var recordId = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();
                var id = GetEntity<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>(recordId).EDU_CARD_ID;
                filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value = id;
                rs = WitEntity<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(null, filter);
            } return rs;
        }
    }
}
