/*
 * Runs data work against a SQLite database chosen by connection string; the parameterless
 * constructor opens the one named default, which holds the tenant and connection tables. The query
 * helpers hand the entity set to CommonService.Filter or ToTree, and the add and update helpers
 * only stage entities in the change tracker without saving. The tenant menu methods first resolve
 * a tenant's own connection string here, then open a second MigrationContext on it and save there
 * once.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.Migrations
{
    /// <summary>
    /// 迁移上下文：对给定连接的租户库执行迁移
    /// </summary>
    public class MigrationContext : EfDbContext
    {
        /// <summary>
        /// default 连接串的库
        /// </summary>
        public MigrationContext() : this(ConfigurationManager.ConnectionStrings["default"])
        {
        }

        public MigrationContext(string conn) : base(new DbContextOptionsBuilder<MigrationContext>().UseSqlite(conn).Options)
        {
        }

        /// <summary>
        /// 未删除的行
        /// </summary>
        public IEnumerable<T> GetEntities<T>(Expression<Func<T, bool>> expression) where T : MesEntityBase, new()
            => CommonService.Filter(Set<T>(), expression, null, false).ToList();

        public T GetEntity<T>(Expression<Func<T, bool>> expression) where T : MesEntityBase, new()
            => CommonService.Filter(Set<T>(), expression, null, false).FirstOrDefault();

        /// <summary>
        /// 第一行；selectField 为要读的字段（整行读出）
        /// </summary>
        public T GetEntity<T>(Expression<Func<T, bool>> expression, string[] selectField) where T : MesEntityBase, new()
            => GetEntity(expression);

        /// <summary>
        /// 排序后的树，datas 为树中的全部行
        /// </summary>
        public IEnumerable<TreeNode<T>> GetTreeOrderEntities<T>(Expression<Func<T, bool>> expression, BaseFilter filter, string[] include, out List<T> datas) where T : TreeEntityBase<T>, new()
        {
            // Unlike GetEntities, this passes the caller's filter, true and the include list; the
            // flat rows also go back through datas so the caller can use them beside the tree.
            datas = CommonService.Filter(Set<T>(), expression, filter, true, include).ToList();
            return CommonService.ToTree(datas);
        }

        public void AddEntity<T>(T entity) where T : MesEntityBase, new()
            => Add(entity);

        public void UpdateEntity<T>(T entity) where T : MesEntityBase, new()
            => Update(entity);

        /// <summary>
        /// 撤销未提交的变更（及进行中的事务）
        /// </summary>
        public void RollbackTransaction()
        {
            // Rolls back an open transaction if there is one, then detaches every tracked entity
            // so a later SaveChanges does not write the discarded changes again.
            Database.CurrentTransaction?.Rollback();
            ChangeTracker.Clear();
        }
    

        /// <summary>
        /// 批量修改
        /// </summary>
        public void Update<T>(IEnumerable<T> entities) where T : MesEntityBase, new()
            => UpdateRange(entities);

        /// <summary>
        /// 批量新增
        /// </summary>
        public void AddRange<T>(IEnumerable<T> entities) where T : MesEntityBase, new()
            => Set<T>().AddRange(entities);

        /// <summary>
        /// 把版本的功能菜单写入租户库（T_OP_TENANT 的 DB_CONN_ID 所指的库）：主键不变，机构为租户，
        /// 上级不在其中的成为根；已有则更新。无库的租户没有可写之处
        /// </summary>
        public void AddVersionTenantInfo(string versionId, string tenantId, List<NORNEZA.BaseData.Domain.Entities.T_PF_MENU> menus)
        {
            // Guid.Parse throws a FormatException when tenantId is not a GUID, before any database
            // work.
            var orgId = Guid.Parse(tenantId);
            var conn = TenantConnection(orgId);
            if (conn == null)
                return;
            using var tenant = new MigrationContext(conn);
            var ids = menus.Select(x => x.ID).ToList();
            // IgnoreQueryFilters makes rows hidden by query filters count as existing too, so such
            // a menu is updated rather than inserted again with the same key.
            var existing = tenant.Set<NORNEZA.BaseData.Domain.Entities.T_PF_MENU>().IgnoreQueryFilters().Where(x => ids.Contains(x.ID)).Select(x => x.ID).ToHashSet();
            foreach (var menu in menus)
            {
                // A parent outside this batch is cleared: for menus A (no parent), B (parent A)
                // and C (parent X, not in the list), A and C become roots and B stays under A.
                var copy = new NORNEZA.BaseData.Domain.Entities.T_PF_MENU
                {
                    ID = menu.ID, PARENT_ID = menu.PARENT_ID.HasValue && ids.Contains(menu.PARENT_ID.Value) ? menu.PARENT_ID : null,
                    ORG_ID = orgId, SRC_ID = menu.ID, NAME = menu.NAME, CODE = menu.CODE, NUM = menu.NUM, ICON = menu.ICON,
                    MENU_FORM_ID = menu.MENU_FORM_ID, MENU_FORM_PARAMS = menu.MENU_FORM_PARAMS, NAME_ACRONYM = menu.NAME_ACRONYM,
                    ENABLE_STATUS = menu.ENABLE_STATUS, PLATFORM_CATEGORY = menu.PLATFORM_CATEGORY, IS_LEAF = menu.IS_LEAF,
                    IS_ACTIVE = menu.IS_ACTIVE, APP_ID = menu.APP_ID, IS_PERMISSION_MENU = menu.IS_PERMISSION_MENU, CREATE_TIME = DateTime.Now,
                };
                if (existing.Contains(copy.ID))
                    tenant.Update(copy);
                else
                    tenant.Add(copy);
            }
            // All inserts and updates go out in one SaveChanges; with an empty menus list nothing
            // is written.
            tenant.SaveChanges();
        }

        /// <summary>
        /// 删除租户库中租户的功能菜单（机构为租户的菜单）
        /// </summary>
        public void DeleteVersionTenantInfo(string tenantId)
        {
            var orgId = Guid.Parse(tenantId);
            var conn = TenantConnection(orgId);
            if (conn == null)
                return;
            using var tenant = new MigrationContext(conn);
            // Query filters are ignored, so every row with the tenant's ORG_ID is removed,
            // whatever the filters would hide.
            var menus = tenant.Set<NORNEZA.BaseData.Domain.Entities.T_PF_MENU>().IgnoreQueryFilters().Where(x => x.ORG_ID == orgId).ToList();
            tenant.RemoveRange(menus);
            tenant.SaveChanges();
        }

        /// <summary>
        /// 本库中租户的 DB_CONN_ID 所指的连接串；无此租户或未配置库则为 null
        /// </summary>
        private string TenantConnection(Guid tenantId)
        {
            // AsNoTracking keeps these lookup rows out of this context's change tracker, so a
            // later SaveChanges here does not touch them.
            var tenant = Set<NORNEZA.BaseData.Domain.Entities.OP.T_OP_TENANT>().AsNoTracking().FirstOrDefault(x => x.ID == tenantId);
            var conn = tenant == null ? null : Set<NORNEZA.BaseData.Domain.Entities.OP.T_OP_TENANT_DB_CONN>().AsNoTracking().FirstOrDefault(x => x.ID == tenant.DB_CONN_ID);
            // Null when the tenant row, its connection row or the connection text is missing; the
            // callers then return without writing.
            return string.IsNullOrEmpty(conn?.DB_CONN) ? null : conn.DB_CONN;
        }
    }
}
