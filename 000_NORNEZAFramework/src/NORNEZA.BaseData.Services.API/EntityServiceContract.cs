/*
 * Generic entity access for the API services. Reads ignore the organization rule and are run at
 * once. Each write method queues its changes through CommonService and saves them with a single
 * Commit at its end, so one call's batch is saved together.
 */
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.IServices.API;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.API
{
    /// <summary>
    /// 实体的查询、新增、修改、删除：请求的库，不限机构，立即提交
    /// </summary>
    public class EntityServiceContract : DomainServiceBase, IEntityServiceContract
    {
        /// <summary>
        /// ToList runs the query here, so callers get a finished list rather than a deferred query.
        /// </summary>
        public IEnumerable<T> GetEntities<T>(Expression<Func<T, bool>> expression) where T : MesEntityBase, new()
            => CommonService.GetEntities(expression, new BaseFilter { IgnoreOrgRule = true }, false).ToList();

        public void AddEntities<T>(IEnumerable<T> entities) where T : MesEntityBase, new()
        {
            foreach (var entity in entities)
                CommonService.AddEntityNoCommit(entity);
            CommonService.Commit();
        }

        public void RemoveEntities<T>(IEnumerable<T> entities) where T : MesEntityBase, new()
        {
            foreach (var entity in entities)
            {
                // Removal is a soft delete: the row stays and only IS_DELETED is set before the
                // update is queued.
                entity.IS_DELETED = true;
                CommonService.UpdateEntityNoCommit(entity);
            }
            CommonService.Commit();
        }

        public void ModifyEntity<T>(T entity, List<string> ignoreFields) where T : MesEntityBase, new()
        {
            // Updates every writable mapped property except ID, Nav_ navigation properties and the
            // names in ignoreFields. For example, ignoreFields ["NAME"] leaves NAME as stored.
            var fields = typeof(T).GetProperties()
                .Where(p => p.CanWrite && p.Name != nameof(MesEntityBase.ID) && !p.Name.StartsWith("Nav_") && !ignoreFields.Contains(p.Name)
                            && !Attribute.IsDefined(p, typeof(System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute)))
                .Select(p => p.Name).ToArray();
            CommonService.UpdateEntityNoCommit(entity, fields);
            CommonService.Commit();
        }
    }
}
