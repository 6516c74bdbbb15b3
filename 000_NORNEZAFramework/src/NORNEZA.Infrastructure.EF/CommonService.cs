/*
 * Generic data access over the request's repository. Queries are built untracked through Filter
 * (includes, caller condition, organization rule, filter group, ordering) and read as rows, pages,
 * counts or trees. Writes are staged without committing, with audit columns filled from the
 * session. Commit runs the actions queued with BeforeCommit and then commits the repository. A
 * filter that names another tenant runs the query on a separate context, cached per tenant and
 * disposed with this service.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF.Infrastructure;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 通用的查询与保存：未删除的行，按组织、关键字、过滤组、导航、排序与分页；
    /// 条件指定租户库（IsSpecifyDb）时查询该租户的库
    /// </summary>
    public class CommonService : ICommonService, IDisposable
    {
        private readonly IRepository repository;
        /// <summary>
        /// May be null; every use goes through ?., which then leaves the audit user and
        /// organization unset.
        /// </summary>
        private readonly ISessionProvider sessionProvider;
        /// <summary>
        /// Contexts opened for other tenants' databases, one per tenant name, kept until Dispose.
        /// </summary>
        private readonly Dictionary<string, EfDbContext> tenantContexts = new Dictionary<string, EfDbContext>();
        /// <summary>
        /// Actions that run once, at the next Commit, in the order they were added.
        /// </summary>
        private readonly List<Action> beforeCommit = new List<Action>();

        public CommonService(IRepository repository, ISessionProvider sessionProvider)
        {
            this.repository = repository;
            this.sessionProvider = sessionProvider;
        }

        /// <summary>
        /// Another tenant is used only when IsSpecifyDb is set and SpecifyTenant is not empty; in
        /// both cases the rows come back untracked.
        /// </summary>
        public IQueryable<T> Query<T>(Expression<Func<T, bool>> expression, BaseFilter filter, bool order, params string[] include) where T : MesEntityBase, new()
            => Filter((filter != null && filter.IsSpecifyDb && !string.IsNullOrEmpty(filter.SpecifyTenant)
                ? TenantContext(filter.SpecifyTenant).Set<T>() : repository.Query<T>()).AsNoTracking(), expression, filter, order, include);

        /// <summary>
        /// The filter's sort is applied before the first row is taken, so the sort decides which
        /// match is returned.
        /// </summary>
        public T GetEntity<T>(Expression<Func<T, bool>> expression, BaseFilter filter, params string[] include) where T : MesEntityBase, new()
            => Query(expression, filter, true, include).FirstOrDefault();

        public IEnumerable<T> GetEntities<T>(Expression<Func<T, bool>> expression, BaseFilter filter, bool order, params string[] include) where T : MesEntityBase, new()
            => Query(expression, filter, order, include).ToList();

        public PagedActionResult<T> GetPageEntities<T>(Expression<Func<T, bool>> expression, BasePageFilter filter, bool order) where T : MesEntityBase, new()
        {
            var query = Query(expression, filter, order);
            // The total is counted before paging, so it covers all matching rows.
            var result = new PagedActionResult<T> { TotalCount = query.Count() };
            // With no filter, or with a Limit of 0 or less, every matching row is returned.
            if (filter != null && filter.Limit > 0)
            {
                // PageIndex counts from 1 and takes precedence over Start: PageIndex 3 with Limit
                // 20 skips 40 rows, while PageIndex 0 skips Start rows instead.
                var start = filter.PageIndex > 0 ? (filter.PageIndex - 1) * filter.Limit : filter.Start;
                query = query.Skip(start).Take(filter.Limit);
            }
            result.Data = query.ToList();
            return result;
        }

        /// <summary>
        /// 树：父节点不在结果中的为根，子节点按查询的顺序
        /// </summary>
        public IEnumerable<TreeNode<T>> GetTreeEntities<T>(Expression<Func<T, bool>> expression, BaseFilter filter, bool rootSelectable) where T : TreeEntityBase<T>, new()
            => ToTree(GetEntities(expression, filter, true).ToList(), rootSelectable);

        public int GetCount<T>(Expression<Func<T, bool>> expression, BaseFilter filter) where T : MesEntityBase, new()
            => Query(expression, filter, false).Count();

        /// <summary>
        /// Stages a new row and fills only the fields that are still empty, so values the caller
        /// set are kept; nothing is written until Commit.
        /// </summary>
        public void AddEntityNoCommit<T>(T entity) where T : MesEntityBase, new()
        {
            var session = sessionProvider?.GetSession();
            if (entity.ID == Guid.Empty)
                entity.ID = Guid.NewGuid();
            entity.CREATE_TIME = entity.CREATE_TIME ?? DateTime.Now;
            entity.CREATER_ID = entity.CREATER_ID ?? session?.UserID;
            entity.ORG_ID = entity.ORG_ID ?? session?.OrgId;
            repository.Add(entity);
        }

        /// <summary>
        /// 保存：主键已存在则更新，否则新增
        /// </summary>
        public void UpdateEntityNoCommit<T>(T entity) where T : MesEntityBase, new()
        {
            if (entity == null)
                return;
            // An empty key skips the lookup, and the entity is treated as new.
            var existing = entity.ID == Guid.Empty ? null : repository.Find<T>(entity.ID);
            if (existing == null)
            {
                AddEntityNoCommit(entity);
                return;
            }
            // Find returned the very object that was passed in, so there is nothing to copy.
            if (ReferenceEquals(existing, entity))
                return;
            // Creation audit columns left null on the incoming object keep their stored values.
            entity.CREATE_TIME = entity.CREATE_TIME ?? existing.CREATE_TIME;
            entity.CREATER_ID = entity.CREATER_ID ?? existing.CREATER_ID;
            entity.ORG_ID = entity.ORG_ID ?? existing.ORG_ID;
            entity.MODIFY_TIME = DateTime.Now;
            entity.MODIFIER_ID = sessionProvider?.GetSession()?.UserID ?? entity.MODIFIER_ID;
            repository.Update(existing, entity);
        }

        /// <summary>
        /// 删除：real 为物理删除，否则置 IS_DELETED；不存在的主键报错
        /// </summary>
        public void DeleteEntityNoCommit<T>(IEnumerable<Guid> ids, bool real) where T : MesEntityBase, new()
        {
            // Ids are checked in turn; if one throws, the ids before it have already been removed
            // or flagged.
            foreach (var id in ids)
            {
                var entity = repository.Find<T>(id);
                // An id that is already soft-deleted counts as missing, so deleting it twice
                // throws.
                if (entity == null || entity.IS_DELETED)
                    throw new BusinessException("数据不存在：" + id);
                if (real)
                    repository.Remove(entity);
                else
                    entity.IS_DELETED = true;
            }
        }

        public int Commit()
        {
            // The queue is copied and cleared before running. Actions queued during the run wait
            // for the next Commit, and a failing action drops the rest of the batch and skips the
            // repository commit.
            var actions = beforeCommit.ToList();
            beforeCommit.Clear();
            actions.ForEach(action => action());
            return repository.Commit();
        }

        public void BeforeCommit(Action action) => beforeCommit.Add(action);

        /// <summary>
        /// Opens the tenant's database on first use and reuses it afterwards; an unregistered
        /// tenant throws InvalidOperationException.
        /// </summary>
        private EfDbContext TenantContext(string tenant)
        {
            if (!tenantContexts.TryGetValue(tenant, out var context))
            {
                var options = new DbContextOptionsBuilder<EfDbContext>().UseSqlite(HttpHeaderSqlConnectionResolver.GetTenantConnection(tenant)).Options;
                tenantContexts[tenant] = context = new EfDbContext(options);
            }
            return context;
        }

        /// <summary>
        /// Only the tenant contexts are disposed here; the repository is not.
        /// </summary>
        public void Dispose()
        {
            foreach (var context in tenantContexts.Values)
                context.Dispose();
        }


        /// <summary>
        /// 未删除的行，按导航、条件、组织、过滤组与排序（关键字由通用接口加入条件，调用方常以它传 ID）
        /// </summary>
        public static IQueryable<T> Filter<T>(IQueryable<T> source, Expression<Func<T, bool>> expression, BaseFilter filter, bool order, params string[] include) where T : MesEntityBase, new()
        {
            var query = source;
            // 查询的实体不被跟踪：修改后经 UpdateEntityNoCommit 保存；SelectField 中的导航路径（Nav_…）随之加载
            var selectNavs = (filter?.SelectField ?? new List<string>()).Where(f => f != null && f.StartsWith("Nav_"))
                .Select(f => string.Join(".", f.Split('.').TakeWhile(p => p.StartsWith("Nav_"))));
            // Explicit includes, filter includes and the navigation prefixes of SelectField are
            // merged and de-duplicated; for example, SelectField "Nav_Parent.Nav_Org.NAME" adds
            // the include "Nav_Parent.Nav_Org".
            foreach (var path in (include ?? new string[0]).Concat(filter?.Include ?? new List<string>()).Concat(selectNavs).Where(p => !string.IsNullOrEmpty(p)).Distinct())
                query = query.Include(path);
            if (expression != null)
                query = query.Where(expression);
            // With no filter, the query gets no organization rule, filter group or ordering.
            if (filter == null)
                return query;
            // The rule is skipped when IgnoreOrgRule is set or OrgId is null; the id is copied to
            // a local so that the query captures the value rather than the filter.
            if (!filter.IgnoreOrgRule && filter.OrgId.HasValue)
            {
                var orgId = filter.OrgId;
                query = query.Where(t => t.ORG_ID == orgId);
            }
            var group = QueryExpressions.Group<T>(filter.FilterGroup);
            if (group != null)
                query = query.Where(group);
            return order ? QueryExpressions.Order(query, filter) : query;
        }


        /// <summary>
        /// 树：父节点不在 entities 中的为根，子节点按 entities 的顺序
        /// </summary>
        public static IEnumerable<TreeNode<T>> ToTree<T>(List<T> entities, bool rootSelectable = true) where T : TreeEntityBase<T>, new()
        {
            // A row whose parent is not among these keys becomes a root. For example, A with no
            // parent, B under A and C under an absent row give roots A and C, with B under A. Rows
            // whose parents form a cycle are never roots and are left out.
            var ids = new HashSet<Guid>(entities.Select(t => t.ID));
            return ToTree(entities, t => !t.PARENT_ID.HasValue || !ids.Contains(t.PARENT_ID.Value), t => t.PARENT_ID, rootSelectable);
        }

        /// <summary>
        /// 树：isRoot 为真的是根，parent 给出上级 ID，子节点按 entities 的顺序
        /// </summary>
        public static IEnumerable<TreeNode<T>> ToTree<T>(IEnumerable<T> entities, Func<T, bool> isRoot, Func<T, Guid?> parent, bool rootSelectable = true) where T : MesEntityBase
        {
            var children = entities.Where(t => parent(t).HasValue).ToLookup(t => parent(t).Value);
            TreeNode<T> Node(T entity, int level)
            {
                // Only level-0 nodes depend on rootSelectable; deeper nodes are always selectable.
                var node = new TreeNode<T> { Node = entity, Level = level, Selectable = level > 0 || rootSelectable };
                node.Children = children[entity.ID].Select(t => Node(t, level + 1)).ToList();
                node.IsLeaf = !node.Children.Any();
                return node;
            }
            return entities.Where(isRoot).Select(t => Node(t, 0)).ToList();
        }


        /// <summary>
        /// 只保存指定字段；主键不存在则新增
        /// </summary>
        public void UpdateEntityNoCommit<T>(T entity, string[] updateFields) where T : MesEntityBase, new()
        {
            // No fields, an empty key, a missing row or the same object all fall back to the full
            // update, which adds the row when it is missing.
            var existing = updateFields == null || updateFields.Length == 0 || entity.ID == Guid.Empty ? null : repository.Find<T>(entity.ID);
            if (existing == null || ReferenceEquals(existing, entity))
            {
                UpdateEntityNoCommit(entity);
                return;
            }
            foreach (var field in updateFields)
            {
                // Names are matched case-sensitively; an unknown name throws after the earlier
                // fields have already been copied onto the stored row.
                var property = typeof(T).GetProperty(field) ?? throw new BusinessException("字段不存在：" + field);
                property.SetValue(existing, property.GetValue(entity));
            }
            // Besides the listed fields, only the modify audit columns change; the stored row is
            // changed in place, with no repository call.
            existing.MODIFY_TIME = DateTime.Now;
            existing.MODIFIER_ID = sessionProvider?.GetSession()?.UserID ?? existing.MODIFIER_ID;
        }


        /// <summary>
        /// 删除满足条件的数据：real 为物理删除，否则置 IS_DELETED；本次已删除（未提交）的不再删除
        /// </summary>
        public void DeleteEntityNoCommit<T>(Expression<Func<T, bool>> expression, bool real) where T : MesEntityBase, new()
            => DeleteEntityNoCommit<T>(repository.Query<T>().Where(t => !t.IS_DELETED).Where(expression).Select(t => t.ID).ToList()
                .Where(id => !(repository.Find<T>(id)?.IS_DELETED ?? true)).ToList(), real);
    }
}
