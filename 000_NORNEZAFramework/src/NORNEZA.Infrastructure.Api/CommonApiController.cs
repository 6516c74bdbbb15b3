using System.Linq.Expressions;
using System.Reflection;
using log4net;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 控制器公共基类：结果包装、错误、缓存的配置数据
    /// </summary>
    public abstract class CommonApiController : Controller
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CommonApiController));

        /// <summary>
        /// 通用服务
        /// </summary>
        protected ICommonService CommonService => ServiceLocator.Instance.GetService<ICommonService>();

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
        /// 执行并返回分页结果：action 填写结果的数据与总数；异常返回失败结果及其消息
        /// </summary>
        protected PagedActionResult<TResult> SafeGetPagedData<TResult>(Action<PagedActionResult<TResult>> action)
        {
            var result = new PagedActionResult<TResult>();
            try
            {
                action(result);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                result.IsSuccessful = false;
                result.ErrorMessage = ex.GetBaseException().Message;
            }
            return result;
        }

        /// <summary>
        /// 按编号或主键取组织的配置数据，先读 Redis（键：类型名_组织_编号），无则查库后写入
        /// </summary>
        protected TEntity GetEntityByRedis<TEntity>(string key, Guid? orgId) where TEntity : MesEntityBase, new()
        {
            if (string.IsNullOrEmpty(key))
                return null;
            var redisKey = typeof(TEntity).Name + "_" + orgId + "_" + key;
            var cached = CsRedisManager.StringGet(redisKey);
            if (!string.IsNullOrEmpty(cached))
                return JsonConvert.DeserializeObject<TEntity>(cached);
            Expression<Func<TEntity, bool>> expression;
            if (Guid.TryParse(key, out var id))
                expression = t => t.ID == id;
            else
            {
                var parameter = Expression.Parameter(typeof(TEntity), "t");
                var code = typeof(TEntity).GetProperty("CODE");
                if (code == null)
                    return null;
                expression = Expression.Lambda<Func<TEntity, bool>>(Expression.Equal(Expression.Property(parameter, code), Expression.Constant(key)), parameter);
            }
            var entity = CommonService.GetEntity(expression, new BaseFilter(orgId));
            if (entity != null)
                CsRedisManager.StringSet(redisKey, JsonConvert.SerializeObject(entity, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            return entity;
        }

        protected TEntity GetEntityByRedis<TEntity>(Guid key, Guid? orgId) where TEntity : MesEntityBase, new()
            => GetEntityByRedis<TEntity>(key.ToString(), orgId);
    }
}
