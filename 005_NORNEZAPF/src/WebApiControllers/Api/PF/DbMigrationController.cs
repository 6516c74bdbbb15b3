/*
 * Applies pending Entity Framework Core migrations to the current tenant's database through a
 * MigrationContext built on the tenant connection string, then reports true.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.Utility;
using IdentityModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 执行数据库迁移
    /// </summary>
    [Route("api/PF/DbMigration")]
    public class DbMigrationController : AuthorizeTreeApiController<T_PF_MENU>
    {
        #region 到位操作

        /// <summary>
        /// 迁移
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Migrate")]
        public JsonActionResult<bool> Migrate([FromBody]KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                //初始化数据库
                var context = ServiceLocator.Instance.GetService<TenantInfo>();
                // When no tenant is resolved or its connection string is empty, nothing is
                // migrated and the call still returns true.
                if (context != null && !string.IsNullOrEmpty(context.Conn))
                {
                    using (var db = new MigrationContext(context.Conn))
                    {
                        // Migrate applies each migration not yet recorded in the database and
                        // creates the database if it does not exist.
                        db.Database.Migrate();
                    }
                }
                return true;
            });
        }

        #endregion
    }
}
