/*
 * Hands out one or more codes for a code type. It takes spare STATUS 0 rows from
 * T_PF_CODE_RULE_SERIAL first and builds the rest from the code rule. Both the taken rows and the
 * new rows are saved with STATUS 1 in one commit. The codes are returned joined by commas, spare
 * ones first.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 编码规则服务：编码 = 规则前缀 + 日期（规则的格式，默认 yyyyMMdd）+ 流水号（规则的位数，默认 4）；
    /// 生成的编码记入流水表（T_PF_CODE_RULE_SERIAL，状态 1 预占用），流水号接着同类型同前缀的已有编码
    /// </summary>
    public class PFCodeRuleService : DomainServiceBase, IPFCodeRuleService
    {
        private readonly ICommonService commonService;

        public PFCodeRuleService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        public string NewGenSerial(SystemCodeFilter filter)
        {
            var codeType = filter.CodeType;
            // 先取预先生成、未占用（状态 0）的流水号，不够的按规则生成
            var count = Math.Max(filter.Count, 1);
            // Spare codes are taken in ascending SERIAL string order.
            var reserved = commonService.Query<T_PF_CODE_RULE_SERIAL>(t => t.CODE_TYPE == codeType && t.STATUS == 0, new BaseFilter(filter.OrgId), false)
                .OrderBy(t => t.SERIAL).Take(count).ToList();
            foreach (var serial in reserved)
            {
                serial.STATUS = 1;
                commonService.UpdateEntityNoCommit(serial);
            }
            if (reserved.Count == count)
            {
                commonService.Commit();
                return string.Join(",", reserved.Select(t => t.SERIAL));
            }
            // A missing rule still works: it means no prefix, a yyyyMMdd date and 4 digits.
            var rule = commonService.GetEntity<T_PF_CODE_RULE>(t => t.CODE_TYPE == codeType, new BaseFilter(filter.OrgId));
            var head = (rule?.PREFIX ?? string.Empty) + DateTime.Now.ToString(string.IsNullOrEmpty(rule?.DATE_FORMAT) ? "yyyyMMdd" : rule.DATE_FORMAT);
            var length = rule != null && rule.SERIAL_LEN > 0 ? rule.SERIAL_LEN : 4;
            // The highest suffix includes the spare rows just taken when they share this head, so
            // new codes continue after them. Example: count 5 with 2 spare codes and a highest
            // suffix of 0012 adds 0013, 0014 and 0015.
            var used = commonService.GetEntities<T_PF_CODE_RULE_SERIAL>(t => t.CODE_TYPE == codeType && t.SERIAL.StartsWith(head), new BaseFilter(filter.OrgId), false)
                .Select(t => int.TryParse(t.SERIAL.Substring(head.Length), out var n) ? n : 0).DefaultIfEmpty(0).Max();
            var codes = reserved.Select(t => t.SERIAL).ToList();
            for (var i = 1; i <= count - reserved.Count; i++)
            {
                var code = head + (used + i).ToString().PadLeft(length, '0');
                codes.Add(code);
                commonService.AddEntityNoCommit(new T_PF_CODE_RULE_SERIAL { ORG_ID = filter.OrgId, CODE_TYPE = codeType, SERIAL = code, STATUS = 1 });
            }
            commonService.Commit();
            return string.Join(",", codes);
        }
    }
}
