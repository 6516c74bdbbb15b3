/*
 * Binds entity type T to the generic helpers of the base class CommonApiController, so a derived
 * controller can query, page, save and delete T without repeating the type argument. Nearly every
 * protected member is a one-line forward to a generic base method, mostly of the same name. The
 * two public actions, PostModifyByState and PageSelect, are HTTP POST endpoints that read a
 * JObject body and call those forwarders.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 控制器基类：实体 T 的通用增删改查，作用于当前租户库
    /// </summary>
    public abstract class NORNEZAApiController<T> : CommonApiController where T : MesEntityBase, new()
    {
        #region 通用接口

        /// <summary>
        /// Each forwarder passes its arguments unchanged and only fixes the type argument as T.
        /// </summary>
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

        /// <summary>
        /// A call such as WitEntity(expr, filter) with no includes binds here rather than to the
        /// params overload below, because C# prefers the normal form over the expanded params form.
        /// </summary>
        protected JsonActionResult<T> WitEntity(Expression<Func<T, bool>> expression = null, KeywordFilter filter = null)
            => WitEntity<T>(expression, filter);

        /// <summary>
        /// 查询单条，另带导航 includes（加入过滤条件的 Include）
        /// </summary>
        protected JsonActionResult<T> WitEntity(Expression<Func<T, bool>> expression, KeywordFilter filter, params string[] includes)
        {
            // Creates a filter when none is given so the includes have somewhere to go.
            filter ??= new KeywordFilter();
            // Skips names already in filter.Include, so nothing is listed twice: with Include
            // ["Lines"] and includes ["Lines","Owner"], only "Owner" is added.
            foreach (var include in includes.Where(i => !filter.Include.Contains(i)))
                filter.Include.Add(include);
            return WitEntity<T>(expression, filter);
        }

        /// <summary>
        /// 仅按过滤条件查询（无附加表达式）
        /// </summary>
        protected JsonActionResult<IEnumerable<T>> WitEntities(KeywordFilter filter)
            => WitEntities<T>(null, filter);

        /// <summary>
        /// These filter-only overloads pass a null expression, leaving selection to the filter
        /// alone.
        /// </summary>
        protected JsonActionResult<IEnumerable<T>> WitOrderEntities(KeywordFilter filter)
            => WitOrderEntities<T>(null, filter);

        protected PagedActionResult<T> WitPaged(BasePageFilter filter)
            => WitPaged<T>(null, filter);

        protected PagedActionResult<T> WitOrderPaged(BasePageFilter filter)
            => WitOrderPaged<T>(null, filter);

        protected JsonActionResult<T> WitEntity(KeywordFilter filter)
            => WitEntity<T>(null, filter);

        /// <summary>
        /// Returns nothing, so the caller cannot tell from here how many rows matched.
        /// </summary>
        protected void DeleteEntity(Expression<Func<T, bool>> expression)
            => DeleteEntity<T>(expression);

        /// <summary>
        /// 分页结果由 action 填写；异常返回失败结果及其消息
        /// </summary>
        protected PagedActionResult<T> SafeGetPagedData(Action<PagedActionResult<T>> action)
            => SafeGetPagedData<T>(action);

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

        /// <summary>
        /// 按主键取 T
        /// </summary>
        protected T GetEntity(string id, params string[] include)
            => GetEntity<T>(id, include);

        /// <summary>
        /// 按条件与过滤取 T
        /// </summary>
        protected T GetEntity(Expression<Func<T, bool>> expression, BaseFilter filter, params string[] include)
            => GetEntity<T>(expression, filter, include);

        /// <summary>
        /// 按主键软删除 T（不提交）
        /// </summary>
        protected void DeleteEntityNoCommit(string id)
            => DeleteEntityNoCommit<T>(id);

        /// <summary>
        /// 按状态保存：data 为 T 的记录；控制器可重写以一并保存待办、审批等
        /// </summary>
        [HttpPost("PostModifyByState")]
        public virtual ActionResult PostModifyByState([FromBody] JObject obj)
        {
            // An absent or null "data" value gives a null entity, and nothing is saved.
            var entity = obj["data"]?.ToObject<T>();
            if (entity != null)
                UpdateEntity(entity);
            // Success is returned whether or not an entity was saved.
            return OperationResult(EnumOperationResult.Success);
        }

        /// <summary>
        /// 分页查询：page 页码、rows 每页行数、rules 过滤规则（JSON），返回 { success, total, rows }
        /// </summary>
        [HttpPost("PageSelect")]
        public virtual ActionResult PageSelect([FromBody] JObject o)
        {
            // The body must carry both page and rows, and each must convert to an int.
            var filter = new BasePageFilter(o["page"].ToObject<int>(), o["rows"].ToObject<int>());
            // rules may be a JSON array or a string holding one, since its text is deserialized
            // again. If it deserializes to null, an empty rule list is used, so the page is not
            // filtered.
            filter.FilterGroup.Rules = JsonConvert.DeserializeObject<List<FilterRule>>(o["rules"].ToString()) ?? new List<FilterRule>();
            // No extra expression is passed, so only the filter rules limit the rows, and the
            // ordered paging variant is used.
            var data = GetOrderPageEntities(null, filter);
            // The result is serialized by hand into { success, total, rows } rather than returned
            // as the paged result type. success is always true here.
            return Content(JsonConvert.SerializeObject(new { success = true, total = data.TotalCount, rows = data.Data }));
        }
    }
}
