/*
 * Looks up a tenant's database connection string through T_OP_TENANT and its T_OP_TENANT_DB_CONN
 * row. It also upserts a batch of entities straight into a given database through its own
 * MigrationContext, which is disposed after the save.
 */
using Microsoft.EntityFrameworkCore;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Domain.IServices.API;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;

namespace NORNEZA.BaseData.Services.API
{
    /// <summary>
    /// 租户库连接（T_OP_TENANT 的 DB_CONN_ID 所指的连接）与数据复制
    /// </summary>
    public class SqlServiceContract : EntityServiceContract, ISqlServiceContract
    {
        public string GetConnectionStringByOrgId(Guid? orgId)
        {
            // A missing tenant throws ArgumentException naming the requested id.
            var tenant = GetEntities<T_OP_TENANT>(x => x.ID == orgId).FirstOrDefault()
                ?? throw new ArgumentException("租户不存在：" + orgId);
            var conn = GetEntities<T_OP_TENANT_DB_CONN>(x => x.ID == tenant.DB_CONN_ID).FirstOrDefault();
            // Covers both a missing connection row and an empty DB_CONN.
            if (string.IsNullOrEmpty(conn?.DB_CONN))
                throw new ArgumentException("租户未配置数据库：" + tenant.CODE);
            return conn.DB_CONN;
        }

        public void BlukCopy<T>(string connectionString, IEnumerable<T> entities) where T : MesEntityBase, new()
        {
            using var context = new MigrationContext(connectionString);
            var list = entities.ToList();
            var ids = list.Select(x => x.ID).ToList();
            // One query finds which IDs already exist, including rows hidden by query filters.
            // Each entity is then updated if its ID is present and added otherwise, and all of
            // them are saved in one SaveChanges.
            var existing = context.Set<T>().IgnoreQueryFilters().Where(x => ids.Contains(x.ID)).Select(x => x.ID).ToHashSet();
            foreach (var entity in list)
            {
                if (existing.Contains(entity.ID))
                    context.Update(entity);
                else
                    context.Add(entity);
            }
            context.SaveChanges();
        }
    }
}
