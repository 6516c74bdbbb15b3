/*
 * Manages billing rules and their versions: a rule points at its current version through
 * VERSION_ID, and each version points back through RULE_ID. Writes take two commits, first saving
 * the rows, then updating the rule to point at the version.
 */
using System;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.OP;
using System.Linq;
using NORNEZA.Infrastructure.EF;
using NORNEZA.BaseData.Domain.ApiModel.Platform;

namespace TALDAREN.OP.WebApi.Controllers.Api
{   /// <summary>
    /// 计费规则
    /// </summary>
    [Route("api/OP/OPBillingRule")]
    public class BillingRuleController : AuthorizeApiController<T_OP_BILLING_RULE>
    {
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<ResultModel> FullUpdate([FromBody] T_OP_BILLING_RULE entity)
        {
            return SafeExecute(() =>
            {   //计费规则版本
                // Requests with no version list, or with two or more versions, are rejected before
                // anything is saved.
                if(entity.Nav_Versions==null|| entity.Nav_Versions.Count!=1)
                { return new ResultModel() { IsSucceed = false,Msg= "计费规则版本必须且只能写一个" }; }
                var version = entity.Nav_Versions.FirstOrDefault();
                entity.Nav_Versions = null;
                version.RULE_ID = entity.ID;
                UnifiedCommit(() => { AddEntityNoCommit(entity); AddEntityNoCommit(version); });
                entity.VERSION_ID = version.ID;
                UnifiedCommit(() => { UpdateEntityNoCommit(entity); });
                return new ResultModel() { IsSucceed = true };
            });
        }

        [HttpPost]
        [Route("GetVersion")]
        public JsonActionResult<T_OP_BILLING_RULE_VERSION> GetVersion([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The rule ID comes from the value of the first filter rule, and the result is
                // null when no rule has that ID.
                Guid ruleId = Guid.Parse(filter.FilterGroup.Rules.FirstOrDefault()?.Value.ToString());
                var rules = GetEntity<T_OP_BILLING_RULE>(x => x.ID == ruleId, "Nav_Version")?.Nav_Version;
                return rules;
            });
        }
        [HttpPost]
        [Route("UpdateVersion")]
        public JsonActionResult<bool> UpdateVersion([FromBody] T_OP_BILLING_RULE_VERSION entity)
        {
            return SafeExecute(() =>
            {
                // A fresh ID means each call inserts a new version row rather than editing one: if
                // rule R is at V1, posting changes yields V2 and R then points to V2, while V1
                // stays stored.
                entity.ID = Guid.NewGuid();
                UnifiedCommit(() => { AddEntityNoCommit(entity); });
                var rule = GetEntity<T_OP_BILLING_RULE>(x => x.ID == entity.RULE_ID);
                rule.VERSION_ID = entity.ID;
                UnifiedCommit(() => { UpdateEntityNoCommit(rule); });
                return true;
            });
        }

        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                Guid ruleId = Guid.Parse(id);
                var rule = GetEntity<T_OP_BILLING_RULE>(id);
                // The rule's pointer is cleared and saved before its versions are deleted, so it
                // never refers to a removed version.
                rule.VERSION_ID = null;
                var versionIds = GetEntities<T_OP_BILLING_RULE_VERSION>(x => x.RULE_ID == ruleId, new BaseFilter()).Select(x => x.ID)?.ToList();
                UpdateEntity(rule);
                if (versionIds != null)
                {
                    BantchDeleteEntity<T_OP_BILLING_RULE_VERSION>(versionIds);
                }
                // The rule itself is deleted last, after every version carrying its ID.
                DeleteEntity<T_OP_BILLING_RULE>(id);
                return true;
            });
        }
    }
}
