using System.Linq.Expressions;
using log4net;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 控制器基类：任意实体的查询、保存与错误处理，作用于当前租户库
    /// </summary>
    public abstract class CommonApiController : Controller
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CommonApiController));

        /// <summary>
        /// 通用服务
        /// </summary>
        protected ICommonService CommonService => ServiceLocator.Instance.GetService<ICommonService>();

        #region 查询

        protected TEntity GetEntity<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity(expression, filter, includes);

        protected TEntity GetEntity<TEntity>(Expression<Func<TEntity, bool>> expression, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity(expression, null, includes);

        protected TEntity GetEntity<TEntity>(string id, params string[] includes) where TEntity : MesEntityBase, new()
            => GetEntity<TEntity>(Guid.Parse(id), includes);

        protected TEntity GetEntity<TEntity>(Guid id, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity<TEntity>(t => t.ID == id, null, includes);

        protected IEnumerable<TEntity> GetEntities<TEntity>(Expression<Func<TEntity, bool>> expression = null, BaseFilter filter = null, params string[] includeChildren) where TEntity : MesEntityBase, new()
            => CommonService.GetEntities(expression, filter, false, includeChildren);

        protected IEnumerable<TEntity> GetOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, params string[] include) where TEntity : MesEntityBase, new()
            => CommonService.GetEntities(expression, filter, true, include);

        protected PagedActionResult<TEntity> GetPageEntities<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordPageFilter filter) where TEntity : MesEntityBase, new()
            => CommonService.GetPageEntities(expression, filter, false);

        protected PagedActionResult<TEntity> GetOrderPageEntities<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordPageFilter filter) where TEntity : MesEntityBase, new()
            => CommonService.GetPageEntities(expression, filter, true);

        protected IEnumerable<TreeNode<TEntity>> GetTreeOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, bool rootSelectable = true) where TEntity : TreeEntityBase<TEntity>, new()
            => CommonService.GetTreeEntities(expression, filter, rootSelectable);

        /// <summary>
        /// 经 Redis 缓存的查询：同一租户、实体与条件的结果缓存 60 秒，期间从 Redis 读取
        /// </summary>
        protected IEnumerable<TEntity> GetEntitiesByRedis<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null) where TEntity : MesEntityBase, new()
        {
            var condition = expression?.ToString() + JsonConvert.SerializeObject(filter);
            var hash = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(condition)));
            var key = "Entities_" + typeof(TEntity).Name + "_" + HttpContext?.Request.Headers["Tenant"] + "_" + hash;
            if (CsRedisManager.KeyExists(key))
                return CsRedisManager.StringGet<List<TEntity>>(key);
            var list = GetEntities(expression, filter).ToList();
            CsRedisManager.StringSet(key, list, 60);
            return list;
        }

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

        protected void DeleteEntityNoCommit<TEntity>(Guid id) where TEntity : MesEntityBase, new()
            => CommonService.DeleteEntityNoCommit<TEntity>(new[] { id }, false);

        protected void DeleteEntity<TEntity>(string id) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => DeleteEntityNoCommit<TEntity>(Guid.Parse(id)));

        protected void DeleteEntity<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => DeleteEntityNoCommit<TEntity>(entity.ID));

        protected void DeleteEntity<TEntity>(Expression<Func<TEntity, bool>> expression) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => DeleteEntityNoCommit(expression));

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

        /// <summary>
        /// 批量删除（置 IS_DELETED）后一次提交
        /// </summary>
        protected void BantchDeleteEntity<TEntity>(IEnumerable<Guid> ids) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => CommonService.DeleteEntityNoCommit<TEntity>(ids, false));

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
        /// 抛出业务错误，消息为错误码及其参数
        /// </summary>
        protected void ThrowError(string code, params string[] args)
        {
            throw new BusinessException(args == null || args.Length == 0 ? code : code + ":" + string.Join(",", args));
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
        /// 分页结果由 action 填写；异常返回失败结果及其消息
        /// </summary>
        protected PagedActionResult<TEntity> SafeGetPagedData<TEntity>(Action<PagedActionResult<TEntity>> action)
            => SafePaged(() =>
            {
                var result = new PagedActionResult<TEntity>();
                action(result);
                return result;
            });

        protected PagedActionResult<TEntity> SafePaged<TEntity>(Func<PagedActionResult<TEntity>> func)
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

        protected JsonActionResult<IEnumerable<TEntity>> WitEntities<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetEntities(expression, filter));

        protected JsonActionResult<IEnumerable<TEntity>> WitOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetOrderEntities(expression, filter));

        protected PagedActionResult<TEntity> WitPaged<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordPageFilter pageFilter) where TEntity : MesEntityBase, new()
            => SafePaged(() => GetPageEntities(expression, pageFilter));

        protected PagedActionResult<TEntity> WitOrderPaged<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordPageFilter pageFilter) where TEntity : MesEntityBase, new()
            => SafePaged(() => GetOrderPageEntities(expression, pageFilter));

        protected JsonActionResult<TEntity> WitEntity<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetEntity(expression, filter));

        protected JsonActionResult<bool> WitUpdate<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UpdateEntity(entity); return true; });

        protected JsonActionResult<bool> WitBantchUpdate<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UnifiedCommit(() => BantchSaveEntityNoCommit(entities ?? Enumerable.Empty<TEntity>())); return true; });

        protected JsonActionResult<bool> WitDelete<TEntity>(string id) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UnifiedCommit(() => CommonService.DeleteEntityNoCommit<TEntity>(ParseIds(id), false)); return true; });

        protected JsonActionResult<bool> WitRealDelete<TEntity>(string id) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UnifiedCommit(() => CommonService.DeleteEntityNoCommit<TEntity>(ParseIds(id), true)); return true; });

        protected JsonActionResult<bool> WitRealBatchDelete<TEntity>(string ids) where TEntity : MesEntityBase, new()
            => WitRealDelete<TEntity>(ids);

        #endregion
    }
}
