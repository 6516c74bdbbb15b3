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
    }
}
