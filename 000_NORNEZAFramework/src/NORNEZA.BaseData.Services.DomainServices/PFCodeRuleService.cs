using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 编码规则服务
    /// </summary>
    public class PFCodeRuleService : DomainServiceBase, IPFCodeRuleService
    {
        /// <summary>
        /// 按编码类型与组织逐日流水：yyyyMMdd + 4 位序号
        /// </summary>
        public string NewGenSerial(SystemCodeFilter filter)
        {
            var common = ServiceLocator.Instance.GetService<ICommonService>();
            var day = DateTime.Now.ToString("yyyyMMdd");
            var orgId = filter.OrgId;
            var serial = common.GetEntity<T_PF_CODE_RULE_SERIAL>(t => t.CODE_TYPE == filter.CodeType && t.ORG_ID == orgId && t.SERIAL_DATE == day, null)
                ?? new T_PF_CODE_RULE_SERIAL { ID = Guid.NewGuid(), CODE_TYPE = filter.CodeType, ORG_ID = orgId, SERIAL_DATE = day };
            var codes = new List<string>();
            for (var i = 0; i < Math.Max(filter.Count, 1); i++)
                codes.Add(day + (++serial.SERIAL).ToString().PadLeft(4, '0'));
            common.UpdateEntityNoCommit(serial);
            common.Commit();
            return string.Join(",", codes);
        }

        private readonly ICommonService commonService;


        public PFCodeRuleService(ICommonService commonService)
        {
            this.commonService = commonService;
        }
    }
}
