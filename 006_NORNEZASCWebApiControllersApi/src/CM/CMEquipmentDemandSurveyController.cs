/*
 * Exposes a REST controller for emergency equipment demand surveys that saves a submitted survey,
 * returns one survey with its detail rows sorted, and archives a survey when it is signed.
 * FullUpdate validates the form, and when the survey is submitted for execution it checks each
 * detail row and may open the next survey round. It does that by creating a draft master record, a
 * notification task for a responsible user, and re-linking this year's executed detail rows to
 * that master. Each action gathers its changes first and writes them in one UnifiedCommit, so
 * nothing is saved if a check throws before that point.
 */
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.IServices;

namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    /// <summary>
    /// All actions sit under this route and are served by the authorized base controller typed to
    /// the survey entity.
    /// </summary>
    [Route("api/CM/CMEquipmentDemandSurvey")]
    public class CMEquipmentDemandSurveyController : AuthorizeApiController<T_CM_EQUIPMENT_DEMAND_SURVEY>
    {
        /// <summary>
        /// The four injected services are kept only for use by the actions: flow permits, approval
        /// callbacks, notification tasks, and user lookup.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMUserService UserService { get; set; }

        /// <summary>
        /// Receives the services by constructor injection and stores them in the private
        /// properties.
        /// </summary>
        public CMEquipmentDemandSurveyController(IFMFlowPermitService mFlowPermitService,
            IPFApproveCallBackService approveCallBackService,
            IFMNotificationTaskService notificationTaskService,
            IFMUserService userService)
        {
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            NotificationTaskService = notificationTaskService;
            UserService = userService;
        }



        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_CM_EQUIPMENT_DEMAND_SURVEY entity)
        {
            return SafeExecute(() =>
            {
                // A form with no USER_ID can be saved by anyone, while a form with an owner can be
                // saved only by that owner.
                if (entity.USER_ID != null && entity.USER_ID != AppContext.CurrentSession.UserID)
                {
                    throw new Exception("您没有权限操作此表单！");
                }
                // An END_TIME left at its default DateTime.MinValue is treated as no end date
                // having been chosen.
                if (entity.END_TIME == DateTime.MinValue)
                {
                    throw new Exception("请选择截止时间！");
                }
                // Equal start and end times pass this check, and only a start time later than the
                // end time is rejected.
                if (entity.START_TIME > entity.END_TIME)
                {
                    throw new Exception("截止时间不能小于发起时间！请联系管理员查看配置的准确性：统管理 > 应急管理配置 > 自动触发日期配置  【应急装备需求调查结束日期】要大于【应急装备需求调查触发日期】");
                }
                // The detail list is required whether the form is being saved as a draft or
                // submitted.
                if (entity.Nav_ListDetail == null || !entity.Nav_ListDetail.Any())
                {
                    throw new Exception("应急装备需求明细不能为空！");
                }
                // This stays null unless the survey is submitted with a task id, and the commit
                // below writes it only when it was found.
                T_FM_NOTIFICATION_TASK? taskEnd = null;

                #region 开始提交时验证
                // The row checks below apply only when the form is submitted for execution, so
                // drafts can be saved with incomplete rows.
                if (entity.STATUS == PFStandardStatus.Execute)
                {
                    if (entity.TaskID != Guid.Empty)
                    {
                        taskEnd = NotificationTaskService.GetEntityTask(entity.TaskID, "CM030_SHOWPRINT");
                    }

                    // The index is 1-based so the row number in each message matches the row the
                    // user sees, for example the third row reports 3.
                    int index = 1;
                    foreach (var item in entity.Nav_ListDetail)
                    {
                        if (item.TYPE_ID == Guid.Empty)
                        {
                            throw new Exception($"类型不能为空【行：{index}】！");
                        }
                        if (string.IsNullOrEmpty(item.MATERIAL_NAME))
                        {
                            throw new Exception($"装备名称不能为空【行：{index}】！");
                        }
                        if (item.AVAILABLE_COUNT == null)
                        {
                            throw new Exception($"请填写库内现有数量【行：{index}】！");
                        }
                        // A NEED_COUNT of zero is rejected, while an AVAILABLE_COUNT of zero is
                        // accepted because only null is checked above.
                        if (item.NEED_COUNT == 0)
                        {
                            throw new Exception($"需求数量不能为空【行：{index}】！");
                        }
                        index++;
                    }
                    index = 1;
                    T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL existMaterial = null;
                    foreach (var item in entity.Nav_ListDetail)
                    {
                        // A row counts as a duplicate when another non-deleted row with a
                        // different ID has the same TYPE_ID and LIBRARY_ID. Two new rows that
                        // share an ID are not caught by this check.
                        existMaterial = entity.Nav_ListDetail.FirstOrDefault(e => e.TYPE_ID == item.TYPE_ID && e.LIBRARY_ID == item.LIBRARY_ID && e.ID != item.ID && !e.IS_DELETED);

                        if (existMaterial != null)
                        {
                            throw new Exception($"【装备明细】装备名称不能重复【行：{index}】！");
                        }
                        index++;
                    }
                }
                #endregion
                #region 发起增加下次调查
                // The files and detail rows are detached from the entity so that
                // UpdateEntityNoCommit saves only the header, and the two collections are
                // batch-saved separately in the commit.
                var Files = entity.Nav_Files;
                entity.Nav_Files = null;
                var ListDetail = entity.Nav_ListDetail;
                entity.Nav_ListDetail = null;
                T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER modelSurveyMaster = null;
                List<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL>? listSurveyDetail = null;
                T_FM_NOTIFICATION_TASK taskSurveyMaster = null;
                var dtNow = DateTime.Now;
                // The next round is prepared only on submission made on or before END_TIME, so a
                // late submission saves the survey without opening a new round.
                if (entity.STATUS == PFStandardStatus.Execute && dtNow <= entity.END_TIME)
                {
                    // This survey is excluded, so if it is the only survey this year, surveywork
                    // is empty and no master is created.
                    var surveywork = this.GetEntities<T_CM_EQUIPMENT_DEMAND_SURVEY>(e => e.YEAR == dtNow.Year && !e.IS_DELETED && e.ID != entity.ID);
                    if(surveywork != null && surveywork.Any())
                    {
                        // The next round opens only when none of the other surveys this year is
                        // still a draft. For example, with three surveys where this is the last
                        // one submitted and the other two are no longer Draft, the check passes.
                        var isStatus = surveywork.FirstOrDefault(e => e.STATUS == PFStandardStatus.Draft);
                        if (isStatus == null)
                        {
                            // At most one master is created per year, because an existing
                            // non-deleted master for the current year skips creation.
                            var modelMaster = GetEntity<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER>(e => e.YEAR ==dtNow.Year && !e.IS_DELETED);
                            if (modelMaster == null)
                            {
                                string errInfo = string.Empty;
                                T_FM_USER user = null;
                                #region 默认角色负责人
                                // The owner is taken from the first user in the department and
                                // post set in this organization's CM config, when both ids are set
                                // and non-empty.
                                var modelConfig = GetEntity<T_CM_CONFIG>(e => e.ORG_ID == entity.ORG_ID);
                                if (modelConfig != null && modelConfig.DEPARTMENT_ID != null && modelConfig.DEPARTMENT_ID.Value != Guid.Empty && modelConfig.POST_ID != null && modelConfig.POST_ID.Value != Guid.Empty)
                                {
                                    var users = UserService.GetDepPostUser(ref errInfo, modelConfig.DEPARTMENT_ID.Value, modelConfig.POST_ID.Value);
                                    if (users != null && users.Any()) user = users[0];
                                }

                                if (user == null)
                                {
                                    // If no configured department or post user is found, the
                                    // holder of this named role is used instead. If neither lookup
                                    // finds anyone, no master, task or re-linking is produced.
                                    user = UserService.GetRoleUser(ref errInfo, "安环部负责人");
                                }
                                #endregion

                                #region 新增下次应急装备需求调查
                                if (user != null)
                                {
                                    modelSurveyMaster = new T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER();
                                    modelSurveyMaster.ID = Guid.NewGuid();
                                    modelSurveyMaster.START_TIME = dtNow;
                                    // The master starts now, runs for one day, and begins as a
                                    // Draft owned by the chosen user.
                                    modelSurveyMaster.END_TIME = dtNow.AddDays(1);
                                    modelSurveyMaster.USER_ID = user.ID;
                                    modelSurveyMaster.YEAR = dtNow.Year;
                                    modelSurveyMaster.STATUS = PFStandardStatus.Draft;
                                    modelSurveyMaster.IS_DELETED = false;
                                    modelSurveyMaster.ORG_ID = entity.ORG_ID;
                                    modelSurveyMaster.CREATE_TIME = dtNow;
                                    modelSurveyMaster.MODIFY_TIME = dtNow;
                                    #region 增加下次应急装备流程
                                    // Executed surveys from this year are loaded with their detail
                                    // rows included so those rows can be moved under the new
                                    // master.
                                    var modelFlows = GetEntities<T_CM_EQUIPMENT_DEMAND_SURVEY>(e => e.YEAR == dtNow.Year && e.STATUS == PFStandardStatus.Execute && !e.IS_DELETED, null, "Nav_ListDetail");
                                   
                                    if (modelFlows != null && modelFlows.Any())
                                    {
                                        listSurveyDetail = new List<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL>();
                                        foreach (var item in modelFlows)
                                        {
                                            listSurveyDetail.AddRange(item.Nav_ListDetail);
                                        }
                                        // The loaded rows and the rows submitted with this request
                                        // are pointed at the new master. The submitted rows are
                                        // re-linked only when at least one executed survey was
                                        // found.
                                        foreach (var item in listSurveyDetail)
                                        {
                                            item.SURVEY_MASTER_ID = modelSurveyMaster.ID;
                                        }
                                        foreach (var item in ListDetail)
                                        {
                                            item.SURVEY_MASTER_ID = modelSurveyMaster.ID;
                                        }
                                    }
                                    #endregion

                                    #region 增加下次应急装备任务
                                    // A notification task with code CM032 is created for the
                                    // master owner, covering the same one-day window as the
                                    // master.
                                    taskSurveyMaster = NotificationTaskService.InsertUserNoticeTaskModel("应急装备需求评估", modelSurveyMaster.ID, modelSurveyMaster.ORG_ID, modelSurveyMaster.USER_ID.Value, user.NAME, dtNow, dtNow.AddDays(1), 0, "CM032");
                                    #endregion
                                }
                                #endregion
                            }
                        }
                    }
                }
                #endregion
                // All pending changes are written together here: the survey header, its files, its
                // detail rows, the optional CM030 task, the new master, its task, and the
                // re-linked rows.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (Files!=null&&Files.Any()) BantchSaveEntityNoCommit(Files);
                    if (ListDetail != null && ListDetail.Any()) BantchSaveEntityNoCommit(ListDetail);

                    if (taskEnd != null) UpdateEntityNoCommit(taskEnd);

                    if (modelSurveyMaster != null) UpdateEntityNoCommit(modelSurveyMaster);
                    if (taskSurveyMaster != null) UpdateEntityNoCommit(taskSurveyMaster);
                    if (listSurveyDetail != null && listSurveyDetail.Any()) BantchSaveEntityNoCommit(listSurveyDetail);
                });
                return true;
            });
        }


        /// <summary>
        /// 根据id查询工单信息
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>查询单个对象</returns>
        [HttpPost]
        [Route("GetOrder")]
        public JsonActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY> GetOrder([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The filter both selects the survey and decides which navigation data is loaded.
                // Sorting is done in memory after the load.
                var modle = GetEntity<T_CM_EQUIPMENT_DEMAND_SURVEY>(null, filter);
                if(modle.Nav_ListDetail!=null&&modle.Nav_ListDetail.Any())
                {
                    // The rows are grouped by type id and sorted by material name within each
                    // type.
                    modle.Nav_ListDetail= modle.Nav_ListDetail.OrderBy(e => e.TYPE_ID).ThenBy(e => e.MATERIAL_NAME).ToList();
                }
                return modle;
            });
        }

        [HttpPost]
        [Route("Sign")]
        public JsonActionResult<bool> Sign([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                // Keyword must hold the survey id as a Guid string, or the Guid constructor throws
                // a FormatException.
                var ID = new Guid(filter.Keyword);
                var survey = GetEntity<T_CM_EQUIPMENT_DEMAND_SURVEY>(e => e.ID == ID);
                // Signing moves the survey straight to Archived, and the change is saved in the
                // commit below.
                survey.STATUS = PFStandardStatus.Archived;

                // Parameter1 is optional. When it is absent, the lookup below uses Guid.Empty.
                var originalTaskId = Guid.Empty;
                if (!string.IsNullOrEmpty(filter.Parameter1))
                    originalTaskId = new Guid(filter.Parameter1);

                // The current user gets a one-day follow-up task linked to the survey id, with an
                // empty type code and 2 as the numeric argument.
                var taskRead = NotificationTaskService.InsertUserNoticeTaskModel("跟踪应急装备采买过程，购买后更新“应急物资库”的信息", ID, survey.ORG_ID, AppContext.CurrentSession.UserID.Value, AppContext.CurrentSession.UserName, DateTime.Now, DateTime.Now.AddDays(1), 2, "");
                var task = NotificationTaskService.GetEntityTask(originalTaskId);

                // The archived survey, the original task and the new follow-up task are saved in
                // one commit, each only if it is not null.
                UnifiedCommit(() =>
                {
                    if (survey != null) UpdateEntityNoCommit(survey);
                    if (task != null) UpdateEntityNoCommit(task);
                    if (taskRead != null) UpdateEntityNoCommit(taskRead);
                });
                return true;
            });
        }


    }
}
