using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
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
        /// 编码：类型两位 + 日期 + 当日流水号四位；流水号按组织、类型、日期记在 T_PF_CODE_RULE_SERIAL
        /// </summary>
        public string NewGenSerial(SystemCodeFilter filter)
        {
            var date = DateTime.Now.ToString("yyyyMMdd");
            var count = filter.Count < 1 ? 1 : filter.Count;
            var serial = CommonService.GetEntity<T_PF_CODE_RULE_SERIAL>(t => t.CODE_TYPE == filter.CodeType && t.SERIAL_DATE == date, new BaseFilter(filter.OrgId));
            if (serial == null)
            {
                serial = new T_PF_CODE_RULE_SERIAL { ID = Guid.NewGuid(), ORG_ID = filter.OrgId, CODE_TYPE = filter.CodeType, SERIAL_DATE = date };
                CommonService.AddEntityNoCommit(serial);
            }
            var codes = new List<string>();
            for (var i = 0; i < count; i++)
                codes.Add(filter.CodeType.ToString("00") + date + (++serial.SERIAL).ToString("0000"));
            CommonService.UpdateEntityNoCommit(serial);
            CommonService.Commit();
            return string.Join(",", codes);
        }
    }
}
