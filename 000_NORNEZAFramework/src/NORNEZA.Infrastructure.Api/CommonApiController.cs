/*
 * Gives controllers a shared toolkit over the tenant database. It covers entity reads, staged and
 * committed writes, Redis-backed lookups, raw ADO.NET access to other databases, and result
 * wrappers that turn exceptions into failure objects. Services are resolved through ServiceLocator
 * on every property access, and DbContext and DapperContext build a new wrapper each time. The
 * NoCommit methods only stage changes on CommonService, while the committing forms run them inside
 * UnifiedCommit, which calls Commit once at the end. The Wit methods combine a keyword predicate,
 * a read or write, and SafeExecute or SafePaged, so an action can return their result directly.
 */
using System.Data.Common;
using System.Data;
using Microsoft.EntityFrameworkCore;
using NORNEZA.Infrastructure.EF;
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
        /// <summary>
        /// One logger serves every derived controller. Each wrapper below logs the full exception
        /// here before reducing it to a message.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CommonApiController));

        /// <summary>
        /// 通用服务
        /// </summary>
        protected ICommonService CommonService => ServiceLocator.Instance.GetService<ICommonService>();

        /// <summary>
        /// 租户库上的直接查询（Db.Queryable、ExecuteDataset）
        /// </summary>
        protected SqlDbContext DbContext => new SqlDbContext((EfDbContext)ServiceLocator.Instance.GetService<IUnitOfWork>());

        /// <summary>
        /// 租户库上的 Dapper 查询（DapperConnection）
        /// </summary>
        protected DapperContext DapperContext => new DapperContext((EfDbContext)ServiceLocator.Instance.GetService<IUnitOfWork>());

        /// <summary>
        /// 应用上下文：控制器中的 AppContext 指 NORNEZA 的上下文，而非 System.AppContext
        /// </summary>
        protected static class AppContext
        {
            /// <summary>
            /// 当前请求的会话
            /// </summary>
            public static ISession CurrentSession => Api.AppContext.CurrentSession;

            /// <summary>
            /// 程序目录
            /// </summary>
            public static string BaseDirectory => System.AppContext.BaseDirectory;
        }

        #region 查询

        /// <summary>
        /// Both the predicate and the filter default to null and are forwarded unchanged, and the
        /// include paths travel with them.
        /// </summary>
        protected TEntity GetEntity<TEntity>(Expression<Func<TEntity, bool>> expression = null, BaseFilter filter = null, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity(expression, filter, includes);

        /// <summary>
        /// Lets a caller pass include paths right after the predicate without writing a null
        /// filter. C# picks this overload because a string argument cannot bind to BaseFilter.
        /// </summary>
        protected TEntity GetEntity<TEntity>(Expression<Func<TEntity, bool>> expression, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity(expression, null, includes);

        /// <summary>
        /// Guid.Parse throws FormatException for text that is not a Guid, so a malformed id fails
        /// before any query runs.
        /// </summary>
        protected TEntity GetEntity<TEntity>(string id, params string[] includes) where TEntity : MesEntityBase, new()
            => GetEntity<TEntity>(Guid.Parse(id), includes);

        protected TEntity GetEntity<TEntity>(Guid id, params string[] includes) where TEntity : MesEntityBase, new()
            => CommonService.GetEntity<TEntity>(t => t.ID == id, null, includes);

        protected IEnumerable<TEntity> GetEntities<TEntity>(Expression<Func<TEntity, bool>> expression = null, BaseFilter filter = null, params string[] includeChildren) where TEntity : MesEntityBase, new()
            => CommonService.GetEntities(expression, filter, false, includeChildren);

        /// <summary>
        /// Identical to GetEntities except that it passes true instead of false as CommonService's
        /// third argument. The paged pair below differs in the same way.
        /// </summary>
        protected IEnumerable<TEntity> GetOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, params string[] include) where TEntity : MesEntityBase, new()
            => CommonService.GetEntities(expression, filter, true, include);

        protected PagedActionResult<TEntity> GetPageEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter filter) where TEntity : MesEntityBase, new()
            => CommonService.GetPageEntities(expression, filter, false);

        protected PagedActionResult<TEntity> GetOrderPageEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter filter) where TEntity : MesEntityBase, new()
            => CommonService.GetPageEntities(expression, filter, true);

        protected IEnumerable<TreeNode<TEntity>> GetTreeOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, bool rootSelectable = true) where TEntity : TreeEntityBase<TEntity>, new()
            => CommonService.GetTreeEntities(expression, filter, rootSelectable);

        /// <summary>
        /// 按可空主键取；主键为空时为 null
        /// </summary>
        protected TEntity GetEntity<TEntity>(Guid? id, params string[] includes) where TEntity : MesEntityBase, new()
            => id.HasValue ? GetEntity<TEntity>(id.Value, includes) : null;

        /// <summary>
        /// 保存并提交；code 为调用方的结果码
        /// </summary>
        protected bool UpdateEntity<TEntity>(TEntity entity, NORNEZA.BaseData.Domain.Enums.APIResultCode code) where TEntity : MesEntityBase, new()
            => UpdateEntity(entity);

        /// <summary>
        /// 在当前工作单元中暂存实体
        /// </summary>
        protected OrmSession Orm => new OrmSession(CommonService);

        /// <summary>
        /// 数据会话（Session.Get、Session.GetAll）：即 Orm
        /// </summary>
        protected OrmSession Session => Orm;

        /// <summary>
        /// 当前登录用户与当前模块
        /// </summary>
        protected CurrentUserInfo CurrentUserInfo => new CurrentUserInfo(AppContext.CurrentSession, RouteData?.Values["controller"]?.ToString(), ControllerContext?.ActionDescriptor?.AttributeRouteInfo?.Template);

        /// <summary>
        /// 当前登录用户（同 CurrentUserInfo）
        /// </summary>
        protected CurrentUserInfo UserInfo => CurrentUserInfo;

        /// <summary>
        /// 审批节点：按模板节点建一条审批明细，审批人为该节点角色的第一个用户
        /// </summary>
        protected NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_DETAIL UnifiedApproveDetailModel(List<NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER> approveUsers, NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE approve, string tempCode, NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL tempDetail)
        {
            // The first user in the list becomes the approver. An empty list leaves every approver
            // and department field null, while a null list throws. The new detail gets its own
            // Guid at once, copies the node number into both NUM and the execution sequence,
            // starts with status 0, and keeps the template code in REMARK.
            var user = approveUsers.FirstOrDefault();
            return new NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_DETAIL
            {
                ID = Guid.NewGuid(),
                ORG_ID = approve.ORG_ID,
                APPROVE_ID = approve.ID,
                NAME = tempDetail.NAME,
                NUM = tempDetail.NUM,
                APPROVE_NOTE_EXCUTE_SEQ = tempDetail.NUM,
                APPROVE_ROLE_ID = tempDetail.APPROVE_ROLE_ID,
                APPROVE_ROLE_NAME = tempDetail.Nav_ApproveRole?.NAME,
                APPROVE_USER_ID = user?.ID,
                APPROVE_USER_NAME = user?.NAME,
                APPROVE_DEPARTMENT_ID = user?.DEPARTMENT_ID,
                APPROVE_DEPARTMENT_NAME = user?.Nav_Department?.NAME,
                IS_ALLOW_UPDATE = tempDetail.IS_ALLOW_UPDATE,
                REMARK = tempCode,
                NODE_APPROVE_STATUS = 0,
            };
        }

        /// <summary>
        /// 按主键取；fromRedis 为 true 时走缓存（缓存与库一致，都读库）
        /// 按主键取，实体不被跟踪（缓存中取出的实体也是如此；缓存与库一致，都读库）
        /// </summary>
        protected TEntity GetEntity<TEntity>(string id, bool fromRedis, params string[] include) where TEntity : MesEntityBase, new()
        {
            // Guid.Parse throws FormatException on a malformed id before the predicate overload
            // runs.
            var key = Guid.Parse(id);
            return GetEntity<TEntity>(t => t.ID == key, false, include);
        }

        /// <summary>
        /// 按条件取一条，实体不被跟踪（如审批流置空其导航后保存，导航的改动不影响库中的明细；保存经 Update…NoCommit）
        /// </summary>
        protected TEntity GetEntity<TEntity>(Expression<Func<TEntity, bool>> expression, bool isTracking, params string[] include) where TEntity : MesEntityBase, new()
            => CommonService.Query(expression, null, true, include).AsNoTracking().FirstOrDefault();

        /// <summary>
        /// 按 orderBy 升序（ascending 为 false 时降序）
        /// </summary>
        protected IEnumerable<TEntity> GetEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter, Expression<Func<TEntity, object>> orderBy, bool ascending = true) where TEntity : MesEntityBase, new()
        {
            // The ordering is added to the IQueryable, so sorting happens in the query, and ToList
            // runs it at once. A null orderBy makes Queryable.OrderBy throw ArgumentNullException.
            var query = CommonService.Query(expression, filter, false);
            return (ascending ? query.OrderBy(orderBy) : query.OrderByDescending(orderBy)).ToList();
        }

        /// <summary>
        /// 按 orderBy 排序（为 null 时不排序：GetEntities(expression, null) 的 null 条件也落到这里）
        /// </summary>
        protected IEnumerable<TEntity> GetEntities<TEntity>(Expression<Func<TEntity, bool>> expression, Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy, BaseFilter filter = null) where TEntity : MesEntityBase, new()
            => orderBy == null ? CommonService.Query(expression, filter, false).ToList() : orderBy(CommonService.Query(expression, filter, false)).ToList();

        /// <summary>
        /// 缓存的实体集：key 为实体 [RedisKey] 列的值（没有 key 时不按该列）
        /// </summary>
        protected List<TEntity> GetEntitiesByRedis<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null, string key = null, params string[] include) where TEntity : MesEntityBase, new()
        {
            // Reads the property name from the entity class's [RedisKey] attribute. Types without
            // it give null, and the key argument is then ignored. For example, a Field of CODE
            // with key "A01" adds t.CODE == "A01" to the caller's predicate.
            var field = RedisKeyField<TEntity>();
            if (!string.IsNullOrEmpty(key) && field != null)
                expression = expression.And(FieldEquals<TEntity>(field, key));
            // Rows are read through CommonService with true as the third argument, and ToList
            // hands the caller its own list.
            return CommonService.GetEntities(expression, filter, true, include).ToList();
        }

        /// <summary>
        /// Passes a null predicate and no key, so only the filter limits the rows.
        /// </summary>
        protected List<TEntity> GetEntitiesByRedis<TEntity>(BaseFilter filter) where TEntity : MesEntityBase, new()
            => GetEntitiesByRedis<TEntity>(null, filter);

        /// <summary>
        /// 按编号或主键取组织的配置数据，先读 Redis（键：类型名_组织_编号），无则查库后写入
        /// </summary>
        protected TEntity GetEntityByRedis<TEntity>(string key, Guid? orgId) where TEntity : MesEntityBase, new()
        {
            // An empty or null key returns null without touching Redis or the database.
            if (string.IsNullOrEmpty(key))
                return null;
            // The key joins the type name, the Tenant header, the org ID and the key with
            // underscores. A missing request or header and a null orgId each become empty text, so
            // tenant t1 with no org and code A01 gives "T_X_t1__A01". Including the tenant keeps
            // one tenant's cached rows from being returned to another.
            var redisKey = typeof(TEntity).Name + "_" + HttpContext?.Request.Headers["Tenant"] + "_" + orgId + "_" + key;
            var cached = CsRedisManager.StringGet(redisKey);
            // A hit is returned as a new object deserialized from the cached JSON, not one loaded
            // through CommonService.
            if (!string.IsNullOrEmpty(cached))
                return JsonConvert.DeserializeObject<TEntity>(cached);
            Expression<Func<TEntity, bool>> expression;
            // A key that parses as a Guid is matched against ID. Any other text is matched against
            // a CODE property found by reflection, since TEntity is not known to have one at
            // compile time.
            if (Guid.TryParse(key, out var id))
                expression = t => t.ID == id;
            else
            {
                var parameter = Expression.Parameter(typeof(TEntity), "t");
                var code = typeof(TEntity).GetProperty("CODE");
                // Entity types without CODE return null, and nothing is cached.
                if (code == null)
                    return null;
                // CODE must be a string property, because Expression.Equal throws
                // InvalidOperationException when the string constant's type differs from the
                // property type.
                expression = Expression.Lambda<Func<TEntity, bool>>(Expression.Equal(Expression.Property(parameter, code), Expression.Constant(key)), parameter);
            }
            var entity = CommonService.GetEntity(expression, new BaseFilter(orgId));
            // Only found rows are cached, so a missing key reaches the database on every call.
            // ReferenceLoopHandling.Ignore stops navigation cycles from throwing during
            // serialization, and the entry is written without expiry.
            if (entity != null)
                CsRedisManager.StringSet(redisKey, JsonConvert.SerializeObject(entity, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            return entity;
        }

        /// <summary>
        /// Guid.ToString gives the standard hyphenated form, which parses back and takes the ID
        /// branch above.
        /// </summary>
        protected TEntity GetEntityByRedis<TEntity>(Guid key, Guid? orgId) where TEntity : MesEntityBase, new()
            => GetEntityByRedis<TEntity>(key.ToString(), orgId);

        /// <summary>
        /// The result is null when TEntity carries no [RedisKey] attribute.
        /// </summary>
        private static string RedisKeyField<TEntity>()
            => ((RedisKeyAttribute)Attribute.GetCustomAttribute(typeof(TEntity), typeof(RedisKeyAttribute)))?.Field;

        private static Expression<Func<TEntity, bool>> FieldEquals<TEntity>(string field, string key)
        {
            var parameter = Expression.Parameter(typeof(TEntity), "t");
            // Expression.Property throws ArgumentException when the attribute names a property
            // that TEntity lacks.
            var member = Expression.Property(parameter, field);
            var type = Nullable.GetUnderlyingType(member.Type) ?? member.Type;
            // A Guid column with a key that is not a Guid yields a predicate that matches nothing,
            // instead of a parse exception.
            if (type == typeof(Guid) && !Guid.TryParse(key, out _))
                return t => false;
            // Other types go through Convert.ChangeType, so an int? column with key "5" gives the
            // int 5, and text such as "x" throws FormatException. The constant is typed as the
            // column's own type, so a nullable column compares against a matching nullable
            // constant.
            object value = type == typeof(Guid) ? (object)Guid.Parse(key) : Convert.ChangeType(key, type);
            return Expression.Lambda<Func<TEntity, bool>>(Expression.Equal(member, Expression.Constant(value, member.Type)), parameter);
        }

        protected int GetCount<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null) where TEntity : MesEntityBase, new()
            => CommonService.GetCount(expression, filter);

        /// <summary>
        /// 是否有满足条件的数据
        /// </summary>
        protected bool IsAny<TEntity>(Expression<Func<TEntity, bool>> expression, BaseFilter filter = null) where TEntity : MesEntityBase, new()
            => CommonService.Query(expression, filter, false).Any();

        #endregion

        #region 保存与删除

        protected void AddEntityNoCommit<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => CommonService.AddEntityNoCommit(entity);

        protected void UpdateEntityNoCommit<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => CommonService.UpdateEntityNoCommit(entity);

        /// <summary>
        /// Every entity is staged through UpdateEntityNoCommit, and nothing reaches the database
        /// until a later Commit.
        /// </summary>
        protected void BantchSaveEntityNoCommit<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
        {
            foreach (var entity in entities)
                CommonService.UpdateEntityNoCommit(entity);
        }

        /// <summary>
        /// The value false selects the deletion form that BantchDeleteEntity's summary describes as
        /// setting IS_DELETED. WitRealDelete and TreeDeleteEntityNoCommit pass true instead.
        /// </summary>
        protected void DeleteEntityNoCommit<TEntity>(Guid id) where TEntity : MesEntityBase, new()
            => CommonService.DeleteEntityNoCommit<TEntity>(new[] { id }, false);

        protected bool DeleteEntity<TEntity>(string id) where TEntity : MesEntityBase, new()
        {
            // Parsing happens inside the action, so a malformed id throws before Commit and this
            // call saves nothing. The true result only means that no exception occurred.
            UnifiedCommit(() => DeleteEntityNoCommit<TEntity>(Guid.Parse(id)));
            return true;
        }

        /// <summary>
        /// Only entity.ID is read, so the rest of the object does not need to be loaded.
        /// </summary>
        protected void DeleteEntity<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => DeleteEntityNoCommit<TEntity>(entity.ID));

        protected void DeleteEntity<TEntity>(Expression<Func<TEntity, bool>> expression) where TEntity : MesEntityBase, new()
            => UnifiedCommit(() => DeleteEntityNoCommit(expression));

        /// <summary>
        /// 只保存指定字段
        /// </summary>
        protected void UpdateEntityNoCommit<TEntity>(TEntity entity, params string[] updateFields) where TEntity : MesEntityBase, new()
            => CommonService.UpdateEntityNoCommit(entity, updateFields);

        /// <summary>
        /// Entities are added one by one in enumeration order. An exception midway stops the loop,
        /// and the caller's Commit never runs.
        /// </summary>
        protected void BantchAddEntityNoCommit<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
        {
            foreach (var entity in entities)
                CommonService.AddEntityNoCommit(entity);
        }

        /// <summary>
        /// The same updateFields list applies to every entity in the batch.
        /// </summary>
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

        /// <summary>
        /// Returns true whenever no exception escapes, so failures surface only as exceptions.
        /// </summary>
        protected bool UpdateEntity<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
        {
            UnifiedCommit(() => UpdateEntityNoCommit(entity));
            return true;
        }

        protected bool UpdateEntity<TEntity>(TEntity entity, params string[] updateFields) where TEntity : MesEntityBase, new()
        {
            UnifiedCommit(() => UpdateEntityNoCommit(entity, updateFields));
            return true;
        }

        /// <summary>
        /// 保存树节点
        /// </summary>
        protected bool TreeUpdateEntity<TEntity>(TEntity entity) where TEntity : TreeEntityBase<TEntity>, new()
            => UpdateEntity(entity);

        protected void DeleteEntityNoCommit<TEntity>(string id) where TEntity : MesEntityBase, new()
            => DeleteEntityNoCommit<TEntity>(Guid.Parse(id));

        protected void DeleteEntityNoCommit<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => DeleteEntityNoCommit<TEntity>(entity.ID);

        /// <summary>
        /// 执行暂存的变更后一次提交
        /// </summary>
        protected void UnifiedCommit(Action action)
        {
            // If the action throws, Commit is never reached, so this call saves none of what the
            // action staged.
            action();
            CommonService.Commit();
        }

        /// <summary>
        /// 在一个数据库事务中执行（其中每次保存各自提交），出错则全部回滚
        /// </summary>
        protected void WitCommitTransaction(Action action)
        {
            // Commit runs only after the action returns. An exception skips it and leaves the
            // using block to dispose the open transaction.
            using (var transaction = ServiceLocator.Instance.GetService<IRepository>().BeginTransaction())
            {
                action();
                transaction.Commit();
            }
        }

        #endregion

        #region 结果

        /// <summary>
        /// 数据写为 JSON 结果
        /// </summary>
        protected JsonResult ContriToJson(object data) => new JsonResult(data);

        /// <summary>
        /// 操作结果：{ success }，成功为 true
        /// </summary>
        protected ActionResult OperationResult(EnumOperationResult result)
            => Content(JsonConvert.SerializeObject(new { success = result == EnumOperationResult.Success }));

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
            // Arguments follow a colon and are comma-separated, so code E01 with args a and b
            // gives "E01:a,b". Null or empty args give the code alone.
            throw new BusinessException(args == null || args.Length == 0 ? code : code + ":" + string.Join(",", args));
        }

        /// <summary>
        /// 成功结果
        /// </summary>
        protected ResponseResult<TResult> Success<TResult>(TResult data) => new ResponseResult<TResult> { Data = data };

        /// <summary>
        /// 失败结果及异常消息（同 SafeExecute）
        /// </summary>
        protected ResponseResult<TResult> HandleException<TResult>(Exception ex)
        {
            // GetBaseException reaches the innermost exception, so a wrapped database error shows
            // its own message rather than the wrapper's.
            Logger.Error(ex.Message, ex);
            return new ResponseResult<TResult> { IsSuccessful = false, ErrorMessage = ex.GetBaseException().Message };
        }

        /// <summary>
        /// 执行并包装结果；异常返回失败结果及其消息
        /// </summary>
        protected JsonActionResult<TResult> SafeExecute<TResult>(Func<TResult> func, TResult defaultValue = default(TResult))
        {
            var result = new JsonActionResult<TResult>();
            try
            {
                // Any exception from func is caught, logged with its stack, and turned into a
                // failed result. Data is then set to defaultValue, so a failed call can still hand
                // back a chosen fallback such as an empty list.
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
        /// 执行并包装结果；code 为调用方的操作码
        /// </summary>
        protected JsonActionResult<TResult> SafeExecute<TResult>(Func<TResult> func, int code)
            => SafeExecute(func);

        /// <summary>
        /// 异步执行并包装结果；异常返回失败结果及其消息
        /// </summary>
        protected async System.Threading.Tasks.Task<JsonActionResult<TResult>> SafeExecuteAsync<TResult>(Func<System.Threading.Tasks.Task<TResult>> func)
        {
            var result = new JsonActionResult<TResult>();
            try
            {
                // The await sits inside the try, so faults of the returned task are caught as well
                // as synchronous throws. On failure, Data keeps its default.
                result.Data = await func();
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
        /// 分页结果由 action 填写；异常返回失败结果及其消息
        /// </summary>
        protected PagedActionResult<TEntity> SafeGetPagedData<TEntity>(Action<PagedActionResult<TEntity>> action)
            => SafePaged(() =>
            {
                var result = new PagedActionResult<TEntity>();
                // The action fills a fresh result. If it throws, SafePaged discards that partly
                // filled object and returns a new failed one.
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
                // On failure only IsSuccessful and ErrorMessage are set on a new result object.
                return new PagedActionResult<TEntity> { IsSuccessful = false, ErrorMessage = ex.GetBaseException().Message };
            }
        }

        /// <summary>
        /// 按查询条件自身的谓词（关键字）取数
        /// </summary>
        protected IEnumerable<TEntity> GetEntities<TEntity>(KeywordPredicate predicate, BaseFilter filter, params string[] includeChildren) where TEntity : MesEntityBase, new()
            => GetEntities(WithKeyword<TEntity>(null, predicate.Filter), filter, includeChildren);

        /// <summary>
        /// 代码的显示文字；无多语言资源时即代码本身
        /// </summary>
        protected string TranslateCode(string code) => code;

        /// <summary>
        /// 控制器用到的领域服务
        /// </summary>
        protected ServiceContext serviceContext { get; } = new ServiceContext();

        /// <summary>
        /// 通用接口的关键字：编号或名称包含关键字
        /// </summary>
        protected static Expression<Func<TEntity, bool>> WithKeyword<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => string.IsNullOrEmpty(filter?.Keyword) ? expression : expression.And(QueryExpressions.Keyword<TEntity>(filter.Keyword));

        /// <summary>
        /// A null string gives an empty list, and entries are split on commas with empty ones
        /// dropped and each one trimmed, so "g1,,g2" yields two Guids. ToList parses eagerly, so a
        /// bad entry throws at once, inside the caller's SafeExecute.
        /// </summary>
        private static IEnumerable<Guid> ParseIds(string ids)
            => (ids ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => Guid.Parse(t.Trim())).ToList();

        #endregion

        #region 通用接口

        /// <summary>
        /// The keyword condition is added only when the filter carries a keyword. The same filter
        /// object is then passed on as the query filter.
        /// </summary>
        protected JsonActionResult<IEnumerable<TEntity>> WitEntities<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetEntities(WithKeyword(expression, filter), filter));

        protected JsonActionResult<IEnumerable<TEntity>> WitOrderEntities<TEntity>(Expression<Func<TEntity, bool>> expression, KeywordFilter filter) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetOrderEntities(WithKeyword(expression, filter), filter));

        protected PagedActionResult<TEntity> WitPaged<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter pageFilter) where TEntity : MesEntityBase, new()
            => SafePaged(() => GetPageEntities(WithKeyword(expression, pageFilter), pageFilter));

        protected PagedActionResult<TEntity> WitOrderPaged<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter pageFilter) where TEntity : MesEntityBase, new()
            => SafePaged(() => GetOrderPageEntities(WithKeyword(expression, pageFilter), pageFilter));

        protected JsonActionResult<TEntity> WitEntity<TEntity>(Expression<Func<TEntity, bool>> expression = null, KeywordFilter filter = null) where TEntity : MesEntityBase, new()
            => SafeExecute(() => GetEntity(WithKeyword(expression, filter), filter));

        protected JsonActionResult<bool> WitUpdate<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UpdateEntity(entity); return true; });

        /// <summary>
        /// A null list is treated as empty, so the call stages nothing, commits, and still reports
        /// true.
        /// </summary>
        protected JsonActionResult<bool> WitBantchUpdate<TEntity>(IEnumerable<TEntity> entities) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UnifiedCommit(() => BantchSaveEntityNoCommit(entities ?? Enumerable.Empty<TEntity>())); return true; });

        /// <summary>
        /// Accepts one id or a comma-separated list parsed by ParseIds. The value false selects the
        /// same deletion form as BantchDeleteEntity, and all ids go in one commit.
        /// </summary>
        protected JsonActionResult<bool> WitDelete<TEntity>(string id) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UnifiedCommit(() => CommonService.DeleteEntityNoCommit<TEntity>(ParseIds(id), false)); return true; });

        /// <summary>
        /// Same as WitDelete except that it passes true, the form TreeDeleteEntityNoCommit also
        /// uses.
        /// </summary>
        protected JsonActionResult<bool> WitRealDelete<TEntity>(string id) where TEntity : MesEntityBase, new()
            => SafeExecute(() => { UnifiedCommit(() => CommonService.DeleteEntityNoCommit<TEntity>(ParseIds(id), true)); return true; });

        /// <summary>
        /// Forwards unchanged, because ParseIds already handles several comma-separated ids.
        /// </summary>
        protected JsonActionResult<bool> WitRealBatchDelete<TEntity>(string ids) where TEntity : MesEntityBase, new()
            => WitRealDelete<TEntity>(ids);

        #endregion

        #region 树、指定字段与带导航的分页

        /// <summary>
        /// 物理删除满足条件的树节点及其所有下级节点并提交
        /// </summary>
        protected void TreeDeleteEntity<TEntity>(Expression<Func<TEntity, bool>> expression) where TEntity : TreeEntityBase<TEntity>, new()
            => UnifiedCommit(() => TreeDeleteEntityNoCommit(expression));

        /// <summary>
        /// 物理删除满足条件的树节点及其所有下级节点（不提交）
        /// </summary>
        protected void TreeDeleteEntityNoCommit<TEntity>(Expression<Func<TEntity, bool>> expression) where TEntity : TreeEntityBase<TEntity>, new()
        {
            // Starts from the nodes matching the predicate, then repeatedly loads the children
            // whose PARENT_ID is in the last level. For example, root R with children A and B and
            // C under A gives levels [A, B], then [C], then an empty level. IDs already gathered
            // are filtered out, so a PARENT_ID cycle cannot loop forever.
            var ids = GetEntities(expression).Select(t => t.ID).ToList();
            var parents = ids.ToList();
            while (parents.Any())
            {
                // The query captures this local, which holds the level being expanded while
                // parents receives the next one.
                var level = parents;
                parents = GetEntities<TEntity>(t => t.PARENT_ID.HasValue && level.Contains(t.PARENT_ID.Value)).Select(t => t.ID).Where(t => !ids.Contains(t)).ToList();
                ids.AddRange(parents);
            }
            // All collected IDs, the matched nodes included, go in one call with true. A predicate
            // that matches nothing passes an empty list.
            CommonService.DeleteEntityNoCommit<TEntity>(ids, true);
        }

        /// <summary>
        /// 排序分页并加载导航 include
        /// </summary>
        protected PagedActionResult<TEntity> GetOrderPageEntities<TEntity>(Expression<Func<TEntity, bool>> expression, BasePageFilter filter, params string[] include) where TEntity : MesEntityBase, new()
        {
            // Paths are appended to the caller's filter object, so a filter reused for another
            // query keeps them. A null filter throws NullReferenceException.
            foreach (var path in include ?? new string[0])
                filter.Include.Add(path);
            return CommonService.GetPageEntities(expression, filter, true);
        }

        #endregion

        #region 外部数据库

        /// <summary>
        /// 外部数据库的连接（已打开）：PostgreSQL 用 Npgsql；SqlServer 为其替身 SQLite 库；其他类型（如 Oracle）此处无驱动，报错
        /// </summary>
        protected DbConnection InitDbConnection(DataBaseType dataBaseType, string connectionString)
        {
            DbConnection connection;
            switch (dataBaseType)
            {
                case DataBaseType.PostgreSQL:
                    connection = new Npgsql.NpgsqlConnection(connectionString);
                    break;
                case DataBaseType.SqlServer:
                    connection = new Microsoft.Data.Sqlite.SqliteConnection(connectionString);
                    break;
                // Any other database type throws before a connection object is created.
                default:
                    throw new BusinessException("不支持的数据库类型：" + dataBaseType);
            }
            // The connection is returned already open, and the caller owns it and must close or
            // dispose it. ExecuteNonQueryByConn does this by passing closeConnection true.
            connection.Open();
            return connection;
        }

        private static DbCommand Command(DbConnection connection, CommandType commandType, string sql, IEnumerable<DbParameter> parameters)
        {
            // Opens a connection that is passed in closed, so callers may hand over either state.
            if (connection.State != ConnectionState.Open)
                connection.Open();
            var command = connection.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = sql;
            // Null parameters add nothing.
            foreach (var parameter in parameters ?? Enumerable.Empty<DbParameter>())
                command.Parameters.Add(parameter);
            return command;
        }

        /// <summary>
        /// 在连接上执行语句，返回影响的行数；closeConnection 为 true 时执行后关闭连接
        /// </summary>
        protected int ExecuteNonQueryByConn(DataBaseType dataBaseType, DbConnection connection, CommandType commandType, string sql, DbParameter[] parameters = null, bool closeConnection = false)
        {
            try
            {
                using (var command = Command(connection, commandType, sql, parameters))
                    return command.ExecuteNonQuery();
            }
            finally
            {
                // The finally block closes the connection even when the command throws, but only
                // when asked. Otherwise the connection stays open for the caller.
                if (closeConnection)
                    connection.Close();
            }
        }

        /// <summary>
        /// 在连接串所指的数据库上执行语句（执行后关闭连接），返回影响的行数
        /// </summary>
        protected int ExecuteNonQueryByConn<TEntity>(DataBaseType dataBaseType, string connectionString, CommandType commandType, string sql, DbParameter[] parameters = null) where TEntity : MesEntityBase, new()
            => ExecuteNonQueryByConn(dataBaseType, InitDbConnection(dataBaseType, connectionString), commandType, sql, parameters, true);

        /// <summary>
        /// 分页读取：跳过 start 行取 limit 行（limit 不大于 0 时取全部），每页的结果交给 read
        /// </summary>
        protected void ExecuteReaderPageByConn(DataBaseType dataBaseType, DbConnection connection, CommandType commandType, string sql, DbParameter[] parameters, int start, int limit, Action<DbDataReader> read, bool closeConnection = false)
        {
            // The caller's array is copied into a list so the two paging parameters can be added
            // without changing it.
            var all = (parameters ?? new DbParameter[0]).ToList();
            if (limit > 0)
            {
                // Paging wraps the statement as a subquery with LIMIT and OFFSET, syntax that both
                // PostgreSQL and SQLite accept, so start 20 with limit 10 skips 20 rows and
                // returns the next 10. The wrapping needs sql to be query text, so use
                // CommandType.Text when limit is positive.
                sql = "SELECT * FROM (" + sql + ") page_query LIMIT @page_limit OFFSET @page_start";
                // This command only creates parameters of the connection's provider type. It is
                // disposed at once, and its parameters are added to the real command below.
                using (var command = connection.CreateCommand())
                {
                    var limitParameter = command.CreateParameter();
                    limitParameter.ParameterName = "@page_limit";
                    limitParameter.Value = limit;
                    var startParameter = command.CreateParameter();
                    startParameter.ParameterName = "@page_start";
                    startParameter.Value = start;
                    all.Add(limitParameter);
                    all.Add(startParameter);
                }
            }
            try
            {
                // The reader is open only while read runs, so read must consume it before
                // returning, because both the reader and the command are disposed right after.
                using (var command = Command(connection, commandType, sql, all))
                using (var reader = command.ExecuteReader())
                    read(reader);
            }
            finally
            {
                if (closeConnection)
                    connection.Close();
            }
        }

        #endregion
    

        #region 租户、登录用户、事务

        /// <summary>
        /// 请求头 Tenant 的租户：其机构（TenantUpdate 以租户 ID 建的机构）的 ID，无则为空 Guid
        /// </summary>
        protected Guid TenantId
        {
            get
            {
                // The header is read on every access, so each use of TenantId queries the
                // organisation table again.
                var code = HttpContext?.Request.Headers["Tenant"].ToString();
                if (string.IsNullOrEmpty(code))
                    return Guid.Empty;
                // IgnoreOrgRule lifts the organisation filter for this lookup. A code with no
                // matching organisation gives Guid.Empty, just as an absent header does.
                var org = GetEntities<NORNEZA.BaseData.Domain.Entities.FM.T_FM_ORGANIZATION>(x => x.TENANT_CODE == code, new BaseFilter { IgnoreOrgRule = true }).FirstOrDefault();
                return org?.ID ?? Guid.Empty;
            }
        }

        /// <summary>
        /// 登录用户
        /// </summary>
        protected LoginUserInfo ApiUser => new LoginUserInfo { USER_ID = AppContext.CurrentSession?.UserID, TENANT_ID = TenantId };

        /// <summary>
        /// 请求上下文
        /// </summary>
        protected ApiContext Context => new ApiContext(ApiUser, HttpContext?.Connection.RemoteIpAddress?.ToString(), CommonService);

        protected TEntity GetEntityByID<TEntity>(Guid id) where TEntity : MesEntityBase, new()
            => GetEntity<TEntity>(id);

        /// <summary>
        /// 由 entities 建树：isRoot 为真的是根，parent 给出上级 ID
        /// </summary>
        protected IEnumerable<TreeNode<TEntity>> GetEntityTrees<TEntity>(IEnumerable<TEntity> entities, Func<TEntity, bool> isRoot, Func<TEntity, Guid?> parent) where TEntity : MesEntityBase
            => NORNEZA.Infrastructure.EF.CommonService.ToTree(entities, isRoot, parent);

        /// <summary>
        /// 在请求的库上开事务执行 action 并保存；出错则回滚
        /// </summary>
        protected void WithTransaction(Action<NORNEZA.Migrations.MigrationContext> action)
        {
            // The work runs on a new MigrationContext built from the tenant's Conn value and
            // separate from CommonService, so changes staged on CommonService are not part of this
            // transaction.
            using var context = new NORNEZA.Migrations.MigrationContext(ServiceLocator.Instance.GetService<TenantInfo>().Conn);
            using var transaction = context.Database.BeginTransaction();
            action(context);
            // SaveChanges writes inside the open transaction. If the action or SaveChanges throws,
            // Commit is skipped and disposing the transaction rolls it back.
            context.SaveChanges();
            transaction.Commit();
        }

        #endregion
    }
}
