/*
 * Applies pending Entity Framework Core migrations to every tenant database: Migrate reads the
 * T_OP_TENANT_DB_CONN rows and opens a MigrationContext on each stored DB_CONN in turn.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    [Route("api/OP/DbMigration")]
    public class DbMigrationController : AuthorizeTreeApiController<T_OP_MENU>
    {
        [HttpPost]
        [Route("Migrate")]
        public JsonActionResult<bool> Migrate([FromBody] KeywordFilter filter)
        {
            return SafeExecute<bool>(delegate ()
            {
                BaseFilter f=new BaseFilter();
                // A fresh BaseFilter with IgnoreOrgRule set is used for this query; the posted
                // keyword filter is not read.
                f.IgnoreOrgRule = true;

                var dbs = GetEntities<T_OP_TENANT_DB_CONN>(filter: f);
                foreach (var db in dbs)
                {
                    // Each context is disposed before the next database; an exception ends the
                    // loop, so later databases are not migrated in this call.
                    using (MigrationContext mc = new MigrationContext(db.DB_CONN))
                    {

                        mc.Database.Migrate();
                    }
                }

                return true;
            });
        }


    }
}
