/*
 * Handles emergency response estimates: saving an estimate with its child lists, per-user sign-in,
 * a back-out call passed to the approval callback service, and loading one estimate for display.
 * FullUpdate strips each navigation collection off the entity and validates more fields when the
 * status is 上下文发起. In that case it also builds sign-in notification tasks for the distinct
 * estimators. Sign marks the caller's unsigned estimator row as signed. The call that finds only
 * that one row still unsigned moves the estimate to 提交 and starts the CM023 approval, while
 * earlier calls just save the signature and the caller's task.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    /// <summary>
    /// 应急响应评估
    /// </summary>
    [Route("api/CM/CMRspEstimate")]
    public class CMRspEstimateController : AuthorizeApiController<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE>
    {
        /// <summary>
        /// 审批控制
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }

        /// <summary>
        /// 审批数据回调
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// 任务项
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// 用户信息
        /// </summary>
        private NORNEZA.BaseData.Domain.IServices.FM.IFMUserService UserService { get; set; }


        /// <summary>
        /// 构造函数
        /// </summary>
        public CMRspEstimateController(
            IFMFlowPermitService mFlowPermitService,
            IPFApproveCallBackService approveCallBackService,
            IFMNotificationTaskService notificationTaskService,
            IFMUserService userService)
        {
            MFlowPermitService = mFlowPermitService;

            ApproveCallBackService = approveCallBackService;

            NotificationTaskService = notificationTaskService;

            UserService = userService;
        }

        #region 整体保存

        /// <summary>
        /// 整体保存
        /// </summary>
        /// <param name="entity">对象</param>
        /// <exception cref="Exception">异常</exception>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE entity)
        {
            // Child collections are captured and cleared from the entity, so the entity update is
            // written alone and each list goes through its own batch save.
            return SafeExecute(() =>
            {
                //提取关联数据
                ICollection<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE_ESTIMATE_USER> ListEstimate = entity.Nav_ListEstimate;
                entity.Nav_ListEstimate = null;
                ICollection<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE_CONDITIONS> ListRspConditions = entity.Nav_ListRspConditions;
                entity.Nav_ListRspConditions = null;

                if (string.IsNullOrEmpty(entity.EVENT_NAME))
                    throw new Exception("请填写事故/事件名称!");

                // Only the 上下文发起 status requires report department, response level, at least one
                // estimator, training level and a result on every condition row. Other statuses
                // need just the event name checked above.
                if (entity.STATUS == PFStandardStatus.上下文发起)
                {
                    if (!entity.DEPARTMENT_ID_REPORT.HasValue)
                        throw new Exception("请选择事故/事件单位!");

                    if (!entity.RSP_LEVEL.HasValue)
                        throw new Exception("请选择响应级别!");

                    if (ListEstimate == null || !ListEstimate.Any())
                        throw new Exception("请选择评估人员!");

                    if (!entity.RSP_TRAINING_LEVEL.HasValue)
                        throw new Exception("请选择培训水平!");

                    if (ListRspConditions != null && ListRspConditions.Any())
                    {
                        // RowIndex counts from 1 in list order, so a missing result on the third
                        // condition reports row 3.
                        int RowIndex = 1;
                        foreach (var item in ListRspConditions)
                        {
                            // The condition's navigation reference is cleared before the batch
                            // save; this happens only inside the 上下文发起 branch.
                            item.Nav_RspEstimateCondition = null;
                            if (!item.RSP_CONDITION_STATUS.HasValue)
                            {
                                throw new Exception("请选择应急响应情况结果，行：" + RowIndex.ToString() + "!");
                            }
                            RowIndex++;
                        }
                    }
                }

                ICollection<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE_EVENT_KIND> ListEventKind = entity.Nav_ListEventKind;
                entity.Nav_ListEventKind = null;
                ICollection<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE_JOIN_USER> ListJoin = entity.Nav_ListJoin;
                entity.Nav_ListJoin = null;
                // Linked user objects on join and estimator rows are cleared, so only the row
                // objects themselves are handed to the batch saves.
                if (ListJoin != null && ListJoin.Any())
                {
                    foreach (var e in ListJoin)
                    {
                        e.Nav_User = null;
                    }
                }
                if (ListEstimate != null && ListEstimate.Any())
                {
                    foreach (var u in ListEstimate)
                    {
                        u.Nav_User = null;
                    }
                }

                List<T_FM_NOTIFICATION_TASK> listTask = null;
                if (entity.STATUS == PFStandardStatus.上下文发起)
                {
                    // ListEstimate cannot be null or empty here, because the same status check
                    // above throws in that case.
                    List<Guid> listUserID = ListEstimate.Select(e => e.USER_ID).ToList();

                    IEnumerable<NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER> users = GetEntities<NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER>(e => listUserID.Contains(e.ID));

                    List<Guid> UserIDs = new List<Guid>();

                    List<string> Names = new List<string>();
                    // Users are de-duplicated by ID, with UserIDs and Names appended together so
                    // the name at each index belongs to the ID at the same index. Estimator IDs
                    // that match no user get no task.
                    foreach (NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER user in users)
                    {
                        if (UserIDs.Contains(user.ID))
                        {
                            //防止重复
                        }
                        else
                        {
                            UserIDs.Add(user.ID);
                            Names.Add(user.NAME);
                        }
                    }
                    
                    //生成用户任务链接
                    Guid? ObjectID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                    // A sign-in task list is built for the listed users, running from now until
                    // one day later, linked to the estimate ID and the CM023_SHOWPRINT page, with
                    // the session user passed as the last argument. The tasks are only saved in
                    // the commit below.
                    listTask = NotificationTaskService.InsertUserNoticeTaskModels("应急响应评估签到", entity.ID,
                                                                                 entity.ORG_ID, UserIDs,
                                                                                 Names, DateTime.Now,
                                                                                 DateTime.Now.AddDays(1), 0, "CM023_SHOWPRINT", ObjectID);

                    // The initiator's own row is pre-signed only when they are among the
                    // estimators and there is more than one. For example, with three estimators
                    // including the initiator, two rows stay unsigned, while a sole estimator who
                    // is also the initiator must still sign.
                    if (ObjectID.HasValue && UserIDs.Contains(ObjectID.Value) && ListEstimate.Count > 1)
                    {
                        foreach (var e in ListEstimate)
                        {
                            if (e.USER_ID == ObjectID.Value)
                            {
                                e.ISSIGN = true;
                                break;
                            }
                        }
                    }
                }

                // The estimate, every non-empty child list and the new tasks are queued with
                // no-commit calls inside one UnifiedCommit block.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);

                    if (ListEstimate != null && ListEstimate.Any()) BantchSaveEntityNoCommit(ListEstimate);
                    if (ListRspConditions != null && ListRspConditions.Any()) BantchSaveEntityNoCommit(ListRspConditions);

                    if (ListEventKind != null && ListEventKind.Any()) BantchSaveEntityNoCommit(ListEventKind);
                    if (ListJoin != null && ListJoin.Any()) BantchSaveEntityNoCommit(ListJoin);

                    if (listTask != null && listTask.Any()) BantchSaveEntityNoCommit(listTask);
                });

                return true;
            });
        }
        #endregion

        #region 查询事件类型树型

        /// <summary>
        /// 事件类型树型
        /// </summary>
        /// <param name="filter">参数</param>
        [HttpPost]
        [Route("GetEventKinds")]
        public JsonActionResult<List<T_CM_RSP_ESTIMATE_EVENT_KIND>> GetEventKinds([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<T_CM_RSP_ESTIMATE_EVENT_KIND> list = new List<T_CM_RSP_ESTIMATE_EVENT_KIND>();
                // Both IDs start as fresh random GUIDs, so a missing rule leaves a non-empty value
                // rather than Guid.Empty.
                Guid EventID = Guid.NewGuid();
                Guid ID = Guid.NewGuid();
                if (filter.FilterGroup.Rules != null && filter.FilterGroup.Rules.Any())
                {
                    foreach (FilterRule rule in filter.FilterGroup.Rules)
                    {
                        // EventID is taken only from a rule with a non-empty value, while an ID
                        // rule is parsed as given, so a malformed value makes the Guid constructor
                        // throw.
                        if ((rule.Field == "EventID") && !string.IsNullOrEmpty(rule.Value.ToString()))
                        {
                            EventID = new Guid(rule.Value.ToString());
                        }
                        else if (rule.Field == "ID")
                        {
                            ID = new Guid(rule.Value.ToString());
                        }
                    }
                }

                // Only a rule carrying Guid.Empty can make either value empty; in both outcomes
                // the list returned has no items.
                if (EventID == Guid.Empty || ID == Guid.Empty)
                {
                    //根节点为空，直接返回 
                    return list;
                }

                return list;
            });
        }
        #endregion

        #region 审批操作

        #region 操作(确认)

        /// <summary>
        /// 操作,若非终审，只签到，不写操作时间，也不激活
        /// </summary>
        /// <remarks >
        /// <paramref name="filter.Keyword"/> 应急响应评估ID
        /// <paramref name="filter.Parameter1"/> 通知任务ID
        /// </remarks>
        [HttpPost]
        [Route("Sign")]
        public JsonActionResult<bool> Sign([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // filter.Keyword must hold the estimate ID as a GUID string; a malformed value
                // makes the constructor throw.
                Guid ESTIMATE_ID = new Guid(filter.Keyword);

                //获取自己的确认ID进行签名
                var Signs = GetEntities<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE_ESTIMATE_USER>(e => e.ESTIMATE_ID == ESTIMATE_ID &&
                       e.ISSIGN == false);

                // Signs holds every still-unsigned estimator row for this estimate, not just the
                // caller's, and its size decides below whether this is the last signature.
                if (Signs == null || !Signs.Any())
                {
                    throw new Exception("获取确认信息失败！");
                }

                Guid NOTICE_TASK_ID = Guid.Empty;
                // A missing Parameter1 leaves the task ID as Guid.Empty, which is then passed on
                // to the task lookup or the approval call.
                if (!string.IsNullOrEmpty(filter.Parameter1))
                    NOTICE_TASK_ID = new Guid(filter.Parameter1);

                Guid? loginID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                var loginSign = Signs.FirstOrDefault(e => e.USER_ID == loginID);
                // A caller with no unsigned row of their own, including one who has already
                // signed, is rejected here.
                if (loginSign == null)
                {
                    throw new Exception("暂未获取到您未确认的信息！");
                }
                loginSign.ISSIGN = true;
                loginSign.MODIFIER_ID = loginID;
                loginSign.MODIFY_TIME = DateTime.Now;

                bool IsLastSign = false;
                // The count is taken before any save. With rows A and B unsigned, the first signer
                // sees 2 and only saves, while the second sees 1 and triggers approval.
                if (Signs.Count() == 1)
                {
                    IsLastSign = true;
                }

                if (IsLastSign)
                {
                    NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE entity = GetEntity<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE>(ESTIMATE_ID);
                    // The last signature submits the estimate and assigns a new approval ID, which
                    // is also passed to InsertApprove.
                    entity.STATUS = PFStandardStatus.提交;
                    entity.APPROVE_ID = Guid.NewGuid();

                    // The approval code is XYPG followed by the 14-digit local timestamp. The
                    // condition is the numeric value of RSP_LEVEL, so a level whose underlying
                    // value is 2 gives "2".
                    string ApproveCode = "XYPG" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    string Condition = ((int)entity.RSP_LEVEL.Value).ToString();

                    //进入审批界面
                    MFlowPermitService.InsertApprove(ApproveCode, "CM023", Condition,
                        entity.ID, "CM023_SHOWPRINT", NOTICE_TASK_ID,
                         true, () =>
                         {
                             // In this branch the entity and the signed row are saved through the
                             // callback handed to InsertApprove, not through UnifiedCommit as in
                             // the other branch.
                             if (entity != null) UpdateEntityNoCommit(entity);
                             if (loginSign != null) UpdateEntityNoCommit(loginSign);
                         },
                         entity.APPROVE_ID, entity.USER_ID, null, null, null, "CM023_SHOWPRINT");
                }
                else
                {
                    // Non-final signers save their row and the task fetched by NOTICE_TASK_ID in
                    // one commit; the estimate itself is left unchanged.
                    T_FM_NOTIFICATION_TASK task = NotificationTaskService.GetEntityTask(NOTICE_TASK_ID, "", -1);

                    UnifiedCommit(() =>
                    {
                        if (loginSign != null) UpdateEntityNoCommit(loginSign);
                        if (task != null) UpdateEntityNoCommit(task);
                    });
                }

                return true;
            });
        }
        #endregion

        #region 回退操作
        /// <summary>
        /// 应急响应评估回退操作
        /// </summary>
        [HttpGet]
        [Route("EstimateBack")]
        public JsonActionResult<bool> EstimateBack(string id)
        {
            return SafeExecute(() =>
            {
                // Delegates to the approval callback service with this route string and the raw
                // id, and returns its result unchanged.
                return ApproveCallBackService.CallBack("CM/CMRspEstimate/EstimateBack", id);
            });
        }
        #endregion

        #endregion

        #region 上下文访问

        #region 指令单基本信息详情

        /// <summary>
        /// 指令单基本信息详情
        /// </summary>
        /// <param name="filter">参数</param>
        [HttpPost]
        [Route("GetOrder")]
        public JsonActionResult<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE> GetOrder([FromBody]KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The estimate is loaded from the filter, and its condition rows are re-sorted by
                // ROW_NO so they come back in row order.
                NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE data = GetEntity<NORNEZA.MS.Domain.Entities.CM.T_CM_RSP_ESTIMATE>(null, filter);

                if (data.Nav_ListRspConditions != null && data.Nav_ListRspConditions.Any())
                {
                    data.Nav_ListRspConditions = data.Nav_ListRspConditions.OrderBy(e => e.ROW_NO).ToList();
                }
                return data;
            });
        }
        #endregion
        #endregion
    }
}
