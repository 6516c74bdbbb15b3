/*
 * Serves the HTTP endpoints for T_FM_USER_C_C_QUERY records and their child fields and groups. The
 * plain list, paged, get, update and delete endpoints hand straight off to the base controller's
 * Wit* helpers. FullUpdate and SaveQueryFieldDefaultValue both go through DoFullUpdate, which
 * compares the incoming children with the stored ones, deletes removed groups together with their
 * descendant groups and those groups' fields, and clears IS_DEFAULT on the form's other queries,
 * all inside one UnifiedCommit. GetQueryFieldByUserQuery builds a UserCCQueryModel for a form. It
 * reads a Redis-cached copy first; if there is none, it builds a new query, copied from a source
 * query or from the form's system query fields, and then caches the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.EX;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// Every endpoint below is reached under this route prefix; the Wit*, Get*, *NoCommit,
    /// UnifiedCommit and SafeExecute helpers come from the generic base controller typed to
    /// T_FM_USER_C_C_QUERY.
    /// </summary>
    [Route("api/FM/UserCCQuery")]
    [RootOrg]
    public class UserCCQueryController : AuthorizeApiController<T_FM_USER_C_C_QUERY>
    {
        /// <summary>
        /// 获取实体列表。返回 IEnumerable.Json() 。
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_C_C_QUERY>> Entities([FromBody] KeywordFilter filter)
        {
            // Delegates to the base helper with a null first argument, as the other list, paged
            // and get endpoints below also do.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取实体列表(排序)。返回 IEnumerable.Json() 。
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_C_C_QUERY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页列表查询，需传入  PageResult<T_FM_USER_C_C_QUERY> ,返回 PageResult<T_FM_USER_C_C_QUERY>.Json()
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_USER_C_C_QUERY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页列表查询(排序)，需传入 PageResult<T_FM_USER_C_C_QUERY> ,返回 PageResult<T_FM_USER_C_C_QUERY>.Json()
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_C_C_QUERY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体。id查询条件 ,返回 bool.Json()
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Only the query row is passed to the base delete here; FullDelete is the endpoint
            // that explicitly deletes the query's fields and groups as well.
            return this.WitDelete(id);
        }

        /// <summary>
        /// 更新实体 传入 T_FM_USER_C_C_QUERYjson对象 ，返回 bool.Json()
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_C_C_QUERY entity)
        {
            return this.WitUpdate(entity);
        }

        /// <summary>
        /// 批量删除，根据Id查询条件。返回 bool.Json()
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is handed to the base helper as received; it is not parsed here.
            return this.WitBatchDelete(ids);
        }


        /// <summary>
        /// 获取实体.返回 T_FM_USER_C_C_QUERY.Json() 。
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_USER_C_C_QUERY> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }

        /// <summary>
        /// 获取实体列表(根据查询条件 排序),返回 IEnumerable.Json()
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntitiesOnEnum")]
        public JsonActionResult<IEnumerable<T_FM_USER_C_C_QUERY>> OrderEntitiesOnEnum([FromBody] KeywordFilter filter)
        {
            // Returns the ordered query list after rewriting, on each returned field whose
            // DATA_TYPE is 3 and whose ENUM_NAME is set, the ENUM_NAME through EnumToString;
            // nothing is saved, so only this response carries the converted names.
            return SafeExecute<IEnumerable<T_FM_USER_C_C_QUERY>>(() =>
            {
                var tempReslut = GetOrderEntities(null, filter);
                // Materialising the result matters: the ForEach below changes these exact objects,
                // and a deferred query enumerated again would hand back unchanged ones.
                var list = tempReslut.ToList();
                if (list != null && list.Any())
                {
                    list.ForEach(t =>
                    {
                        if (t.Nav_Fields != null && t.Nav_Fields.Any())
                        {
                            t.Nav_Fields?.Where(t1 => t1.DATA_TYPE == 3 && !string.IsNullOrEmpty(t1.ENUM_NAME)).ForEach(t1 =>
                            {
                                t1.ENUM_NAME = t1.ENUM_NAME.EnumToString();
                            });
                        }
                    });
                }
                return list;
            });
        }

        /// <summary>
        /// Grows deleteGroupIds in place until it holds every descendant of the groups already in
        /// it. Example: A is the root, B's parent is A and C's parent is B, starting from [A]; the
        /// first pass adds B and recurses, the next adds C and recurses, and the last finds nothing
        /// new. The Contains check keeps a group from being added twice and ends the recursion.
        /// </summary>
        private void GetDeleteChildGroupId(List<T_FM_USER_C_C_QUERY_GROUP> list, List<System.Guid> deleteGroupIds)
        {
            var tempList = list.Where(t => deleteGroupIds.Contains(t.PARENT_ID ?? System.Guid.Empty)).ToList();
            tempList.ForEach(t =>
            {
                if (!deleteGroupIds.Contains(t.ID))
                {
                    deleteGroupIds.Add(t.ID);
                    GetDeleteChildGroupId(list, deleteGroupIds);
                }
            });
        }

        /// <summary>
        /// Saves a query with its full child set: incoming children are kept or added, stored
        /// children missing from the request are deleted, and the default flag is kept unique per
        /// PAGE_FORM_ID.
        /// </summary>
        private void DoFullUpdate(T_FM_USER_C_C_QUERY entity)
        {
            var fields = entity.Nav_Fields;
            var groups = entity.Nav_Groups;
            // The navigation lists are detached so the header row is updated alone, while the
            // children go through the separate batch saves inside the commit below.
            entity.Nav_Groups = null;
            entity.Nav_Fields = null;

            // Every incoming child is stamped with this query's ID, so newly added children are
            // linked to it too.
            if (fields != null && fields.Any())
                fields.ForEach(t => t.USER_C_C_QUERY_ID = entity.ID);
            if (groups != null && groups.Any())
                groups.ForEach(t => t.USER_C_C_QUERY_ID = entity.ID);
            var deleteFieldIds = new List<System.Guid>();
            var deleteGroupIds = new List<System.Guid>();

            // The stored version is loaded with both child collections so it can be compared
            // against the request; when old is null, nothing is marked for deletion.
            var old = this.GetEntity<T_FM_USER_C_C_QUERY>(entity.ID.ToString(), "Nav_Fields", "Nav_Groups");
            if (old != null)
            {
                if (old.Nav_Groups != null)
                {
                    old.Nav_Groups.ForEach(item =>
                    {
                        // A stored group that is absent from the request is marked for deletion; a
                        // matched one takes the stored creator and creation time, so the save
                        // keeps the original audit values.
                        var tempEntity = groups == null ? null : groups.FirstOrDefault(t => t.ID == item.ID);
                        if (tempEntity == null)
                            deleteGroupIds.Add(item.ID);
                        if (tempEntity != null)
                        {
                            tempEntity.CREATER_ID = item.CREATER_ID;
                            tempEntity.CREATE_TIME = item.CREATE_TIME;
                        }
                    });

                    // Extends the deletion set to every descendant group of a removed group, even
                    // when the client still sent those descendants.
                    GetDeleteChildGroupId(old.Nav_Groups.ToList(), deleteGroupIds);
                }
                if (old.Nav_Fields != null)
                {
                    old.Nav_Fields.ForEach(item =>
                    {
                        var tempEntity = fields == null ? null : fields.FirstOrDefault(t => t.ID == item.ID);
                        // A stored field is deleted when the request omits it or when its group is
                        // being deleted, even if the request still includes that field.
                        if (tempEntity == null || deleteGroupIds.Any(t => t == item.USER_C_C_QUERY_GROUP_ID))
                            deleteFieldIds.Add(item.ID);
                        if (tempEntity != null)
                        {
                            tempEntity.CREATER_ID = item.CREATER_ID;
                            tempEntity.CREATE_TIME = item.CREATE_TIME;
                        }
                    });
                }
            }

            // Incoming fields that belong to a deleted group are dropped so the batch save below
            // does not write them again.
            if (deleteGroupIds != null && deleteGroupIds.Any())
                fields = fields.Where(t => !deleteGroupIds.Contains(t.USER_C_C_QUERY_GROUP_ID ?? System.Guid.Empty)).ToList();

            List<T_FM_USER_C_C_QUERY> updateList = null;
            // Other queries are reset only when this query is becoming the default, meaning it is
            // new or was not default before. Example: with queries Q1 (default) and Q2 on one
            // form, saving Q2 with IS_DEFAULT true loads Q1 and sets its flag to false.
            if (entity.IS_DEFAULT && (old == null || !old.IS_DEFAULT))
            {
                updateList = this.GetEntities<T_FM_USER_C_C_QUERY>(t => t.PAGE_FORM_ID == entity.PAGE_FORM_ID && t.ID != entity.ID, new BaseFilter()).ToList();
                if (updateList != null && updateList.Any())
                {
                    updateList.ForEach(t =>
                    {
                        t.IS_DEFAULT = false;
                    });
                }
            }
            // All writes share one commit. The header is updated, groups and fields are saved,
            // sibling queries are updated, and the deletes run last, so a group or field that was
            // both saved and marked for deletion ends up deleted.
            this.UnifiedCommit(() =>
            {
                this.UpdateEntityNoCommit(entity);
                if (groups != null && groups.Any())
                    this.BantchSaveEntityNoCommit<T_FM_USER_C_C_QUERY_GROUP>(groups);
                if (fields != null && fields.Any())
                    this.BantchSaveEntityNoCommit<T_FM_USER_C_C_QUERY_FIELD>(fields);

                if (updateList != null && updateList.Any())
                    this.BantchUpdateEntityNoCommit<T_FM_USER_C_C_QUERY>(updateList);

                if (deleteFieldIds.Any())
                    this.DeleteEntityNoCommit<T_FM_USER_C_C_QUERY_FIELD>(t => deleteFieldIds.Contains(t.ID));
                if (deleteGroupIds.Any())
                    this.DeleteEntityNoCommit<T_FM_USER_C_C_QUERY_GROUP>(t => deleteGroupIds.Contains(t.ID));
            });
        }

        /// <summary>
        /// 全面实体（级联更新用户自定义查询）。返回 bool.Json() 。
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_USER_C_C_QUERY entity)
        {
            // Runs the cascading save and answers true once DoFullUpdate returns.
            return SafeExecute(() =>
            {
                this.DoFullUpdate(entity);
                return true;
            });
        }

        /// <summary>
        /// 全面删除（级联删除用户自定义查询）。返回 bool.Json()
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            // Deletes the query's fields and groups by ID and then the query itself; an empty id
            // returns false before anything is read.
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(id))
                    return false;
                // new System.Guid(id) throws a FormatException when id is not a valid GUID string.
                var fieldIds = GetEntities<T_FM_USER_C_C_QUERY_FIELD>(t => t.USER_C_C_QUERY_ID == new System.Guid(id), new BaseFilter()).Select(t => t.ID).ToList();
                if (fieldIds != null && fieldIds.Any())
                {
                    foreach (var fieldId in fieldIds)
                        this.DeleteEntityNoCommit<T_FM_USER_C_C_QUERY_FIELD>(fieldId.ToString());
                }
                var groupIds = GetEntities<T_FM_USER_C_C_QUERY_GROUP>(t => t.USER_C_C_QUERY_ID == new System.Guid(id), new BaseFilter()).Select(t => t.ID).ToList();
                foreach (var groupId in groupIds)
                    this.DeleteEntityNoCommit<T_FM_USER_C_C_QUERY_GROUP>(groupId.ToString());
                // The child deletes are queued above; only the header delete is issued inside
                // UnifiedCommit.
                this.UnifiedCommit(() => this.DeleteEntityNoCommit<T_FM_USER_C_C_QUERY>(id));
                return true;
            });
        }

        [HttpPost]
        [Route("UpdateIsDefault")]
        public JsonActionResult<bool> UpdateIsDefault([FromBody] KeywordFilter filter)
        {
            // Keyword is the query ID and Parameter1 is the new flag, read as false when missing.
            // A missing ID or an unknown query returns false. Setting true clears the flag on the
            // form's other queries, while setting false touches only this query, so a form can be
            // left with no default.
            return SafeExecute(() =>
            {
                var userCCQueryId = filter.Keyword; //用户列表查询id
                var isDefault = !string.IsNullOrEmpty(filter.Parameter1) && filter.Parameter1.ToBoolean();
                if (string.IsNullOrEmpty(userCCQueryId))
                    return false;
                var query = this.GetEntity<T_FM_USER_C_C_QUERY>(userCCQueryId);
                if (query == null)
                    return false;
                query.IS_DEFAULT = isDefault;

                List<T_FM_USER_C_C_QUERY> updateList = null;
                if (isDefault)
                {
                    updateList = this.GetEntities<T_FM_USER_C_C_QUERY>(t => t.PAGE_FORM_ID == query.PAGE_FORM_ID && t.ID != query.ID, new BaseFilter()).ToList();
                    if (updateList != null && updateList.Any())
                    {
                        updateList.ForEach(t =>
                        {
                            t.IS_DEFAULT = false;
                        });
                    }
                }
                // The query and its siblings are saved by two separate update calls, not inside
                // UnifiedCommit.
                this.UpdateEntity(query);
                if (updateList != null && updateList.Any())
                    this.BantchUpdateEntity(updateList);

                return true;
            });
        }

        /// <summary>
        /// 通过穿入的自定义查询id获取自定义查询  返回：T_FM_USER_C_C_QUERY.Json()
        /// </summary>
        /// -=================================================================
        /// Keyword:form_id
        /// Parameter1:userCCQueryId
        /// Parameter2:userId
        /// Parameter3:code url编码前缀
        /// Parameter4:是否将系统字段拷贝到用户查询字段中
        /// Parameter5:源查询id（拷贝id）
        /// -=================================================================
        /// <returns></returns>
        [HttpPost]
        [Route("GetQueryFieldByUserQuery")]
        public JsonActionResult<UserCCQueryModel> GetQueryFieldByUserQuery([FromBody] KeywordFilter filter)
        {
            // Builds the model that describes a form's query fields together with the user query
            // named by Parameter1. An empty Keyword throws, and a form ID that no T_PF_FORM
            // matches throws as well.
            return SafeExecute(() =>
            {
                var formIdstr = filter.Keyword;  //查询主表id，必须先保存一次，将表单信息同步到我们的config表中
                var userCCQueryId = filter.Parameter1; //用户列表查询id
                var userId = filter.Parameter2;        //用户id
                var code = filter.Parameter3;          //生成url编码的前缀
                var isCopySysField = !string.IsNullOrEmpty(filter.Parameter4) && filter.Parameter4.ToBoolean(); //是否将系统字段拷贝到用户查询字段中
                var copyUserCCQueryId = filter.Parameter5; //拷贝用户查询id
                //执行结果
                UserCCQueryModel model = new UserCCQueryModel();
                /*******************************参数检查start***************************************/
                if (string.IsNullOrEmpty(formIdstr))
                    throw new Exception("请选择表单ID");
                #region 读取Reids数据
                // The cache key combines query ID, org ID, form ID and code, so each code prefix
                // gets its own cached model.
                string cacheKey = $"TABLE_USER_CONFIG_{userCCQueryId}_{filter.GetOrgId()}_{formIdstr}_{code}";
                // The RedisFormConfig setting turns the cache read on or off; when it is missing
                // or empty the cache is used, and any other text goes through Boolean.Parse, which
                // throws on anything other than true or false.
                var useRedisFormConfigString = ConfigurationManager.AppSettings["RedisFormConfig"];
                bool useRedisFormConfig = true;
                if (!string.IsNullOrEmpty(useRedisFormConfigString))
                    useRedisFormConfig = Boolean.Parse(useRedisFormConfigString);
                if (useRedisFormConfig)
                {
                    if (CsRedisManager.KeyExists(cacheKey))
                        return CsRedisManager.GetClient().Get<UserCCQueryModel>(cacheKey);
                }
                #endregion

                // The form lookup runs only on a cache miss, so a cached model is returned without
                // checking that the form exists.
                var entity = this.GetEntity<T_PF_FORM>(formIdstr);
                if (entity == null)
                    throw new Exception("无效表单");
                /*******************************参数检查end***************************************/
                //获取实体操作服务 
                IEntityOperateService entityOperateService = NORNEZA.Infrastructure.Api.ServiceLocator.Instance.GetService<IEntityOperateService>();

                //Redis 查询方案
                var formQuerys = this.GetEntitiesByRedis<T_PF_FORM_QUERY>(null, new BaseFilter(filter.GetOrgId()), entity.ID.ToString());
                // Only the first form query returned from Redis is used; with none, queryFields
                // stays null and no system fields can be copied.
                var query = formQuerys.FirstOrDefault();
                List<T_PF_QUERY> queryFields = null;
                // Sort is set on the shared filter, which is passed afterwards to
                // GetCCQueryByRedis and to the entity-field service.
                filter.Sort = "NUM";
                if (query != null)
                {
                    queryFields = this.GetEntitiesByRedis<T_PF_QUERY>(null, new BaseFilter(filter.GetOrgId()), query.ID.ToString()).ToList();
                    // A non-empty code restricts the system query fields to those whose CODE
                    // matches it exactly.
                    if (!string.IsNullOrEmpty(code))
                        queryFields = queryFields.Where(t =>
                        {
                            return t.CODE == code;
                        }).ToList();
                }

                List<string> uiControlExpandFields = null;
                //一般在表单设计时，会传递userid为空, 表单设计和用户查询其实用的不是一张表
                if (!string.IsNullOrEmpty(userCCQueryId))
                {
                    // An empty Parameter1 skips this block, which leaves Nav_UserCCQuery unset and
                    // uiControlExpandFields null.
                    var userCCQuery = GetCCQueryByRedis(filter, userCCQueryId);
                    if (userCCQuery == null)
                    {
                        // When the query does not exist, a new one is built under the requested
                        // ID. Its content comes from the query named by Parameter5 when that query
                        // is found.
                        var copyEntity = string.IsNullOrEmpty(copyUserCCQueryId) ? null : GetCCQueryByRedis(filter, copyUserCCQueryId);
                        userCCQuery = new T_FM_USER_C_C_QUERY();
                        userCCQuery.ID = new System.Guid(userCCQueryId);
                        userCCQuery.ORG_ID = filter.OrgId;
                        if (copyEntity != null)
                        {
                            CopyUtils.CopyObject(userCCQuery, copyEntity);
                            // A copied query gets "-副本" appended to its title.
                            userCCQuery.TITLE = userCCQuery.TITLE + "-副本";
                        }

                        // PAGE_FORM_ID is assigned after the copy, so the new query always points
                        // at the current form rather than at the source query's form.
                        userCCQuery.PAGE_FORM_ID = entity.ID;
                        // With Parameter4 true, each system query field becomes a user field
                        // flagged IS_SYS_QUERY_FIELD, and its CODE is replaced by the request code
                        // when one is given.
                        if (isCopySysField)
                        {
                            if (queryFields != null && queryFields.Any())
                            {
                                userCCQuery.Nav_Fields = new List<T_FM_USER_C_C_QUERY_FIELD>();
                                queryFields.ForEach(t =>
                                {
                                    var tempEntity = new T_FM_USER_C_C_QUERY_FIELD();
                                    tempEntity.ORG_ID = userCCQuery.ORG_ID;
                                    tempEntity.USER_C_C_QUERY_ID = userCCQuery.ID;
                                    CopyUtils.CopyObject(tempEntity, t);
                                    if (!string.IsNullOrEmpty(code))
                                        tempEntity.CODE = code;
                                    tempEntity.IS_SYS_QUERY_FIELD = true;
                                    userCCQuery.Nav_Fields.Add(tempEntity);
                                });
                            }
                        }
                        // Maps each source group ID to the ID of its copy, so copied fields can be
                        // attached to the copied groups.
                        Dictionary<System.Guid, System.Guid?> groupIdRelations = new Dictionary<System.Guid, System.Guid?>();
                        if (copyEntity != null && copyEntity.Nav_Groups != null && copyEntity.Nav_Groups.Any())
                        {
                            var tempGroups = copyEntity.Nav_Groups.OrderBy(t => t.NUM).ToList();
                            userCCQuery.Nav_Groups = new List<T_FM_USER_C_C_QUERY_GROUP>();
                            // Starts the recursive copy from the source groups whose PARENT_ID is
                            // null, after ordering by NUM.
                            GetGroupByList(tempGroups, null, null, userCCQuery, code, groupIdRelations);
                        }
                        if (copyEntity != null && copyEntity.Nav_Fields != null && copyEntity.Nav_Fields.Any())
                        {
                            var tempFields = copyEntity.Nav_Fields.OrderBy(t => t.NUM).ToList();
                            // A fresh list is assigned here, so fields copied from a source query
                            // replace any system fields added above.
                            userCCQuery.Nav_Fields = new List<T_FM_USER_C_C_QUERY_FIELD>();
                            tempFields.ForEach(t =>
                            {
                                System.Guid? groupId = null;
                                if (t.USER_C_C_QUERY_GROUP_ID != null)
                                {
                                    // A field whose group has no copy in groupIdRelations is
                                    // skipped entirely.
                                    if (!groupIdRelations.TryGetValue(t.USER_C_C_QUERY_GROUP_ID.Value, out groupId)) return;
                                }

                                var temp = new T_FM_USER_C_C_QUERY_FIELD();
                                temp.ORG_ID = userCCQuery.ORG_ID;
                                CopyUtils.CopyObject(temp, t);
                                temp.USER_C_C_QUERY_ID = userCCQuery.ID;
                                temp.USER_C_C_QUERY_GROUP_ID = groupId;
                                if (!string.IsNullOrEmpty(code))
                                    temp.CODE = code;
                                userCCQuery.Nav_Fields.Add(temp);
                            });
                        }

                        // The user's custom config is looked up in Redis by Parameter2 and stored
                        // immediately if missing; new System.Guid(userId) throws when Parameter2
                        // is not a valid GUID string.
                        var userCustom = this.GetEntitiesByRedis<T_FM_USER_CUSTOM_CONFIG>(null, new BaseFilter(filter.GetOrgId()), userId);
                        var entiry = userCustom.FirstOrDefault();
                        if (entiry == null)
                        {
                            entiry = new T_FM_USER_CUSTOM_CONFIG();
                            entiry.ORG_ID = filter.OrgId;
                            entiry.USER_ID = new System.Guid(userId);
                            AddEntity(entiry);
                        }
                        userCCQuery.USER_CUSTOM_CONFIG_ID = entiry.ID;
                    }
                    // A newly built query is returned inside the model but is not stored by this
                    // method.
                    model.Nav_UserCCQuery = userCCQuery;
                    //获取扩展字段集合（层级递进字段集合）
                    if (userCCQuery != null && userCCQuery.Nav_Fields != null && userCCQuery.Nav_Fields.Any())
                    {

                        // Collects the distinct path prefixes of the non-system fields' QUERY_NAME
                        // values, using the dictionary as a set. Example: "A.B.C" drops its last
                        // segment and contributes "A.B".
                        Dictionary<string, byte> expandFieldDic = new Dictionary<string, byte>();
                        model.Nav_UserCCQuery.Nav_Fields.ForEach(t =>
                        {
                            if (t.IS_SYS_QUERY_FIELD || string.IsNullOrEmpty(t.QUERY_NAME)) return;
                            var expandItem = t.QUERY_NAME.Split('.', System.StringSplitOptions.RemoveEmptyEntries).ToList();
                            if (expandItem.Count >= 1)
                            {
                                expandItem.RemoveAt(expandItem.Count - 1);
                                var expandName = string.Join(".", expandItem);
                                if (!expandFieldDic.ContainsKey(expandName))
                                    expandFieldDic.Add(expandName, 0);
                            }
                        });
                        uiControlExpandFields = expandFieldDic.Keys.ToList();
                    }
                }

                // The service is given the form ID, the code and the collected prefixes; the
                // prefixes are null when no user query was requested or the query has no fields.
                var list = entityOperateService.GetEntityFieldsByQueryFormId(entity.ID, code, string.Empty, string.Empty, uiControlExpandFields, filter);
                if (list != null && list.Any())
                    list.ForEach(t => model.Nav_Fields.Add(t));

                // The model is written back under the same key even when RedisFormConfig turns off
                // cache reads, so a newly built query comes back from the cache on the next
                // request until the key is replaced.
                NORNEZA.Infrastructure.Api.Redis.CsRedisManager.GetClient().Set(cacheKey, model, -1);
                return model;
            });
        }

        /// <summary>
        /// Loads a query header from Redis, then fills Nav_Fields and Nav_Groups by reading all
        /// fields and groups for the filter and keeping those whose USER_C_C_QUERY_ID matches; it
        /// returns null when the header is not found.
        /// </summary>
        private T_FM_USER_C_C_QUERY GetCCQueryByRedis(KeywordFilter filter, string queryId)
        {
            var userCCQuery = GetEntityByRedis<T_FM_USER_C_C_QUERY>(queryId, filter.GetOrgId());
            if (userCCQuery != null)
            {
                List<T_FM_USER_C_C_QUERY_FIELD> userCCQueryFields = this.GetEntitiesByRedis<T_FM_USER_C_C_QUERY_FIELD>(filter).Where(t => t.USER_C_C_QUERY_ID == userCCQuery.ID).ToList();
                userCCQuery.Nav_Fields = userCCQueryFields;
                List<T_FM_USER_C_C_QUERY_GROUP> userCCQueryGroups = this.GetEntitiesByRedis<T_FM_USER_C_C_QUERY_GROUP>(filter).Where(t => t.USER_C_C_QUERY_ID == userCCQuery.ID).ToList();
                userCCQuery.Nav_Groups = userCCQueryGroups;
            }
            return userCCQuery;
        }

        /// <summary>
        /// Copies the group subtree under parentId into userCCQuery.Nav_Groups. parentId is read
        /// from the source tree, and currParentId is written as the copy's parent. The caller must
        /// have created Nav_Groups first.
        /// </summary>
        private void GetGroupByList(List<T_FM_USER_C_C_QUERY_GROUP> list, System.Guid? parentId, System.Guid? currParentId,
            T_FM_USER_C_C_QUERY userCCQuery, string code, Dictionary<System.Guid, System.Guid?> groupIdRelations)
        {
            var tempList = list == null ? null : list.Where(t => t.PARENT_ID == parentId).ToList();
            if (tempList == null || !tempList.Any())
                return;
            tempList.ForEach(t =>
            {
                var temp = new T_FM_USER_C_C_QUERY_GROUP();
                temp.ORG_ID = userCCQuery.ORG_ID;
                CopyUtils.CopyObject(temp, t);
                temp.USER_C_C_QUERY_ID = userCCQuery.ID;
                if (!string.IsNullOrEmpty(code))
                    temp.CODE = code;
                // The copy's parent is the copy of the source parent, so the copied tree has the
                // same shape as the source tree.
                temp.PARENT_ID = currParentId;
                userCCQuery.Nav_Groups.Add(temp);
                // Records the source ID against the copy's ID as it stands after CopyObject. The
                // recursion then uses the source ID to find the source children and the copy's ID
                // as their new parent.
                groupIdRelations[t.ID] = temp.ID;
                GetGroupByList(list, t.ID, temp.ID, userCCQuery, code, groupIdRelations);
            });
        }

        /// <summary>
        ///根据传入的表单id,主表名和代码前缀获取查询字段 返回：IEnumerable<EntityFieldByQueryFieldModel>.Json()
        /// </summary>
        /// =================================================================
        /// Keyword:form_id
        /// Parameter1:maintable_name
        /// Parameter2:userId
        /// Parameter3:code url编码前缀
        /// =================================================================
        /// <returns></returns>
        [HttpPost]
        [Route("GetQueryFields")]
        public JsonActionResult<IEnumerable<EntityFieldByQueryFieldModel>> GetQueryFields([FromBody] KeywordFilter filter)
        {
            // Only Parameter1 (table name), Parameter2 (user ID) and Parameter3 (code) are passed
            // on; Keyword is not read here.
            return SafeExecute<IEnumerable<EntityFieldByQueryFieldModel>>(() =>
            {
                var mainTableName = filter.Parameter1;//主表名称
                var userId = filter.Parameter2;        //用户id
                var code = filter.Parameter3;          //生成url编码的前缀

                //实体属性操作接口
                IEntityOperateService entityOperateService = NORNEZA.Infrastructure.Api.ServiceLocator.Instance.GetService<IEntityOperateService>();
                return entityOperateService.GetEntityFieldsByTableName(userId, mainTableName, code, null);
            });

        }

        /// <summary>
        /// Keeps the stored header values and applies only the request's groups and fields, by
        /// attaching them to the stored record and running the same cascading save as FullUpdate.
        /// </summary>
        [HttpPost]
        [Route("SaveQueryFieldDefaultValue")]
        public JsonActionResult<bool> SaveQueryFieldDefaultValue([FromBody] T_FM_USER_C_C_QUERY entity)
        {
            return SafeExecute(() =>
            {
                var old = this.GetEntity<T_FM_USER_C_C_QUERY>(entity.ID.ToString());
                old.Nav_Groups = entity.Nav_Groups;
                old.Nav_Fields = entity.Nav_Fields;
                DoFullUpdate(old);
                return true;
            });
        }
    }
}
