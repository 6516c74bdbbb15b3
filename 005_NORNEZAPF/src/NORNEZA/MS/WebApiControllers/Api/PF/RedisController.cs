/*
 * Exposes POST endpoints over a Redis cache. They list and page the list keys tracked for an
 * organization, clear one tracked key, and store and read style and free-form values. The list
 * endpoints get a RedisManager from the service locator on each request and wrap every entry as a
 * RedisModel whose ID is the entry's Name. Clear removes the cache entry through CsRedisManager
 * and the tracking record through RedisManager. Style keys are "Style_" plus the keyword, and
 * value keys are the keyword followed by the org id.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.ApiModel.PF;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.MS.WebApiControllers.Api.PF
{
    [Route("api/PF/Redis")]
    public class RedisController : AuthorizeTreeApiController<T_PF_MENU>
    {
        #region CommonUse
        [Route("Entities")]

        [HttpPost]
        public JsonActionResult<List<RedisModel>> Entities([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var redisMgr = ServiceLocator.Instance.GetService<RedisManager>();

                // Every tracked entry is returned unfiltered and unpaged, with its Name as ID and
                // the entry itself kept in HashEntry.
                return redisMgr.GetListKeys(filter.GetOrgId()).Select(x => new RedisModel()
                {
                    ID = x.Name,
                    HashEntry = x
                }).ToList();

            });
        }

        [Route("Paged")]

        [HttpPost]
        public PagedActionResult<RedisModel> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeGetPagedData<RedisModel>(result =>
            {
                var redisMgr = ServiceLocator.Instance.GetService<RedisManager>();

                var allKeys = redisMgr.GetListKeys(pageFilter.GetOrgId());

                // Parameter1 filters key names by case-sensitive substring match; an empty or null
                // Parameter1 keeps all keys.
                if (!string.IsNullOrEmpty(pageFilter.Parameter1))
                {
                    var keyword = pageFilter.Parameter1;
                    allKeys = allKeys.Where(i => i.Name.ToString().Contains(keyword)).ToList();
                }

                // The total is counted after filtering but before paging. For example, 25 matches
                // with Start 20 and Limit 10 give TotalCount 25 and 5 rows.
                result.TotalCount = allKeys.Count;

                result.Data = allKeys.Skip(pageFilter.Start).Take(pageFilter.Limit).Select(x => new RedisModel()
                {
                    ID = x.Name,
                    HashEntry = x
                }).ToList();
            });
        }

        [Route("Clear")]

        [HttpPost]
        public JsonActionResult<bool> Clear([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var redisMgr = ServiceLocator.Instance.GetService<RedisManager>();

                // Only a keyword the manager tracks for this org is cleared; an unknown keyword
                // does nothing and still returns true.
                if (redisMgr.ExistsListKeys(filter.GetOrgId(), filter.Keyword))
                {
                    // The tracked name is resolved to the real cache key, which is deleted only if
                    // present; the tracking record is removed either way.
                    var key = redisMgr.GetListKey(filter.GetOrgId(), filter.Keyword);
                    if (CsRedisManager.KeyExists(key))
                    {
                        CsRedisManager.KeyDelete(key);
                    }

                    redisMgr.DeleteListKeys(filter.GetOrgId(), filter.Keyword);
                }

                return true;
            });
        }

        #endregion

        [Route("SetStyle")]

        [HttpPost]
        public JsonActionResult<bool> SetStyle([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(filter.Keyword))
                    ThrowError("020023");//缓存Key值不能为空！

                if (string.IsNullOrEmpty(filter.Parameter1))
                    ThrowError("020024");//缓存的风格值不能为空！

                var key = "Style_";
                // int.Parse throws on a non-numeric Parameter1 such as "abc", so only integer
                // styles are stored, and this case has no dedicated error code.
                var val = int.Parse(filter.Parameter1);

                return CsRedisManager.StringSet(key + filter.Keyword, val);
            });
        }

        [Route("GetStyle")]

        [HttpPost]
        public JsonActionResult<int> GetStyle([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // 0 is returned when no style has been stored for the keyword.
                var val = 0;
                if (string.IsNullOrEmpty(filter.Keyword))
                    ThrowError("020023");//缓存Key值不能为空！

                var key = "Style_";
                if (CsRedisManager.KeyExists(key + filter.Keyword))
                {
                    val = CsRedisManager.StringGet<int>(key + filter.Keyword);
                }

                return val;
            });
        }

        [Route("SetValue")]

        [HttpPost]
        public JsonActionResult<bool> SetValue([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The key is the keyword immediately followed by the OrgId text with no separator,
                // so the same keyword holds a separate value per org.
                CsRedisManager.StringSet(filter.Keyword + filter.OrgId.ToString(), filter.Parameter1);

                return true;
            });
        }

        [Route("GetValue")]

        [HttpPost]
        public JsonActionResult<string> GetValue([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Reads the key built the same way as in SetValue.
                return CsRedisManager.StringGet(filter.Keyword + filter.OrgId.ToString());
            });
        }
    }
}
