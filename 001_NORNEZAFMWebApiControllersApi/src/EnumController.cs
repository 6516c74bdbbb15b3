/*
 * Serves enum definitions (T_FM_ENUM) and their items through endpoints under api/FM/Enum.
 * FullUpdate saves an enum and its item list in one UnifiedCommit callback. The lookup endpoints
 * query by exact code, by an ENUM code prefix, or fetch T_FM_ENUMS rows of one fixed code. The
 * remaining endpoints pass the request filter, entity or ids straight to the inherited Wit*
 * helpers. Every custom action body runs inside a base-class wrapper, either SafeExecute or
 * SafeGetPagedData, which produces the returned result.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 功能说明：枚举类型维护
    /// </summary>
    [Route("api/FM/Enum")]
    public class EnumController : AuthorizeApiController<T_FM_ENUM>
    {

        #region 枚举类型维护

        /// <summary>
        /// 描述：完全更新
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_ENUM entity)
        {
            return SafeExecute<bool>(() =>
            {
                // The item list is detached before the update, so UpdateEntityNoCommit receives
                // only the enum row and the items are written separately by the batch save below.
                var details = entity.Nav_EnumItems;
                entity.Nav_EnumItems = null;
                // Both NoCommit writes sit inside the one UnifiedCommit callback rather than each
                // committing on its own.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    // A null or empty item list skips the batch save, but the enum row is still
                    // updated.
                    if (details != null && details.Any())
                        BantchSaveEntityNoCommit(details);
                });

                // true is returned only after UnifiedCommit has returned without throwing.
                return true;
            });
        }



        /// <summary>
        /// 通过编码获取枚举数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetEnumDataByCode")]
        public JsonActionResult<List<T_FM_ENUM_ITEM>> GetEnumDataByCode([FromBody] KeywordFilter filter)
        {
            return SafeExecute<List<T_FM_ENUM_ITEM>>(() =>
            {
                // Parameter1 carries the exact enum code, and the include string loads the items
                // with the enum. If no enum matches, or its item collection is null, the result is
                // null rather than an empty list. With several matches, only the first one's items
                // are returned.
                return GetEntities<T_FM_ENUM>(e=>e.CODE == filter.Parameter1, filter,"Nav_EnumItems").FirstOrDefault()?.Nav_EnumItems?.ToList();
            });
        }


        /// <summary>
        /// 根据类型查询数据集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetENUMType")]
        public PagedActionResult<T_FM_ENUM> GetENUMType([FromBody]KeywordPageFilter filter) {
            // StartsWith matches codes such as ENUM_A but not A_ENUM. Paging and ordering come
            // from the filter given to GetOrderPageEntities.
            return SafeGetPagedData <T_FM_ENUM> (result=> {
                //获取当前数据编码
                var enumCode = "ENUM";
                //调用服务获取枚举数据
                var pagedResult =
                    GetOrderPageEntities<T_FM_ENUM>(x => x.CODE.StartsWith(enumCode), filter);
                result.Data = pagedResult.Data;
                result.TotalCount = pagedResult.TotalCount;
            });
        }


        /// <summary>
        /// 通过编码获取枚举数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetEnumsByCode")]
        public PagedActionResult<T_FM_ENUMS> GetEnumsByCode([FromBody] KeywordPageFilter filter)
        {
            // Rows with VALUE 0 are excluded in the query itself, not after paging.
            return SafeGetPagedData<T_FM_ENUMS>(result =>
            {
                //获取当前枚举编码
                var enumCode = "BSMineTypeEnum";
                //调用服务获取节点类型枚举数据
                var pagedResult = GetOrderPageEntities<T_FM_ENUMS>(x => x.CODE == enumCode && x.VALUE != 0, filter);
                // OrderBy sorts only the rows of the page already fetched: a page holding values
                // 3, 1, 2 is returned as 1, 2, 3. Which rows land on which page still follows the
                // filter's ordering.
                result.Data = pagedResult.Data.OrderBy(t => t.VALUE).ToList();
                result.TotalCount = pagedResult.TotalCount;
            });
        }

        #endregion


        #region 基础方法

        /// <summary>
        /// 描述：获取List
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_ENUM>> Entities([FromBody] KeywordFilter filter)
        {
            // Entities and OrderEntities differ only in the inherited helper they call. Both pass
            // null as the first argument together with the whole request filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 描述：获取List
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ENUM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 描述：获取分页List
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_ENUM> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 描述：排序获取分页List
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_ENUM> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 描述：删除
        /// </summary>
        /// <param name="id"></param>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id arrives as a query-string value because this action is bound to GET.
            return WitRealDelete(id);
        }



        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_ENUM entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_ENUM> entity)
        {
            // A null request body yields a null Data argument instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is forwarded as the single raw query-string value.
            return WitRealBatchDelete(ids);
        }
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_ENUM> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion
    }



}
