using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.Flow;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 流程服务
    /// </summary>
    public interface IPFFlowService : IDomainService
    {
        /// <summary>
        /// 流程模板：Keyword 为模板主键；不存在时报错
        /// </summary>
        FlowSchemeResponse GetFlowScheme(KeywordFilter filter);

        /// <summary>
        /// 发送流程：按模板为业务数据（T，须存在）建流程实例，停在第一个节点（模板无节点时即完成）；
        /// action 的变更一并提交
        /// </summary>
        bool SendFlow<T>(SendFlowParam param, Action<NORNEZA.BaseData.Domain.Entities.T_PF_FLOW_INSTANCE> action) where T : MesEntityBase, new();

        /// <summary>
        /// 流程实例与其模板：Keyword 为实例主键；不存在时报错
        /// </summary>
        FlowResponse GetFlow(KeywordFilter filter);

        /// <summary>
        /// 审批当前节点：同意到下一节点（末节点后完成），不同意结束，驳回到指定或上一节点；记录操作历史
        /// </summary>
        bool PermitFlowSimple(PermitFlowParam param);

        /// <summary>
        /// 流程实例的一页，新的在前；Keyword 为业务数据主键时只取它的实例
        /// </summary>
        QueryFlowInstanceResult QueryFlowInstance(KeywordPageFilter pageFilter);
    }
}
