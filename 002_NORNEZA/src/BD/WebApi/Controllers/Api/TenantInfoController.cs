/*
 * Serves tenant lookups: it resolves a request domain to its tenant and organization tree, lists
 * enabled tenants, and returns database connection strings encrypted with a caller key, which are
 * also written to Redis. Every action runs its body inside SafeExecute. Connection choice follows
 * the Env app setting throughout: the value "1" picks the WAN connection column, and any other
 * value picks the plain one. Each filter these actions build sets IgnoreOrgRule.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using System.Collections.Generic;
using NORNEZA.BaseData.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities.OP;
using System.Data;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Migrations;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Infrastructure.Core.Utils;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BD.WebApi.Controllers.Api
{
    /// <summary>
    /// 企业信息
    /// </summary>
    [Route("api/OP/TenantInfo")]
    public class TenantInfoController : CommonApiController
    {

     
        /// <summary>
        /// 根据企业域名获取企业信息和企业组织
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetOrgList")]
        public JsonActionResult<dynamic> GetOrgList([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // An ExpandoObject lets Data and Tenant be attached only when a domain is given;
                // an empty Parameter10 returns an object with neither member.
                dynamic result = new System.Dynamic.ExpandoObject();
                if (!string.IsNullOrEmpty(filter.Parameter10))
                {
                    #region 根据企业域名获取企业信息
                    var tenantFilter = new BaseFilter();
                    tenantFilter.IgnoreOrgRule = true;
                    // The navigation path loads the tenant and its database record along with the
                    // domain; the two checks below guard those navigations before they are read.
                    var tenantDomain = GetEntity<T_OP_TENANT_DOMAIN>(i => i.DOMAIN_NAME == filter.Parameter10, "Nav_Tenant.Nav_TenantDB");
                    if (tenantDomain == null) ThrowError("020027", filter.Parameter10);
                    if (tenantDomain.Nav_Tenant == null) ThrowError("020026");

                    // dbConn stays empty when the tenant has no database record, and the tree
                    // branch then opens its context on an empty connection string.
                    var dbConn = string.Empty;
                    var tenantDb = tenantDomain.Nav_Tenant.Nav_TenantDB;
                    if (tenantDb != null)
                    {
                        dbConn = tenantDb.DB_CONN;
                        // With Env "1" the WAN column replaces the plain connection; a missing
                        // setting or any other value keeps DB_CONN.
                        if (ConfigurationManager.AppSettings["Env"] == 1.ToString())
                        {
                            dbConn = tenantDb.DB_CONN_WAN;
                        }
                    }

                    #endregion
                    #region 获取企业组织
                    // int.Parse throws on null or non-numeric text, so callers must send
                    // Parameter11 as a number; 0 selects the tenant-database tree, and any other
                    // number selects the local query.
                    if (int.Parse(filter.Parameter11) == 0) //0 返回树形结构
                    {
                        IEnumerable<TreeNode<T_FM_ORGANIZATION>> allData = null;

                        // Limits the loaded columns to those needed to build and label the tree.
                        tenantFilter.SelectField = new string[] { "CODE", "TENANT_CODE", "NAME", "PARENT_ID", "ORG_ID", "ID" };
                        // The context targets the tenant's own database and is disposed once the
                        // tree is built; the flat list from the out parameter is discarded.
                        using (var migrationContext = new MigrationContext(dbConn))
                        {
                            allData = migrationContext.GetTreeOrderEntities<T_FM_ORGANIZATION>(x => x.ORG_ID == tenantDomain.TENANT_ID, tenantFilter, null, out List<T_FM_ORGANIZATION> _);
                        }


                        // Keeps only top-level nodes whose ID equals the tenant ID, so the
                        // tenant's own organization is the root that is returned.
                        result.Data = allData.Where(x => x.Node.ID == tenantDomain.TENANT_ID);
                    }
                    else
                    {
                        // This branch ignores dbConn and queries through the controller's own
                        // context, with no condition and the full column set.
                        var allData = GetTreeOrderEntities<T_FM_ORGANIZATION>(null, tenantFilter);

                        result.Data = allData.Where(x => x.Node.ID == tenantDomain.TENANT_ID);
                    }

                    #endregion
                    #region 该域名的企业信息
                    result.Tenant = tenantDomain.Nav_Tenant.CODE;
                    #endregion
                }
                return result;
            });
            
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_TENANT>> Entities([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Only tenants whose ENABLE_STATUS is _0ENABLE are returned, read through the
                // Redis-backed helper with the posted filter.
                IEnumerable<T_OP_TENANT> list = GetEntitiesByRedis<T_OP_TENANT>(i => i.ENABLE_STATUS == ENABLE_STATUS._0ENABLE, filter);

                return list;
            });
        }

        /// <summary>
        /// 获取企业数据库连接并写入缓存
        /// </summary>
        /// <param name="code">企业编码</param>
        /// <param name="deskey">加密使用</param>
        /// <param name="tenantKey">缓存键前缀</param>
        /// <returns></returns>
        [HttpGet, Route("GetDbConn")]
        public JsonActionResult<string> GetDbConn(string code, string deskey, string tenantKey)
        {
            return SafeExecute(() =>
            {
                var tenantFilter = new BaseFilter();
                tenantFilter.IgnoreOrgRule = true;
                var dbConn = string.Empty;
                //根据企业编码获取企业
                var t = GetEntity<T_OP_TENANT>(t => t.CODE == code);
                // An unknown code or an empty deskey skips encryption and caching, and the action
                // returns an empty string.
                if (t != null && !string.IsNullOrEmpty(deskey))
                {
                    // The connection record is fetched by the tenant's DB_CONN_ID converted to a
                    // string.
                    var tenantDb = GetEntity<T_OP_TENANT_DB_CONN>(t.DB_CONN_ID.ToString());
                    dbConn = EncryptHelper.AesEncrypt(tenantDb?.DB_CONN, deskey);
                    if (ConfigurationManager.AppSettings["Env"] == 1.ToString())
                    {
                        dbConn = EncryptHelper.AesEncrypt(tenantDb?.DB_CONN_WAN, deskey);
                    }
                    // The cache key joins prefix, code and environment; tenantKey "T_", code "A01"
                    // and Env "1" give "T_A01_1".
                    var key= tenantKey + code + "_" + ConfigurationManager.AppSettings["Env"];
                    // Waiting blocks until the Redis write finishes, so the value is cached before
                    // the response is sent.
                    CsRedisManager.StringSetAsync(key, dbConn).Wait();
                }
                return dbConn;
            });
        }

        /// <summary>
        /// 获取全部企业的连接并写入缓存
        /// </summary>
        /// <param name="deskey">加密使用</param>
        /// <returns></returns>
        [HttpGet, Route("GetAllDbConn")]
        public JsonActionResult<List<string>> GetAllDbConn(string deskey)
        {
            return SafeExecute(() =>
            {
                var tenantFilter = new BaseFilter();
                // Only the two connection columns are loaded, since nothing else from each record
                // is used.
                tenantFilter.SelectField = new string[] { "DB_CONN", "DB_CONN_WAN" };

                tenantFilter.IgnoreOrgRule = true;
                var dbConn = new List<string>();
                var tenantDb = GetEntities<T_OP_TENANT_DB_CONN>(null, tenantFilter);
                if (tenantDb != null && tenantDb.Any())
                {
                    // The list has one encrypted string per record, in query order.
                    dbConn = tenantDb.Select(i => EncryptHelper.AesEncrypt(i.DB_CONN, deskey)).ToList();
                    if (ConfigurationManager.AppSettings["Env"] == 1.ToString())
                    {
                        dbConn = tenantDb.Select(i => EncryptHelper.AesEncrypt(i.DB_CONN_WAN, deskey)).ToList();
                    }
                    // The key is built from the TenantConnKey setting; "Conn" with Env "0" gives
                    // "Conn_All_0".
                    var key = ConfigurationManager.AppSettings["TenantConnKey"] + "_All_" + ConfigurationManager.AppSettings["Env"];
                    CsRedisManager.StringSetAsync(key, dbConn).Wait();
                }
                // When no record exists the empty list is returned and nothing is written to the
                // cache.
                return dbConn;
            });
        }
    }
}
