using NORNEZA.BaseData.Domain.ApiModel.Flow;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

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
    }
}
