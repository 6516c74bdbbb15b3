/*
 * Maps routes under api/FM/Class onto inherited generic helpers for T_FM_CLASS. The four POST
 * reads (plain or ordered, list or paged) take a keyword filter from the body, and the GET deletes
 * take ids from the query string. FullUpdate is the only action with its own logic. It saves the
 * parent record first, then the detached Nav_ClassDetail children, each stamped with the parent's
 * ID, all inside one SafeExecute call.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
  /// <summary>
  /// 班次
  /// </summary>
  [Route("api/FM/Class")]
  public class ClassController : AuthorizeApiController<T_FM_CLASS>
  {
    #region Post:可匿名方法

    /// <summary>
    /// 获取实体集合
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_FM_CLASS>> Entities([FromBody]KeywordFilter filter)
    {
      return WitEntities(filter: filter);
    }

    /// <summary>
    /// 获取实体集合
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_FM_CLASS>> OrderEntities([FromBody]KeywordFilter filter)
    {
      return WitOrderEntities(filter: filter);
    }

    /// <summary>
    /// 分页获取数据
    /// </summary>
    /// <param name="pageFilter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_FM_CLASS> Paged([FromBody]KeywordPageFilter pageFilter)
    {
      return WitPaged(filter: pageFilter);
    }


    /// <summary>
    /// 分页获取数据（有排序实体）
    /// </summary>
    /// <param name="pageFilter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_FM_CLASS> OrderPaged([FromBody]KeywordPageFilter pageFilter)
    {
      return WitOrderPaged(filter: pageFilter);
    }
    #endregion

    #region GET:需要授权方法

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet]
    [Route("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
      // Delete and BatchDelete are GET actions, so their ids arrive as query-string values rather
      // than in a body.
      return WitRealDelete(id);
    }

    /// <summary>
    /// 修改
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody]T_FM_CLASS entity)
    {
      return WitUpdate(entity);
    }

    /// <summary>
    /// 批量删除
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    [HttpGet]
    [Route("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
      return WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 获取实体
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_FM_CLASS> Get([FromBody]KeywordFilter filter)
    {
      return WitEntity(filter: filter);
    }

    /// <summary>
    /// 完全更新，实体与实体集合同步
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("FullUpdate")]
    public JsonActionResult<bool> FullUpdate([FromBody]T_FM_CLASS entity)
    {
      return SafeExecute(() =>
      {
        // The child list is taken off the entity before UpdateEntity. That way the parent save
        // carries no navigation collection, and the children are written only through the batch
        // call below.
        var childeList = entity.Nav_ClassDetail;
        entity.Nav_ClassDetail = null;
        UpdateEntity(entity);
        // A null list skips the child save entirely, but an empty list still reaches
        // BantchSaveEntity.
        if (childeList != null)
        {
          // After the parent update, each child gets CLASS_ID set to the parent's ID. A posted row
          // with a stale or empty CLASS_ID is therefore still attached to this record.
          childeList.ForEach(t => t.CLASS_ID = entity.ID);
          BantchSaveEntity(childeList);
        }
        return true;
      });
    }
    #endregion
  }
}
