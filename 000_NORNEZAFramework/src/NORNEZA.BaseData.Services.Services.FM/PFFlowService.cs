/*
 * Runs a linear approval flow in which a scheme stores its node names as a JSON string array and
 * an instance tracks its position as a zero-based index (ActivityNum) plus that node's name. Once
 * the index passes the last node, the name becomes the end node. Creating a flow and each decision
 * stage the instance together with one operation-history row and save both with a single Commit.
 * IsFinish is 0 while running, 1 after approval through the last node and 3 after a refusal, and
 * only running instances accept decisions.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.Flow;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using Newtonsoft.Json;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 流程服务
    /// </summary>
    public class PFFlowService : DomainServiceBase, IPFFlowService
    {
        private readonly ICommonService commonService;

        public PFFlowService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        public FlowSchemeResponse GetFlowScheme(KeywordFilter filter)
        {
            if (!Guid.TryParse(filter?.Keyword, out var id))
                throw new BusinessException("流程模板不存在：" + filter?.Keyword);
            var scheme = commonService.GetEntity<T_PF_FLOW_SCHEME>(t => t.ID == id, null)
                ?? throw new BusinessException("流程模板不存在：" + id);
            return new FlowSchemeResponse { Scheme = scheme };
        }

        public bool SendFlow<T>(SendFlowParam param, Action<T_PF_FLOW_INSTANCE> action) where T : MesEntityBase, new()
        {
            var scheme = commonService.GetEntity<T_PF_FLOW_SCHEME>(t => t.ID == param.FlowSchemeId, null)
                ?? throw new BusinessException("流程模板不存在：" + param.FlowSchemeId);
            if (commonService.GetEntity<T>(t => t.ID == param.EntityId, null) == null)
                throw new BusinessException("业务数据不存在：" + param.EntityId);
            // A scheme with no nodes yields an instance that is already finished at creation and
            // named with the end node.
            var nodes = Nodes(scheme);
            var instance = new T_PF_FLOW_INSTANCE
            {
                ORG_ID = param.OrgId,
                InstanceSchemeId = scheme.ID,
                Description = param.Description,
                EntityId = param.EntityId,
                EntityName = typeof(T).Name,
                ActivityNum = 0,
                ActivityName = nodes.Count > 0 ? nodes[0] : EndNode,
                IsFinish = nodes.Count > 0 ? 0 : 1,
            };
            commonService.AddEntityNoCommit(instance);
            commonService.AddEntityNoCommit(new T_PF_FLOW_INSTANCE_OPER_HIS { ORG_ID = param.OrgId, InstanceId = instance.ID, Content = "【创建】" + param.Description });
            // The callback runs after both rows are staged and before Commit, so anything it
            // stages on the same service is saved in that same commit.
            action?.Invoke(instance);
            commonService.Commit();
            return true;
        }

        public FlowResponse GetFlow(KeywordFilter filter)
        {
            if (!Guid.TryParse(filter?.Keyword, out var id))
                throw new BusinessException("流程不存在：" + filter?.Keyword);
            var instance = commonService.GetEntity<T_PF_FLOW_INSTANCE>(t => t.ID == id, null)
                ?? throw new BusinessException("流程不存在：" + id);
            return new FlowResponse { Instance = instance, Scheme = commonService.GetEntity<T_PF_FLOW_SCHEME>(t => t.ID == instance.InstanceSchemeId, null) };
        }

        public bool PermitFlowSimple(PermitFlowParam param)
        {
            var instance = commonService.GetEntity<T_PF_FLOW_INSTANCE>(t => t.ID == param.FlowId, null)
                ?? throw new BusinessException("流程不存在：" + param.FlowId);
            if (instance.IsFinish != 0)
                throw new BusinessException("流程已结束：" + instance.Description);
            // Nodes are re-read from the scheme on every decision. A missing scheme gives no
            // nodes, so an approval then finishes the flow at once.
            var nodes = Nodes(commonService.GetEntity<T_PF_FLOW_SCHEME>(t => t.ID == instance.InstanceSchemeId, null));
            var from = instance.ActivityName;
            string result;
            if (param.PermitStatus == 1)
            {
                // Refusal ends the flow with IsFinish 3 and keeps ActivityNum, so the name set
                // below stays on the current node.
                result = "不同意";
                instance.IsFinish = 3;
            }
            else if (param.PermitStatus == 2)
            {
                result = "驳回";
                // NodeRejectStep is one-based while ActivityNum is zero-based. With ActivityNum 3,
                // NodeRejectStep 2 moves back to index 1, while NodeRejectStep 5 gives 4, which is
                // past 3 and throws. Without NodeRejectStep the flow steps back one node, and from
                // index 0 the resulting -1 is clamped to 0.
                var step = param.NodeRejectStep.HasValue ? param.NodeRejectStep.Value - 1 : instance.ActivityNum - 1;
                if (step > instance.ActivityNum)
                    throw new BusinessException("只能驳回到已经过的节点：" + param.NodeRejectStep);
                instance.ActivityNum = Math.Max(step, 0);
            }
            else
            {
                result = "同意";
                // With nodes [A, B] and ActivityNum 1, approval makes the index 2, which reaches
                // the count, so IsFinish becomes 1 and the name below becomes the end node.
                instance.ActivityNum++;
                if (instance.ActivityNum >= nodes.Count)
                    instance.IsFinish = 1;
            }
            // This runs for every outcome so the name follows the index, and an index at or past
            // the node count maps to the end node.
            instance.ActivityName = instance.ActivityNum < nodes.Count ? nodes[instance.ActivityNum] : EndNode;
            commonService.UpdateEntityNoCommit(instance);
            // The history text names the node the decision was taken on, captured before the
            // update, followed by the outcome and the description.
            commonService.AddEntityNoCommit(new T_PF_FLOW_INSTANCE_OPER_HIS
            {
                ORG_ID = instance.ORG_ID,
                InstanceId = instance.ID,
                Content = "【" + from + "】【" + result + "】" + param.Description,
                CreateUserId = param.UserId,
                CreateUserName = param.UserName,
            });
            commonService.Commit();
            return true;
        }

        public QueryFlowInstanceResult QueryFlowInstance(KeywordPageFilter pageFilter)
        {
            System.Linq.Expressions.Expression<Func<T_PF_FLOW_INSTANCE, bool>> expression = null;
            // A keyword that is not a Guid leaves the predicate null, so every instance the filter
            // allows is listed.
            if (Guid.TryParse(pageFilter?.Keyword, out var entityId))
                expression = t => t.EntityId == entityId;
            var query = commonService.Query(expression, pageFilter, false).OrderByDescending(t => t.CREATE_TIME);
            var result = new QueryFlowInstanceResult { TotalCount = query.Count() };
            var page = (IQueryable<T_PF_FLOW_INSTANCE>)query;
            // The total was counted before paging. A null filter or a Limit of 0 returns every
            // row. A positive PageIndex takes precedence, so PageIndex 3 with Limit 10 skips 20
            // rows, and Start is used only when PageIndex is 0 or less.
            if (pageFilter != null && pageFilter.Limit > 0)
                page = page.Skip(pageFilter.PageIndex > 0 ? (pageFilter.PageIndex - 1) * pageFilter.Limit : pageFilter.Start).Take(pageFilter.Limit);
            result.Items = page.ToList();
            return result;
        }

        /// <summary>
        /// 流程走完后的节点名称
        /// </summary>
        private const string EndNode = "结束";

        /// <summary>
        /// 模板的节点名称（SchemeContent 为 JSON 字符串数组）
        /// </summary>
        private static List<string> Nodes(T_PF_FLOW_SCHEME scheme)
            => string.IsNullOrEmpty(scheme?.SchemeContent) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(scheme.SchemeContent);
    }
}
