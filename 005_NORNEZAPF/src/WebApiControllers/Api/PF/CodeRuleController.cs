/*
 * Exposes code-rule records through the shared list, paged, update and delete helpers, and adds
 * endpoints for generating codes and managing serial numbers. Code generation goes through the
 * injected IPFCodeRuleService. The batch, serial and check endpoints resolve
 * IPFCodeRuleSerialService from ServiceLocator on each request. ReleasePreUseSerial parses the
 * keyword into code-type and serial pairs and resets matching serial rows from status 1 to 0.
 * RedisTest writes a value to Redis and reads it back.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/CodeRule")]
    public class CodeRuleController : AuthorizeApiController<T_PF_CODE_RULE>
    {
        #region 服务定义
        private IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>
        /// The service arrives by constructor injection and is only used by GenSystemCode.
        /// </summary>
        public CodeRuleController(IPFCodeRuleService coderuleService)
        {
            this.CodeRuleService = coderuleService;
        }
        #endregion

        #region 自动生成示例代码
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_CODE_RULE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_CODE_RULE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_CODE_RULE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_CODE_RULE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_CODE_RULE entity)
        {
            return WitUpdate(entity);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_CODE_RULE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion

        /// <summary>
        /// 根据编码类型生成系统编码
        /// </summary>
        /// <param name="fiter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GenSystemCode")]
        public JsonActionResult<string> GenSystemCode([FromBody] SystemCodeFilter fiter)
        {
            return SafeExecute(() =>
            {
                // The generated code string from NewGenSerial becomes the response payload.
                return CodeRuleService.NewGenSerial(fiter);
            });
        }

        /// <summary>
        /// 开始运行
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Run")]
        public JsonActionResult<bool> Run([FromBody] SystemCodeFilter fiter)
        {
            return SafeExecute(() =>
            {
                // The serial service is looked up from ServiceLocator here rather than injected.
                var service = ServiceLocator.Instance.GetService<IPFCodeRuleSerialService>();
                return service.RunBatch();
            });
        }

        [HttpPost]
        [Route("GenSerial")]
        public JsonActionResult<bool> GenSerial([FromBody] KeywordFilter fiter)
        {
            return SafeExecute(() =>
            {
                var Service = ServiceLocator.Instance.GetService<IPFCodeRuleSerialService>();
                return Service.GenSerial(fiter);
            });
        }

        [HttpPost]
        [Route("Check")]
        public JsonActionResult<bool> Check([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var Service = ServiceLocator.Instance.GetService<IPFCodeRuleSerialService>();
                // SerialCheck returns nothing, so the endpoint reports true whenever it finishes
                // without throwing.
                Service.SerialCheck();
                return true;
            });
        }


        [HttpPost]
        [Route("ReleasePreUseSerial")]
        public JsonActionResult<bool> ReleasePreUseSerial([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The keyword format is "type:code,code;type:code". For example, "1:A01,A02;2:B01"
                // matches rows with CODE_TYPE 1 and SERIAL A01 or A02, or CODE_TYPE 2 and SERIAL
                // B01.
                if (string.IsNullOrEmpty(filter.Keyword))
                    return false;

                // The condition starts as false so each parsed segment can be OR-ed onto it. If no
                // segment parses, the query matches nothing.
                System.Linq.Expressions.Expression<Func<T_PF_CODE_RULE_SERIAL, bool>> cond = t => false;
                string[] tempArr = filter.Keyword.Split(';', StringSplitOptions.RemoveEmptyEntries);
                if (tempArr != null)
                {
                    foreach (var item in tempArr)
                    {
                        string[] values = item.Split(':', StringSplitOptions.RemoveEmptyEntries);
                        // Segments that do not split into exactly two parts, such as "3" or
                        // "1:a:b", are skipped.
                        if (values != null && values.Length == 2)
                        {
                            int codeRuleType = LibUtils.ToInt(values[0]);
                            var codes = values[1].Split(',',StringSplitOptions.RemoveEmptyEntries).ToList();
                            // codeRuleType and codes are declared inside the loop, so each OR-ed
                            // clause captures its own segment's values.
                            cond = cond.Or(t => t.CODE_TYPE == codeRuleType && codes.Contains(t.SERIAL));
                        }
                    }
                }

                // The lookup is limited to the posted organisation, with OrgType Current.
                var filter2 = new BaseFilter(filter.OrgId);
                filter2.OrgType = FilterOrgTypeEnum.Current;
                var list = GetEntities<T_PF_CODE_RULE_SERIAL>(cond,filter2).ToList();
                if (list.Any())
                {
                    list.ForEach(t => {
                        // Only rows in status 1 are moved back to 0. Rows in other statuses are
                        // left unchanged but are still included in the batch update.
                        if (t.STATUS == 1)
                            t.STATUS = 0;
                    });
                    BantchUpdateEntity(list);
                }

                return true;
            });
        }

        [HttpPost]
        [Route("RedisTest")]
        public JsonActionResult<string> RedisTest([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The keyword is stored under a fixed key with no expiry and read straight back,
                // so the response shows what Redis returned.
                CsRedisManager.StringSet("aaa", filter.Keyword, -1);//-1为不过期
                return CsRedisManager.StringGet("aaa");
            });
        }
    }
}
