/*
 * Thin read wrapper that binds one entity type and a fixed set of navigation includes to
 * ICommonService. Both reads pass a null filter, so no organization rule, filter group or sort
 * applies.
 */
using System.Linq.Expressions;
using System.Threading.Tasks;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 一类实体的仓储：经 CommonService 读当前租户的实体（带给定导航）
    /// </summary>
    public class EntityRepository<T> where T : MesEntityBase, new()
    {
        private readonly ICommonService service;
        private readonly string[] include;

        public EntityRepository(ICommonService service, params string[] include)
        {
            this.service = service;
            // These include paths are applied to every read.
            this.include = include;
        }

        /// <summary>
        /// 按主键取一个实体
        /// </summary>
        public T GetById(Guid id) => service.GetEntity<T>(t => t.ID == id, null, include);

        /// <summary>
        /// 按条件取实体
        /// </summary>
        public Task<List<T>> GetByAsync(Expression<Func<T, bool>> expression)
            => Task.FromResult(service.GetEntities(expression, null, false, include).ToList());
    }
}
