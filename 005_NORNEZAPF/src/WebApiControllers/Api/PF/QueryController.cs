/*
 * Serves HTTP endpoints for listing, paging, fetching, updating and deleting T_PF_QUERY records,
 * and two lookups that return EntityFieldByQueryFieldModel lists through IEntityOperateService.
 * The list and get endpoints forward to inherited Wit* helpers with a null first argument, while
 * the other actions run their bodies inside the inherited SafeExecute. Each write action also asks
 * IPFFormService, resolved from ServiceLocator on every call, to create a form config version
 * tagged PFFormConfigVersionEnum.查询 for the affected id or ids. Single and batch deletes both go
 * through DoDelete, which deletes by matching ID against a list of Guids.
 */
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Services;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.EX;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [RootOrg]
    [Route("api/PF/Query")]
    public class QueryController : AuthorizeApiController<T_PF_QUERY>
    {
        #region 查询

        /// <summary>
        /// 获取所有实体信息列表
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_QUERY>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取所有排序的实体信息列表
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_QUERY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Unlike Entities, this calls GetOrderEntities directly inside SafeExecute rather
                // than a Wit* helper.
                var entities = GetOrderEntities<T_PF_QUERY>(null, filter);
                return entities;
            });
        }

        /// <summary>
        /// 获取分页的实体信息列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_QUERY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页排序的实体信息列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_QUERY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }


        #endregion

        #region 维护

        /// <summary>
        /// 更新实体信息
        /// </summary>
        /// <param name="entity">实体信息数据</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_QUERY entity)
        {
            return SafeExecute(() =>
            {
                // The version call comes after UpdateEntity, so if the update throws, no version
                // is requested for this entity.
                UpdateEntity(entity);

                #region 版本控制
                //版本控制
                IPFFormService iPFFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.查询, entity.ID.ToString());
                #endregion


                return true;
            });
        }

        /// <summary>
        /// 删除实体信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                #region 版本控制
                //版本控制
                IPFFormService iPFFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version call runs before the id is parsed, so it still happens when the id
                // is null or not a Guid and the new Guid below throws.
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.查询, id);
                #endregion

                var ids = new List<Guid>();
                ids.Add(new Guid(id));
                DoDelete(ids);

                return true;
            });
        }

        /// <summary>
        /// Builds a predicate over the caller's list and hands it to the inherited DeleteEntity;
        /// repeated Guids in the list do not widen the match.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            DeleteEntity(t =>  ids.Contains(t.ID));
        }

        /// <summary>
        /// 批量删除实体信息
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                #region 版本控制
                //版本控制
                IPFFormService iPFFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The raw ids string, possibly null or empty, reaches the version call unchanged
                // and before any parsing.
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.查询, ids);
                #endregion

                // Example: "g1,,g2" gives two entries because empty entries are dropped; null or
                // empty input yields null, and any entry that is not a Guid throws before anything
                // is deleted.
                var idsList = string.IsNullOrEmpty(ids) ? null : ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();

                // Input such as "," splits to nothing, so no delete runs and the action still
                // returns true.
                if (idsList != null && idsList.Any())
                    DoDelete(idsList);

                return true;
            });
        }

        /// <summary>
        /// 获取实体信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_PF_QUERY> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion
        /// <summary>
        /// 通过表名查询出相应的查询信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetQueryFieldsByTableName")]
        public JsonActionResult<IEnumerable<EntityFieldByQueryFieldModel>> GetQueryFieldsByTableName([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                string keyword = filter.Keyword;
                string parameter1 = filter.Parameter1;
                string parameter2 = filter.Parameter2;
                string parameter3 = filter.Parameter3;
                var entityOperateService = ServiceLocator.Instance.GetService<IEntityOperateService>();
                // The service receives Parameter2, then Parameter1, then Parameter3, then null, so
                // the client's choice of filter field decides which argument each value fills.
                return entityOperateService.GetEntityFieldsByTableName(parameter2, parameter1, parameter3, null);
            });

        }

        /// <summary>
        /// 通过查询表单ID获取相应的查询字段
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("GetQueryFieldsByQueryFormId")]
        public JsonActionResult<IEnumerable<EntityFieldByQueryFieldModel>> GetQueryFieldsByQueryFormId([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                string keyword = filter.Keyword;
                string parameter1 = filter.Parameter1;
                string parameter2 = filter.Parameter2;
                string parameter3 = filter.Parameter3;
                string parameter4 = filter.Parameter4;
                string parameter5 = filter.Parameter5;//自定义查询的
                // Keyword must hold the query form ID: null or empty fails here, and a value that
                // is not a Guid fails at new Guid below.
                if (string.IsNullOrEmpty(keyword))
                    throw new Exception("请选择表单ID");
                List<string> fields = null;
                // Parameter5 is an optional comma-separated field list, e.g. "NAME,,CODE" becomes
                // [NAME, CODE]; when empty, null is passed rather than an empty list.
                if (!string.IsNullOrEmpty(parameter5))
                    fields = parameter5.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                var entityOperateService = ServiceLocator.Instance.GetService<IEntityOperateService>();
                // The whole filter is forwarded as the last argument alongside the separately
                // extracted Parameter4, Parameter1 and Parameter3.
                return entityOperateService.GetEntityFieldsByQueryFormId(new Guid(keyword), parameter4, parameter1, parameter3, fields,filter);
            });
        }
    }
}
