/*
 * Saves an urgent event together with its impact areas, risk types and contingency plans, lists
 * plans with their parent events, and picks the event to print. FullUpdate detaches the three
 * child collections from the event, requires each to be non-empty, links orphan children to the
 * event ID, and saves the event, children and any related notification task inside one
 * UnifiedCommit call. OrderPagedReport pages plans without their event, then loads those events in
 * one query, joins their names into display strings and attaches them. GetShowPrint looks up the
 * event either directly by the filter or through a plan ID.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    /// <summary>
    /// 应急事件
    /// </summary>
    [Route("api/CM/CMUrgentEvent")]
    public class CMUrgentEventController : AuthorizeApiController<T_CM_URGENT_EVENT>
    {
        /// <summary>
        /// 外出证审批
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        /// <summary>
        /// 审批回调
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// 调度消息
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMUserService UserService { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CMUrgentEventController(IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService, IFMNotificationTaskService notificationTaskService,IFMUserService userService)
        {
            // Each dependency comes from the caller of the constructor and is stored as-is; the
            // controller does not check them for null.
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            NotificationTaskService = notificationTaskService;
            UserService = userService;
        }

        /// <summary>
        /// 全更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]

        public JsonActionResult<bool> FullUpdate([FromBody] T_CM_URGENT_EVENT entity)
        {

            return SafeExecute(() =>
            {
                #region CM_URGENT_AREAR_INFLUENCE
                //新增时加载新建FID从nav导出先，不然后去有导出为零的将报错
                var ListArearInfluence = entity.Nav_ListArearInfluence;
                // The list is kept in a local and removed from the event so that updating the
                // event does not also carry the children; they are saved on their own in the
                // commit block below.
                entity.Nav_ListArearInfluence = null;
                if (ListArearInfluence == null || !ListArearInfluence.Any())
                {
                    throw new Exception("请选择预计影响范围！");
                }
                foreach (T_CM_URGENT_AREAR_INFLUENCE a in ListArearInfluence)
                {
                    // Only children without a parent ID are linked to this event; children that
                    // already have one keep it.
                    if (a.URGENT_EVENT_ID == Guid.Empty)
                    {
                        a.URGENT_EVENT_ID = entity.ID;
                    }
                }
                #endregion
                #region CM_URGENT_EVENT_RISK_TYPE
                //新增时加载新建FID从nav导出先，不然后去有导出为零的将报错
                var ListEventRiskType = entity.Nav_ListEventRiskType;
                entity.Nav_ListEventRiskType = null;
                if (ListEventRiskType == null || !ListEventRiskType.Any())
                {
                    throw new Exception("请选择风险类别！");
                }
                foreach (T_CM_URGENT_EVENT_RISK_TYPE r in ListEventRiskType)
                {
                    if (r.URGENT_EVENT_ID == Guid.Empty)
                    {
                        r.URGENT_EVENT_ID = entity.ID;
                    }
                }
                #endregion
                #region CM_URGENT_EVENT_CONTINGENCY_PLAN
                //新增时加载新建FID从nav导出先，不然后去有导出为零的将报错
                var ListEventContingencyPlan = entity.Nav_ListEventContingencyPlan;
                entity.Nav_ListEventContingencyPlan = null;
                if (ListEventContingencyPlan == null || !ListEventContingencyPlan.Any())
                {
                    throw new Exception("请填写预案信息！");
                }
                foreach (T_CM_URGENT_EVENT_CONTINGENCY_PLAN r in ListEventContingencyPlan)
                {
                    if (r.URGENT_EVENT_ID == Guid.Empty)
                    {
                        r.URGENT_EVENT_ID = entity.ID;
                    }
                }
                #endregion
                //基础数据不清空会无法保存
                foreach (T_CM_URGENT_AREAR_INFLUENCE item in ListArearInfluence)
                {
                    // The lookup rows are referenced only by foreign key here, so their loaded
                    // objects are dropped before saving the children.
                    item.Nav_CoverageInfluence = null;
                }
                foreach (T_CM_URGENT_EVENT_RISK_TYPE item in ListEventRiskType)
                {
                    item.Nav_RiskType = null;
                }
                //完成提交任务
                T_FM_NOTIFICATION_TASK taskEnd = null;
                if (entity.TaskID != Guid.Empty)
                {
                    // Only runs when the request carries a task ID; the task is fetched so it can
                    // be saved in the same commit as the event.
                    taskEnd = NotificationTaskService.GetEntityTask(entity.TaskID, "CM018_SHOWPRINT", -1);
                    // Only an empty source reference is filled in; a task that already points at
                    // data keeps it.
                    if (!taskEnd.SOURCE_DATA_ID.HasValue) taskEnd.SOURCE_DATA_ID = entity.ID;
                }

                //提交审批
                if (entity.ENABLE_STATUS == FMEnableStatusEnum.启用)
                {
                    //提交审批可用
                    foreach (T_CM_URGENT_EVENT_CONTINGENCY_PLAN item in ListEventContingencyPlan)
                    {
                        // Plans take on the event's status only when the event is being submitted
                        // as enabled; otherwise each plan keeps the status it arrived with.
                        item.ENABLE_STATUS = entity.ENABLE_STATUS;
                    }
                }
                // Every save inside uses a NoCommit method, so the event, its three child lists
                // and the task are all passed to this single UnifiedCommit call.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (ListArearInfluence != null && ListArearInfluence.Any()) BantchSaveEntityNoCommit(ListArearInfluence);
                    if (ListEventRiskType != null && ListEventRiskType.Any()) BantchSaveEntityNoCommit(ListEventRiskType);
                    if (ListEventContingencyPlan != null && ListEventContingencyPlan.Any()) BantchSaveEntityNoCommit(ListEventContingencyPlan);

                    if (taskEnd != null) UpdateEntityNoCommit(taskEnd);
                });

                return true;

            });

        }


        #region 列表

        /// <summary>
        /// 预案信息
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPagedReport")]

        public PagedActionResult<T_CM_URGENT_EVENT_CONTINGENCY_PLAN> OrderPagedReport([FromBody] KeywordPageFilter pageFilter)
        {

            return SafeGetPagedData<T_CM_URGENT_EVENT_CONTINGENCY_PLAN>(result =>
            {
                // The event navigation is removed from the paged query; events for the page are
                // loaded in one batch query below with more includes.
                pageFilter.Include.Remove("Nav_UrgentEvent");
                //去掉导航属性后续初始化下面内容
                pageFilter.Include.Remove("Nav_UrgentEvent.Nav_EventType");

                var res = GetOrderPageEntities<T_CM_URGENT_EVENT_CONTINGENCY_PLAN>(null, pageFilter);
                #region 初始化nav

                var lList = new List<T_CM_URGENT_EVENT>();
                if (res.Data != null && res.Data.Any())
                {
                    // Several plans can share one event, so IDs are made distinct before the
                    // lookup.
                    List<Guid> listPlanID = res.Data.Select(e => e.URGENT_EVENT_ID).Distinct().ToList();
                    lList = GetEntities<T_CM_URGENT_EVENT>(e => listPlanID.Contains(e.ID)
                    , null
                        , "Nav_EventType"
                        , "Nav_ListArearInfluence.Nav_CoverageInfluence"
                        , "Nav_ListEventRiskType.Nav_RiskType").ToList();

                    #region 赋值
                    foreach (var item in lList)
                    {
                        if (item.Nav_ListArearInfluence != null && item.Nav_ListArearInfluence.Any())
                        {
                            foreach (var ArearInfluence in item.Nav_ListArearInfluence)
                            {
                                // Starting from an empty value, names A and B build "，A" and then
                                // "，A，B"; the Substring call below removes the leading separator,
                                // giving "A，B".
                                item.AREARINFLUENCE = item.AREARINFLUENCE + "，" + ArearInfluence.Nav_CoverageInfluence.NAME;
                            }
                            item.AREARINFLUENCE = item.AREARINFLUENCE.Substring(1);
                        }

                        if (item.Nav_ListEventRiskType != null && item.Nav_ListEventRiskType.Any())
                        {
                            foreach (var eventRiskType in item.Nav_ListEventRiskType)
                            {
                                // Risk type names are joined the same way as the impact areas
                                // above.
                                item.RISKTYPE = item.RISKTYPE + "，" + eventRiskType.Nav_RiskType.NAME;
                            }
                            item.RISKTYPE = item.RISKTYPE.Substring(1);

                        }

                    }
                    #endregion
                    #region 方案给方案赋值父级
                    T_CM_URGENT_EVENT frist = null;
                    foreach (var item in res.Data)
                    {
                        // A linear search per plan; plans whose event was not found keep a null
                        // Nav_UrgentEvent.
                        frist = lList.FirstOrDefault(e => e.ID == item.URGENT_EVENT_ID);
                        if (frist != null)
                        {
                            item.Nav_UrgentEvent = frist;
                        }
                    }
                    #endregion
                    // Sorting happens after paging, so only rows within the current page are
                    // grouped by event type name and then by event ID, which keeps plans of the
                    // same event next to each other.
                    res.Data = res.Data.OrderBy(e => e.Nav_UrgentEvent.Nav_EventType.NAME).ThenBy(e => e.URGENT_EVENT_ID);
                }
                #endregion
                result.Data = res.Data;
                result.TotalCount = res.TotalCount;

            });

        }
        #endregion

        #region 列表打印

        /// <summary>
        /// 列表打印
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetShowPrint")]
        public JsonActionResult<T_CM_URGENT_EVENT> GetShowPrint([FromBody] KeywordFilter filter)
        {
            var ID = Guid.Empty;
            var PlanID = Guid.Empty;
            // Only the ID and PLANID rules are read here; any other rule stays in the filter.
            if (filter.FilterGroup.Rules.Count > 0)
            {
                foreach (var item in filter.FilterGroup.Rules)
                {
                    if (item.Field == "ID")
                    {
                        // The Guid(string) constructor throws FormatException when the rule value
                        // is not a valid GUID.
                        ID = new Guid(item.Value.ToString());
                    }
                    else if (item.Field == "PLANID")
                    {
                        PlanID = new Guid(item.Value.ToString());
                    }
                }
            }
            // Without a plan ID, the filter is used unchanged, so an ID rule still selects the
            // event directly.
            if (PlanID == Guid.Empty)
            {
                return WitEntity(null, filter);
            }
            else
            {


                // The rules are cleared so that the PLANID rule is not applied to the event query;
                // the plan's event ID replaces them.
                filter.FilterGroup.Rules.Clear();

                //查询预案表id
                var plan = GetEntity<T_CM_URGENT_EVENT_CONTINGENCY_PLAN>(PlanID);
                // Any ID read from the rules is overwritten by the event that the plan belongs to.
                ID = plan.URGENT_EVENT_ID;

                return WitEntity(e => e.ID == ID, filter);
            }


        }
        #endregion
    }
}
