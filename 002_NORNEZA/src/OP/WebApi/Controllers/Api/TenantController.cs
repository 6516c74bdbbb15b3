/*
 * Exposes tenant administration endpoints that keep a tenant record in the main database in step
 * with the organization row sharing its ID, both in the main database and in the tenant's own
 * database reached through its stored connection record. Every action runs inside SafeExecute.
 * Main-database writes are grouped in UnifiedCommit with the NoCommit helpers, while
 * tenant-database writes go through a separate MigrationContext saved on its own, so the two
 * databases are not written in one step. TenantUpdate also caches the tenant's encrypted
 * connection string in Redis. Other actions page template tenants, reset a tenant user's password,
 * list tenants by template, save domains and extend expiration.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Core.Utils;
using NORNEZA.Migrations;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 租户管理
    /// </summary>
    [Route("api/OP/Tenant")]
    public class TenantController : AuthorizeApiController<T_OP_TENANT>
    {
        #region API拓展

        /// <summary>
        /// 模板分页查询
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns>JSON消息结果</returns>
        [HttpPost]
        [Route("OrderPagedTemplate")]
        public PagedActionResult<T_OP_TENANT> OrderPagedTemplate([FromBody] KeywordPageFilter pageFilter)
        {
            // Only tenants flagged as templates are paged; keyword and ordering come from
            // pageFilter as WitOrderPaged applies them.
            return WitOrderPaged(x => x.IS_TEMPLATE == true, pageFilter);
        }

        /// <summary>
        /// 启用
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>JSON消息结果</returns>
        [HttpPost]
        [Route("Enable")]
        public JsonActionResult<bool> Enable([FromBody] T_OP_TENANT entity)
        {
            return SafeExecute(() =>
            {
                BaseFilter filter = new BaseFilter();
                filter.IgnoreOrgRule = true;
                // The organization in the main database is looked up by the tenant's own ID, since
                // the tenant and its organization share one ID.
                var org = GetEntities<T_FM_ORGANIZATION>(x => x.ID == entity.ID, filter).FirstOrDefault();
                org.ENABLE_STATUS = 1;
                entity.ENABLE_STATUS = 1;
                T_FM_ORGANIZATION tfm = new T_FM_ORGANIZATION();
                var tOP_TENANT_DB_CONN = GetEntities<T_OP_TENANT_DB_CONN>(x => x.ID == entity.DB_CONN_ID, filter).FirstOrDefault();
                // The tenant database is only touched when a connection record with a non-empty
                // string exists; otherwise only the main database is updated.
                if (tOP_TENANT_DB_CONN != null && !string.IsNullOrEmpty(tOP_TENANT_DB_CONN.DB_CONN))
                {
                    var connString = tOP_TENANT_DB_CONN.DB_CONN;
                    // This save completes before the main-database commit below, so the tenant
                    // database is already enabled if that later commit fails.
                    using (MigrationContext context = new MigrationContext(connString))
                    {
                        tfm = context.GetEntities<T_FM_ORGANIZATION>(x => x.ID == entity.ID).FirstOrDefault();
                        tfm.ENABLE_STATUS = 1;
                        context.UpdateEntity(tfm);
                        context.SaveChanges();
                    }
                }
                // The tenant and its main-database organization are enabled in one commit.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    UpdateEntityNoCommit(org);
                });
                return true;
            });
        }

        /// <summary>
        /// Creates or updates a tenant, choosing between the two by whether the tenant database
        /// already holds an organization whose ID equals the tenant ID.
        /// </summary>
        [HttpPost]
        [Route("TenantUpdate")]
        public JsonActionResult<bool> TenantUpdate([FromBody] T_OP_TENANT tenant)
        {
            return SafeExecute(() =>
            {
                BaseFilter filter = new BaseFilter();
                filter.IgnoreOrgRule = true;
                var dbConn = GetEntity<T_OP_TENANT_DB_CONN>(x => x.ID == tenant.DB_CONN_ID, filter);
                //先把新数据修改存入redis
                var enstr = EncryptHelper.AesEncrypt(dbConn.DB_CONN, ConfigurationManager.AppSettings["ConnDataKey"]);
                // The Redis key is the TenantConnKey setting followed by the tenant code, e.g.
                // prefix "K" and code "T01" give "KT01"; the value is the connection string
                // AES-encrypted with the ConnDataKey setting.
                string hackserverStr = ConfigurationManager.AppSettings["TenantConnKey"] + tenant.CODE;
                var strRedis = CsRedisManager.StringSet<string>(hackserverStr, enstr, -1);
                //获取租户库中对应的组织
                T_FM_ORGANIZATION org = null;
                bool isupdate = false;
                // The same connection record is read again here and reused for the tenant-database
                // write further down.
                var tOP_TENANT_DB_CONN = GetEntity<T_OP_TENANT_DB_CONN>(x => x.ID == tenant.DB_CONN_ID, filter);
                if (tOP_TENANT_DB_CONN != null && !string.IsNullOrEmpty(tOP_TENANT_DB_CONN.DB_CONN))
                {
                    var connString = tOP_TENANT_DB_CONN.DB_CONN;
                    using (MigrationContext context = new MigrationContext(connString))
                    {
                        org = context.GetEntities<T_FM_ORGANIZATION>(x => x.ID == tenant.ID).FirstOrDefault();
                    }
                }
                // With no organization found, or no usable connection string, the tenant is
                // treated as new: an organization is built whose ID and ORG_ID both equal the
                // tenant ID, and the tenant expires one year from now.
                if (org == null)
                {
                    org = new T_FM_ORGANIZATION()
                    {
                        ID = tenant.ID,
                        ORG_ID = tenant.ID,
                        IS_DELETED = false,
                        ENTITY_ORG_TPYE = 2,
                        FLOW_STATUS = 2,
                        FLOW_SEND_STATUS = 0,
                        CREATE_TIME = DateTime.Now
                    };
                    tenant.EXPIRATION_TIME = DateTime.Now.AddYears(1);
                }
                else
                    isupdate = true;
                // These fields are set for both new and existing organizations; the code is always
                // "0001" and the name and enable status mirror the tenant.
                org.TENANT_CODE = tenant.CODE;
                org.CODE = "0001";
                org.NAME = tenant.NAME;
                org.ENABLE_STATUS = tenant.ENABLE_STATUS;
                org.MODIFY_TIME = DateTime.Now;
                // isupdate chooses update or add for both the tenant and the organization together
                // in the main database.
                UnifiedCommit(() =>
                {
                    if (isupdate)
                    {
                        UpdateEntityNoCommit(tenant);
                        UpdateEntityNoCommit(org);
                    }
                    else
                    {
                        AddEntityNoCommit(tenant);
                        AddEntityNoCommit(org);
                    }
                });
                // The same organization object is then written into the tenant database.
                var connstr = tOP_TENANT_DB_CONN.DB_CONN;
                //租户中添加一个对应的组织，组织id和租户id相同
                using (MigrationContext context = new MigrationContext(connstr))
                {
                    try
                    {
                        // When the tenant's connection string is identical to the configured
                        // "default" one, the organization is neither added nor updated here.
                        if (ConfigurationManager.ConnectionStrings["default"].ToString() != connstr)
                        {
                            if (isupdate)
                            {
                                context.UpdateEntity(org);
                                context.SaveChanges();
                            }
                            else
                            {
                                context.AddEntity(org);
                                context.SaveChanges();
                            }
                        }
                        context.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        // A failure rolls back only the tenant-database context and raises error
                        // "010001" with message, stack trace and source; the main-database commit
                        // above has already happened.
                        context.RollbackTransaction();
                        ThrowError("010001", ex.Message + ",StackTrace:" + ex.StackTrace + ",Source:" + ex.Source);
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// Resets the password of the tenant's user, identified by the tenant's USER_ID, inside the
        /// tenant database.
        /// </summary>
        [HttpPost]
        [Route("ReSetPwd")]
        public JsonActionResult<bool> ReSetPwd([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                BaseFilter fil = new BaseFilter();
                fil.IgnoreOrgRule = true;
                // Keyword must be a Guid string, otherwise the Guid constructor throws; this
                // lookup does not pass the filter with IgnoreOrgRule set.
                var tenant = GetEntities<T_OP_TENANT>(x => x.ID == new Guid(filter.Keyword)).FirstOrDefault();
                var tOP_TENANT_DB_CONN = GetEntities<T_OP_TENANT_DB_CONN>(x => x.ID == tenant.DB_CONN_ID, fil).FirstOrDefault();
                if (tOP_TENANT_DB_CONN != null && !string.IsNullOrEmpty(tOP_TENANT_DB_CONN.DB_CONN))
                {
                    var connString = tOP_TENANT_DB_CONN.DB_CONN;
                    using (MigrationContext context = new MigrationContext(connString))
                    {
                        var userId = tenant.USER_ID.ToString();
                        // An empty USER_ID string stops the reset with a "user does not exist"
                        // error.
                        if (string.IsNullOrEmpty(userId))
                            throw new Exception("用户不存在");
                        var tuser = context.GetEntity<T_FM_USER>(x => x.ID == new Guid(userId));
                        // The fixed value is stored as given, with no hashing or transformation in
                        // this method.
                        tuser.PASSWORD = "E1786865F3D7024B76DFD51F520D51DF";
                        context.UpdateEntity(tuser);
                        context.SaveChanges();
                    }
                }
                return true;
            });
        }

        [HttpPost]
        [Route("VersionOrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_TENANT>> VersionOrderEntities([FromBody] KeywordFilter filter)
        {
            // Parameter10 carries the template ID as a Guid string; only tenants whose TEMPLATE_ID
            // matches are returned.
            var templateId = filter.Parameter10;
            return WitOrderEntities(x => x.TEMPLATE_ID == new Guid(templateId), filter);
        }
        #endregion
    }

    /// <summary>
    /// Saves a whole tenant, copies its enable status to the organization in both databases, and
    /// saves its domains in the same main-database commit.
    /// </summary>
    [Route("api/OP/TenantDomain")]
    public class TenantDomain : AuthorizeApiController<T_OP_TENANT>
    {
        /// <summary>
        /// 根据主键进行全量更新
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>JSON消息结果</returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_OP_TENANT entity)
        {
            return SafeExecute(() =>
            {
                BaseFilter filter = new BaseFilter();
                filter.IgnoreOrgRule = true;
                //先处理租户数据库中的启用问题
                var tfm = new T_FM_ORGANIZATION();
                var tOP_TENANT_DB_CONN = GetEntities<T_OP_TENANT_DB_CONN>(x => x.ID == entity.DB_CONN_ID, filter).FirstOrDefault();
                if (tOP_TENANT_DB_CONN != null && !string.IsNullOrEmpty(tOP_TENANT_DB_CONN.DB_CONN))
                {
                    var connString = tOP_TENANT_DB_CONN.DB_CONN;
                    using (MigrationContext context = new MigrationContext(connString))
                    {
                        // The tenant-database organization takes the incoming enable status, so
                        // enabling and disabling both go through here.
                        tfm = context.GetEntities<T_FM_ORGANIZATION>(x => x.ID == entity.ID).FirstOrDefault();
                        tfm.ENABLE_STATUS = entity.ENABLE_STATUS;
                        context.UpdateEntity(tfm);
                        context.SaveChanges();
                    }
                }
                var org = GetEntities<T_FM_ORGANIZATION>(x => x.ID == entity.ID, filter).FirstOrDefault();
                org.ENABLE_STATUS = entity.ENABLE_STATUS;
                var domains = entity.Nav_Domains;
                // The domains are taken off the tenant before its update and saved on their own by
                // the batch call, only when the list is non-empty.
                entity.Nav_Domains = null;
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    UpdateEntityNoCommit(org);
                    if (domains != null && domains.Any())
                        BantchSaveEntityNoCommit(domains);
                });
                return true;
            });
        }
    }

    /// <summary>
    /// Renews a tenant's validity period and keeps a record of the renewal.
    /// </summary>
    [Route("api/OP/TenantExpiration")]
    public class TenantExpirationController : AuthorizeApiController<T_OP_TENANT_EXPIRATION>
    {
        /// <summary>
        /// 有效期续费
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>JSON消息结果</returns>
        [HttpPost]
        [Route("UpdateExpiration")]
        public JsonActionResult<bool> UpdateExpiration([FromBody] T_OP_TENANT_EXPIRATION entity)
        {
            return SafeExecute(() =>
            {
                BaseFilter filter = new BaseFilter();
                filter.IgnoreOrgRule = true;
                var tenant = GetEntities<T_OP_TENANT>(x => x.ID == entity.TENANT_ID, filter).FirstOrDefault();
                var time = tenant.EXPIRATION_TIME;
                // UNIT 1 counts DURATION in years and any other value in months; e.g. DURATION 3
                // moves the expiration three years later with UNIT 1 and three months later with
                // UNIT 2.
                if (entity.UNIT == 1)
                {
                    var newtime = time.AddYears(entity.DURATION);
                    tenant.EXPIRATION_TIME = newtime;
                    // The renewal record keeps the previous expiration in LAST_TIME and the new
                    // one in EXPIRATION_TIME, both matching the tenant.
                    entity.LAST_TIME = time;
                    entity.EXPIRATION_TIME = newtime;
                }
                else
                {
                    var newtime = time.AddMonths(entity.DURATION);
                    tenant.EXPIRATION_TIME = newtime;
                    entity.LAST_TIME = time;
                    entity.EXPIRATION_TIME = newtime;
                }
                // Unlike the other actions, these calls use UpdateEntity directly rather than the
                // NoCommit variants inside UnifiedCommit.
                UpdateEntity(tenant);
                UpdateEntity(entity);
                return true;
            });
        }
    }
}
