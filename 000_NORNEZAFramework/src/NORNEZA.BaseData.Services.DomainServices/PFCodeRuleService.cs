using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 编码规则服务
    /// </summary>
    public class PFCodeRuleService : DomainServiceBase, IPFCodeRuleService
    {
        public string NewGenSerial(SystemCodeFilter filter)
        {
            var count = Math.Max(filter.Count, 1);
            var serials = CommonService.Query<T_PF_CODE_RULE_SERIAL>(t => t.CODE_TYPE == filter.CodeType && t.STATUS == 0, new BaseFilter(filter.OrgId), false)
                .OrderBy(t => t.SERIAL).Take(count).ToList();
            if (serials.Count < count)
                throw new BusinessException("编码类型" + filter.CodeType + "的流水号不足");
            foreach (var serial in serials)
            {
                serial.STATUS = 1;
                CommonService.UpdateEntityNoCommit(serial);
            }
            return string.Join(",", serials.Select(t => t.SERIAL));
        }

        private readonly ICommonService commonService;


        public PFCodeRuleService(ICommonService commonService)
        {
            this.commonService = commonService;
        }
    }
}
