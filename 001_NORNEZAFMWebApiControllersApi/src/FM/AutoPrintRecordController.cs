/*
 * Serves api/FM/AutoPrintRecord for T_FM_AUTO_PRINT_RECORD, passing list, paging, get, update and
 * delete calls to inherited AuthorizeApiController helpers. Unlike the sibling controllers, its
 * deletes go through WitDelete and WitBatchDelete rather than the WitReal variants.
 * UpdatePrintStatus adds a bulk write. It parses a comma-separated list of record IDs and loads
 * the matching records under a BaseFilter built from filter.OrgId. It then stamps one PRINT_STATUS
 * value on all of them and saves them in a single batch call.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 控制器类
    /// </summary>
    [Route("api/FM/AutoPrintRecord")]
    public class AutoPrintRecordController : AuthorizeApiController<T_FM_AUTO_PRINT_RECORD>
    {
        #region 列表查询接口=================================================
        #region 根据过滤条件,返回实体集
        /// <summary>
        /// 根据过滤条件,返回实体集
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_AUTO_PRINT_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
        #endregion

        #region 按指定排序，返回实体集
        /// <summary>
        /// 按指定排序，返回实体集
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_AUTO_PRINT_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }
        #endregion

        #region 按查询条件,返回实体分页集
        /// <summary>
        /// 按查询条件,返回实体分页集
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_AUTO_PRINT_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        #endregion

        #region 按查询条件,返回实体分页集
        /// <summary>
        /// 按查询条件,返回实体分页集
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_AUTO_PRINT_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        #endregion

        #region 删除========================================================
        #region 根据ID删除实体
        /// <summary>
        /// 根据ID删除实体
        /// </summary>
        /// <param name="id">实体ID</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Uses WitDelete, not WitRealDelete as the sibling controllers do. BatchDelete below
            // matches this with WitBatchDelete.
            return WitDelete(id);
        }
        #endregion
        #endregion

        #region 更新========================================================
        #region 更新实体
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_AUTO_PRINT_RECORD entity)
        {
            return WitUpdate(entity);
        }
        #endregion
        #endregion

        #region 批量删除 根据ids 多个以逗号隔开
        #region 批量删除 根据ids 多个以逗号隔开
        /// <summary>
        /// 批量删除 根据ids 多个以逗号隔开
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitBatchDelete(ids);
        }
        #endregion
        #endregion
        #region 实体对象管理

        #region 获取实体对象
        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_AUTO_PRINT_RECORD> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion

        /// <summary>
        /// ///更新打印记录的Print状态 Parameter1 标识要改变的状态
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("UpdatePrintStatus")]
        public JsonActionResult<bool> UpdatePrintStatus([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // A null filter fails here with a NullReferenceException. An empty or null Keyword
                // is rejected before any parsing.
                if (string.IsNullOrEmpty(filter.Keyword))
                throw new Exception("参数为空");
                // RemoveEmptyEntries drops blank segments, so two GUIDs followed by a trailing
                // comma yield two IDs. Each remaining segment must be a valid GUID string, or the
                // Guid constructor throws a FormatException and no record is updated.
                List<Guid> recordIds = filter.Keyword.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(i => new Guid(i)).ToList();
                // Needed because a Keyword of only commas, such as ",,", passes the first check
                // but splits to an empty list.
                if (recordIds == null || !recordIds.Any())
                    throw new Exception("参数为空");
                // The status defaults to 1 when Parameter1 is missing or empty. Otherwise
                // Convert.ToInt32 parses it, so "0" gives 0 and non-numeric text throws a
                // FormatException.
                int printstatus = 1;
                if (!string.IsNullOrEmpty(filter.Parameter1))
                    printstatus = Convert.ToInt32(filter.Parameter1);
                // IDs with no matching record are skipped without error. A repeated ID still
                // matches its record only once, because the query tests membership in recordIds.
                var entitys = GetEntities<T_FM_AUTO_PRINT_RECORD>(t => recordIds.Contains(t.ID), new BaseFilter(filter.OrgId)).ToList();
                // Every loaded record gets the same status, then all are saved in one
                // BantchUpdateEntity call. The action returns true even when no record matched.
                entitys.ForEach(t => t.PRINT_STATUS = printstatus);
                BantchUpdateEntity(entitys);
                return true;
            });
        }
        #endregion
    }
}
