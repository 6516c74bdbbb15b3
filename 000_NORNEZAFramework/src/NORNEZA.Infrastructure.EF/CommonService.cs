using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 通用的查询与保存：未删除的行，按组织、关键字、过滤组、导航、排序与分页
    /// </summary>
    public class CommonService : ICommonService
    {
        private readonly IRepository repository;
        private readonly ISessionProvider sessionProvider;

        public CommonService(IRepository repository, ISessionProvider sessionProvider)
        {
            this.repository = repository;
            this.sessionProvider = sessionProvider;
        }

        public IQueryable<T> Query<T>(Expression<Func<T, bool>> expression, BaseFilter filter, bool order, params string[] include) where T : MesEntityBase, new()
        {
            var query = repository.Query<T>().Where(t => !t.IS_DELETED);
            foreach (var path in (include ?? new string[0]).Concat(filter?.Include ?? new List<string>()).Where(p => !string.IsNullOrEmpty(p)).Distinct())
                query = query.Include(path);
            if (expression != null)
                query = query.Where(expression);
            if (filter == null)
                return query;
            if (!filter.IgnoreOrgRule && filter.OrgId.HasValue)
            {
                var orgId = filter.OrgId;
                query = query.Where(t => t.ORG_ID == orgId);
            }
            if (filter is KeywordFilter keywordFilter && !string.IsNullOrEmpty(keywordFilter.Keyword))
            {
                var keyword = QueryExpressions.Keyword<T>(keywordFilter.Keyword);
                if (keyword != null)
                    query = query.Where(keyword);
            }
            var group = QueryExpressions.Group<T>(filter.FilterGroup);
            if (group != null)
                query = query.Where(group);
            return order ? QueryExpressions.Order(query, filter) : query;
        }

        public T GetEntity<T>(Expression<Func<T, bool>> expression, BaseFilter filter, params string[] include) where T : MesEntityBase, new()
            => Query(expression, filter, true, include).FirstOrDefault();

        public IEnumerable<T> GetEntities<T>(Expression<Func<T, bool>> expression, BaseFilter filter, bool order, params string[] include) where T : MesEntityBase, new()
            => Query(expression, filter, order, include).ToList();

        public PagedActionResult<T> GetPageEntities<T>(Expression<Func<T, bool>> expression, KeywordPageFilter filter, bool order) where T : MesEntityBase, new()
        {
            var query = Query(expression, filter, order);
            var result = new PagedActionResult<T> { TotalCount = query.Count() };
            if (filter != null && filter.Limit > 0)
            {
                var start = filter.PageIndex > 0 ? (filter.PageIndex - 1) * filter.Limit : filter.Start;
                query = query.Skip(start).Take(filter.Limit);
            }
            result.Data = query.ToList();
            return result;
        }

        public int GetCount<T>(Expression<Func<T, bool>> expression, BaseFilter filter) where T : MesEntityBase, new()
            => Query(expression, filter, false).Count();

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
            var existing = entity.ID == Guid.Empty ? null : repository.Find<T>(entity.ID);
            if (existing == null)
            {
                AddEntityNoCommit(entity);
                return;
            }
            if (ReferenceEquals(existing, entity))
                return;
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
            foreach (var id in ids)
            {
                var entity = repository.Find<T>(id);
                if (entity == null || entity.IS_DELETED)
                    throw new BusinessException("数据不存在：" + id);
                if (real)
                    repository.Remove(entity);
                else
                    entity.IS_DELETED = true;
            }
        }

        public int Commit() => repository.Commit();
    }
}
