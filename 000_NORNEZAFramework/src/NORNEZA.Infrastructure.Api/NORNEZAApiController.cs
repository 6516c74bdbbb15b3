using log4net;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 控制器基类：实体 T 的通用增删改查，作用于当前租户库
    /// </summary>
    public abstract class NORNEZAApiController<T> : CommonApiController where T : MesEntityBase, new()
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NORNEZAApiController<T>));

        /// <summary>
        /// 通用服务
        /// </summary>
        protected ICommonService CommonService => ServiceLocator.Instance.GetService<ICommonService>();

        #region 查询

        protected TEntity GetEntity<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity(expression, filter, includes);

        protected TEntity GetEntity<TEntity>(Expression<Func<TEntity, bool>> expression, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity(expression, null, includes);

        /// <summary>
        /// 按条件取一个实体；isTrack 为是否跟踪（查询总是新取，不影响结果）
        /// </summary>
        protected TEntity GetEntity<TEntity>(Expression<Func<TEntity, bool>> expression, bool isTrack, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity(expression, null, includes);

        protected TEntity GetEntity<TEntity>(string id, params string[] includes) where TEntity : MesEntityBase, new()
            => GetEntity<TEntity>(Guid.Parse(id), includes);

        protected TEntity GetEntity<TEntity>(Guid id, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity<TEntity>(t => t.ID == id, null, includes);

        protected IEnumerable<TEntity> GetEntities<TEntity>(Expression<Func<TEntity, bool>> expression = null, BaseFilter filter = null, params string[] includeChildren) where TEntity : MesEntityBase, new()
            => CommonService.GetEntities(expression, filter, false, includeChildren);

        protected IEnumerable<TEntity> GetOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, params string[] include) where TEntity : MesEntityBase, new()
            => CommonService.GetEntities(expression, filter, true, include);

        protected PagedActionResult<TEntity> GetPageEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter filter) where TEntity : MesEntityBase, new()
            => CommonService.GetPageEntities(expression, filter, false);

        protected PagedActionResult<TEntity> GetOrderPageEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter filter) where TEntity : MesEntityBase, new()
            => CommonService.GetPageEntities(expression, filter, true);

        protected IEnumerable<TreeNode<TEntity>> GetTreeOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, bool rootSelectable = true) where TEntity : TreeEntityBase<TEntity>, new()
            => CommonService.GetTreeEntities(expression, filter, rootSelectable);

        protected int GetCount<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null) where TEntity : MesEntityBase, new()
            => CommonService.GetCount(expression, filter);

        #endregion

        #region 保存与删除

        protected void AddEntityNoCommit<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => CommonService.AddEntityNoCommit(entity);

        protected void UpdateEntityNoCommit<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => CommonService.UpdateEntityNoCommit(entity);

        protected void BantchSaveEntityNoCommit<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
        {
            foreach (var entity in entities)
                CommonService.UpdateEntityNoCommit(entity);
        }

        protected void DeleteEntityNoCommit<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => DeleteEntityNoCommit<TEntity>(entity.ID);

        protected void DeleteEntityNoCommit<TEntity>(Guid id) where TEntity : MesEntityBase, new()
            => CommonService.DeleteEntityNoCommit<TEntity>(new[] { id }, false);

        /// <summary>
        /// 只保存指定字段
        /// </summary>
        protected void UpdateEntityNoCommit<TEntity>(TEntity entity, params string[] updateFields) where TEntity : MesEntityBase, new()
            => CommonService.UpdateEntityNoCommit(entity, updateFields);

        protected void BantchAddEntityNoCommit<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
        {
            foreach (var entity in entities)
                CommonService.AddEntityNoCommit(entity);
        }

        protected void BantchUpdateEntityNoCommit<TEntity>(IEnumerable<TEntity> entities, params string[] updateFields) where TEntity : MesEntityBase, new()
        {
            foreach (var entity in entities)
                CommonService.UpdateEntityNoCommit(entity, updateFields);
        }

        protected void BantchDeleteEntityNoCommit<TEntity>(IEnumerable<Guid> ids) where TEntity : MesEntityBase, new()
            => CommonService.DeleteEntityNoCommit<TEntity>(ids, false);

        protected void DeleteEntityNoCommit<TEntity>(Expression<Func<TEntity, bool>> expression) where TEntity : MesEntityBase, new()
            => CommonService.DeleteEntityNoCommit(expression, false);

        protected void BantchAddEntity<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => BantchAddEntityNoCommit(entities));

        protected void BantchUpdateEntity<TEntity>(IEnumerable<TEntity> entities, params string[] updateFields) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => BantchUpdateEntityNoCommit(entities, updateFields));

        protected void BantchSaveEntity<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => BantchSaveEntityNoCommit(entities));

        protected void DeleteEntity<TEntity>(string id) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => DeleteEntityNoCommit<TEntity>(Guid.Parse(id)));

        protected void DeleteEntity<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => DeleteEntityNoCommit<TEntity>(entity.ID));

        protected void DeleteEntity<TEntity>(Expression<Func<TEntity, bool>> expression) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => DeleteEntityNoCommit(expression));

        protected void DeleteEntity(Expression<Func<T, bool>> expression)
            => DeleteEntity<T>(expression);

        protected void AddEntity<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => AddEntityNoCommit(entity));

        protected void UpdateEntity<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => UpdateEntityNoCommit(entity));

        /// <summary>
        /// 执行暂存的变更后一次提交
        /// </summary>
        protected void UnifiedCommit(Action action)
        {
            action();
            CommonService.Commit();
        }

        /// <summary>
        /// 在一个数据库事务中执行（其中每次保存各自提交），出错则全部回滚
        /// </summary>
        protected void WitCommitTransaction(Action action)
        {
            using (var transaction = ServiceLocator.Instance.GetService<IRepository>().BeginTransaction())
            {
                action();
                transaction.Commit();
            }
        }

        #endregion

        #region 错误处理

        /// <summary>
        /// 抛出业务错误，错误码作为失败结果的消息
        /// </summary>
        protected void ThrowError(string code)
        {
            throw new BusinessException(code);
        }

        /// <summary>
        /// 执行并包装结果；异常返回失败结果及其消息
        /// </summary>
        protected JsonActionResult<TResult> SafeExecute<TResult>(Func<TResult> func, TResult defaultValue = default(TResult))
        {
            var result = new JsonActionResult<TResult>();
            try
            {
                result.Data = func();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                result.IsSuccessful = false;
                result.ErrorMessage = ex.GetBaseException().Message;
                result.Data = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// 执行分页查询并包装结果；异常返回失败结果及其消息
        /// </summary>
        protected PagedActionResult<TEntity> SafeGetPagedData<TEntity>(Action<PagedActionResult<TEntity>> action)
            => SafePaged(() =>
            {
                var result = new PagedActionResult<TEntity>();
                action(result);
                return result;
            });

        protected PagedActionResult<T> SafeGetPagedData(Action<PagedActionResult<T>> action)
            => SafeGetPagedData<T>(action);

        private PagedActionResult<TEntity> SafePaged<TEntity>(Func<PagedActionResult<TEntity>> func)
        {
            try
            {
                return func();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return new PagedActionResult<TEntity> { IsSuccessful = false, ErrorMessage = ex.GetBaseException().Message };
            }
        }

        private static IEnumerable<Guid> ParseIds(string ids)
            => (ids ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => Guid.Parse(t.Trim())).ToList();

        #endregion

        #region 通用接口

        protected IEnumerable<T> GetEntities(Expression<Func<T, bool>> expression, BaseFilter filter = null, params string[] include)
            => GetEntities<T>(expression, filter, include);

        protected IEnumerable<T> GetOrderEntities(Expression<Func<T, bool>> expression, BaseFilter filter = null, params string[] include)
            => GetOrderEntities<T>(expression, filter, include);

        protected PagedActionResult<T> GetOrderPageEntities(Expression<Func<T, bool>> expression, BasePageFilter filter)
            => GetOrderPageEntities<T>(expression, filter);

        protected JsonActionResult<IEnumerable<T>> WitEntities(Expression<Func<T, bool>> expression = null, KeywordFilter filter = null)
            => WitEntities<T>(expression, filter);

        protected JsonActionResult<IEnumerable<T>> WitOrderEntities(Expression<Func<T, bool>> expression = null, KeywordFilter filter = null)
            => WitOrderEntities<T>(expression, filter);

        protected PagedActionResult<T> WitPaged(Expression<Func<T, bool>> expression = null, BasePageFilter pageFilter = null)
            => WitPaged<T>(expression, pageFilter);

        protected PagedActionResult<T> WitOrderPaged(Expression<Func<T, bool>> expression = null, BasePageFilter pageFilter = null)
            => WitOrderPaged<T>(expression, pageFilter);

        protected JsonActionResult<T> WitEntity(Expression<Func<T, bool>> expression = null, KeywordFilter filter = null)
            => WitEntity<T>(expression, filter);

        /// <summary>
        /// 仅按过滤条件查询（无附加表达式）
        /// </summary>
        protected JsonActionResult<IEnumerable<T>> WitEntities(KeywordFilter filter)
            => WitEntities<T>(null, filter);

        protected JsonActionResult<IEnumerable<T>> WitOrderEntities(KeywordFilter filter)
            => WitOrderEntities<T>(null, filter);

        protected PagedActionResult<T> WitPaged(BasePageFilter pageFilter)
            => WitPaged<T>(null, pageFilter);

        protected PagedActionResult<T> WitOrderPaged(BasePageFilter pageFilter)
            => WitOrderPaged<T>(null, pageFilter);

        protected JsonActionResult<T> WitEntity(KeywordFilter filter)
            => WitEntity<T>(null, filter);

        protected JsonActionResult<IEnumerable<TEntity>> WitEntities<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetEntities(expression, filter));

        protected JsonActionResult<IEnumerable<TEntity>> WitOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetOrderEntities(expression, filter));

        protected PagedActionResult<TEntity> WitPaged<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter pageFilter) where TEntity : MesEntityBase, new()
            => SafePaged(() => GetPageEntities(expression, pageFilter));

        protected PagedActionResult<TEntity> WitOrderPaged<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter pageFilter) where TEntity : MesEntityBase, new()
            => SafePaged(() => GetOrderPageEntities(expression, pageFilter));

        protected JsonActionResult<TEntity> WitEntity<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetEntity(expression, filter));

        protected JsonActionResult<bool> WitUpdate<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UpdateEntity(entity); return true; });

        protected JsonActionResult<bool> WitBantchUpdate<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UnifiedCommit(() => BantchSaveEntityNoCommit(entities ?? Enumerable.Empty<TEntity>())); return true; });

        /// <summary>
        /// 软删除：置 IS_DELETED
        /// </summary>
        protected JsonActionResult<bool> WitDelete(string id)
            => WitDelete<T>(id);

        /// <summary>
        /// 物理删除
        /// </summary>
        protected JsonActionResult<bool> WitRealDelete(string id)
            => WitRealDelete<T>(id);

        /// <summary>
        /// 批量软删除，ids 以逗号分隔
        /// </summary>
        protected JsonActionResult<bool> WitBatchDelete(string ids)
            => WitDelete<T>(ids);

        /// <summary>
        /// 批量物理删除，ids 以逗号分隔
        /// </summary>
        protected JsonActionResult<bool> WitRealBatchDelete(string ids)
            => WitRealDelete<T>(ids);

        #endregion
    }
}
