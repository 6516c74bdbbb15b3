/*
 * Pre-creates spare serial codes in T_PF_CODE_RULE_SERIAL with STATUS 0, so that
 * PFCodeRuleService.NewGenSerial can hand them out before it builds new ones. RunBatch and
 * GenSerial both load code rules, call Generate for each rule and commit once at the end, so all
 * rows added by Generate are saved together. SerialCheck removes spare rows whose SERIAL_DATE is
 * not today's date.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 编码规则流水服务：按编码规则（前缀 + 日期 + 流水号）预生成未占用（状态 0）的流水号，
    /// 供 PFCodeRuleService.NewGenSerial 先行取用
    /// </summary>
    public class PFCodeRuleSerialService : DomainServiceBase, IPFCodeRuleSerialService
    {
        /// <summary>
        /// 批量运行时每个规则预生成的个数
        /// </summary>
        private const int BatchCount = 10;

        private readonly ICommonService commonService;

        public PFCodeRuleSerialService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        public bool RunBatch()
        {
            var rules = commonService.GetEntities<T_PF_CODE_RULE>(t => true, new BaseFilter(), false).ToList();
            rules.ForEach(rule => Generate(rule, BatchCount));
            commonService.Commit();
            return true;
        }

        public bool GenSerial(KeywordFilter filter)
        {
            // The count comes from the filter's Keyword. A count of zero or less returns false and
            // adds nothing.
            var count = LibUtils.ToInt(filter.Keyword);
            if (count <= 0)
                return false;
            var rules = commonService.GetEntities<T_PF_CODE_RULE>(t => true, new BaseFilter(filter.OrgId), false).ToList();
            rules.ForEach(rule => Generate(rule, count));
            commonService.Commit();
            return true;
        }

        public void SerialCheck()
        {
            var today = DateTime.Now.ToString("yyyyMMdd");
            // Only unused rows are removed. Rows with STATUS 1 stay whatever their date.
            commonService.DeleteEntityNoCommit<T_PF_CODE_RULE_SERIAL>(t => t.STATUS == 0 && t.SERIAL_DATE != today, true);
            commonService.Commit();
        }

        /// <summary>
        /// 接着同类型同前缀的已有流水号生成 count 个未占用的流水号
        /// </summary>
        private void Generate(T_PF_CODE_RULE rule, int count)
        {
            // The head is the prefix plus the current time in the rule's DATE_FORMAT, or yyyyMMdd
            // when that is empty. used is the highest numeric suffix among same-type codes with
            // this head, and a suffix that does not parse counts as 0. Example: codes ending 0007
            // and 0012, with SERIAL_LEN 4 and count 3, give suffixes 0013, 0014 and 0015. PadLeft
            // never shortens, so 10000 stays five digits.
            var head = (rule.PREFIX ?? string.Empty) + DateTime.Now.ToString(string.IsNullOrEmpty(rule.DATE_FORMAT) ? "yyyyMMdd" : rule.DATE_FORMAT);
            var length = rule.SERIAL_LEN > 0 ? rule.SERIAL_LEN : 4;
            var used = commonService.GetEntities<T_PF_CODE_RULE_SERIAL>(t => t.CODE_TYPE == rule.CODE_TYPE && t.SERIAL.StartsWith(head), new BaseFilter(rule.ORG_ID), false)
                .Select(t => int.TryParse(t.SERIAL.Substring(head.Length), out var n) ? n : 0).DefaultIfEmpty(0).Max();
            for (var i = 1; i <= count; i++)
                commonService.AddEntityNoCommit(new T_PF_CODE_RULE_SERIAL
                {
                    ORG_ID = rule.ORG_ID,
                    CODE_TYPE = rule.CODE_TYPE,
                    SERIAL = head + (used + i).ToString().PadLeft(length, '0'),
                    SERIAL_DATE = DateTime.Now.ToString("yyyyMMdd"),
                    STATUS = 0
                });
        }
    }
}
