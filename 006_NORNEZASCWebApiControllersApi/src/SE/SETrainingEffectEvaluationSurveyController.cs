/*
 * Takes a submitted training effect evaluation survey and rejects it if its end time has passed or
 * its status is no longer waiting to be filled out, closing the linked notification task before
 * throwing in both cases. Otherwise it detaches the result list from the survey. On a
 * "SaveAndNotify" submission it marks the survey filled out and prepares the task's finish model.
 * The survey, its results and the task are then written in one unified commit.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    /// <summary>
    /// 培训效果评估调查表
    /// </summary>
    [Route("api/SE/SETrainingEffectEvaluationSurvey")]
    public class SETrainingEffectEvaluationSurveyController : AuthorizeApiController<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY>
    {
        /// <summary>
        /// Injected through the constructor and used only to build the finish model for the
        /// survey's task, looked up by TaskID with the code "SE021_SHOWPRINT".
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        public SETrainingEffectEvaluationSurveyController(IFMNotificationTaskService notificationTaskService)
        {
            NotificationTaskService = notificationTaskService;
        }


        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_TRAINING_EFFECT_EVALUATION_SURVEY entity)
        {
            return SafeExecute(() =>
            {
                T_FM_NOTIFICATION_TASK finishNotice = null;
                //调查时间已到
                if (DateTime.Now > entity.END_TIME)
                {
                    // Past the end time the task is updated with UpdateEntity, outside the later
                    // unified commit, and the exception then stops the submission.
                    finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "SE021_SHOWPRINT");
                    if (finishNotice != null)
                        UpdateEntity<T_FM_NOTIFICATION_TASK>(finishNotice);

                    throw new Exception("调查时间已到，待办关闭！");
                }

                // Only a survey still waiting to be filled out may be submitted. Any other status
                // closes the task the same way and rejects the repeat submission.
                if (entity.STATUS != SETrainningEffectSurveyStatus.WAITING_FILLOUT)
                {
                    finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "SE021_SHOWPRINT");
                    if (finishNotice != null)
                        UpdateEntity<T_FM_NOTIFICATION_TASK>(finishNotice);
                    throw new Exception("调查已完成，不可重复提交");
                }

                // The results are taken off the entity so that updating the survey does not also
                // write them through the navigation property. They are saved separately inside the
                // commit.
                var Nav_ResultList = entity.Nav_ResultList;
                entity.Nav_ResultList = null;

                // Only "SaveAndNotify" finalizes the survey: the status becomes filled out,
                // results are required, and the finish model is prepared. Any other PUBLISH value,
                // including null, saves a draft and leaves the status unchanged.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    entity.STATUS = SETrainningEffectSurveyStatus.FILLOUTED;
                    if (Nav_ResultList == null)
                    {
                        throw new Exception("培训效果评估调查表结果不可为空");
                    }

                    finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "SE021_SHOWPRINT");

                }

                // The survey update, the batch save of results and the task update are staged
                // without committing and then committed together.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY>(entity);
                    if (Nav_ResultList != null)
                        BantchSaveEntityNoCommit<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS>(Nav_ResultList);

                    if (finishNotice != null)
                        UpdateEntityNoCommit<T_FM_NOTIFICATION_TASK>(finishNotice);

                });


                return true;
            });
        }
    }
}
