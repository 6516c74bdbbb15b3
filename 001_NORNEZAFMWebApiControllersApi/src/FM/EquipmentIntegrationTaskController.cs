/*
 * Exposes HTTP endpoints under api/FM/EquipmentIntegrationTask for listing, paging, fetching,
 * updating and deleting scheduled equipment integration task records, each handing off to a
 * base-controller helper. Add is the one endpoint with its own logic: it works out the task's next
 * start time from its start time, period and unit, then stores the entity through WitUpdate, the
 * same helper the Update endpoint uses.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
  /// <summary>
  /// 定时任务接口
  /// </summary>
  [Route("api/FM/EquipmentIntegrationTask")]
  public class EquipmentIntegrationTaskController : NORNEZAApiController<T_FM_EQUIPMENT_INTEGRATION_TASK>
  {
    /// <summary>
    /// 实体集合
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_FM_EQUIPMENT_INTEGRATION_TASK>> Entities([FromBody] KeywordFilter filter)
    {
      // Every read endpoint here passes null as the first helper argument, so the posted
      // KeywordFilter is the only input the caller supplies.
      return this.WitEntities(null, filter);
    }

    /// <summary>
    /// 实体集合
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_FM_EQUIPMENT_INTEGRATION_TASK>> OrderEntities([FromBody] KeywordFilter filter)
    {
      return this.WitOrderEntities(null, filter);
    }

    /// <summary>
    /// 实体集合(分页)
    /// </summary>
    /// <param name="pageFilter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_FM_EQUIPMENT_INTEGRATION_TASK> Paged([FromBody] KeywordPageFilter pageFilter)
    {
      return this.WitPaged(null, pageFilter);
    }

    /// <summary>
    /// 实体集合(分页)
    /// </summary>
    /// <param name="pageFilter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_FM_EQUIPMENT_INTEGRATION_TASK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
      var result = this.WitOrderPaged(null, pageFilter);
      return result;
    }

    /// <summary>
    /// 根据主键获取实体（真删除）
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [Route("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
      // The id is bound from the query string because the action is an HTTP GET.
      return this.WitRealDelete(id);
    }
    /// <summary>
    /// 更新实体
    /// </summary>
    /// <param name="entity">实体信息</param>
    /// <returns></returns>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody] T_FM_EQUIPMENT_INTEGRATION_TASK entity)
    {
      return this.WitUpdate(entity);
    }
    /// <summary>
    /// 批量更新
    /// </summary>
    /// <param name="entitys">实体信息</param>
    /// <returns></returns>
    [HttpPost]
    [Route("BantchUpdate")]
    public JsonActionResult<bool> BantchUpdate([FromBody] List<T_FM_EQUIPMENT_INTEGRATION_TASK> entitys)
    {
      return this.WitBantchUpdate(entitys);
    }

    /// <summary>
    /// 批量删除
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [Route("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
      return this.WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 根据条件获取实体
    /// </summary>
    /// <param name="filter">过滤条件</param>
    /// <returns></returns>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_FM_EQUIPMENT_INTEGRATION_TASK> Get([FromBody] KeywordFilter filter)
    {
      return this.WitEntity(null, filter);
    }
    /// <summary>
    /// 新增定时任务
    /// </summary>
    /// <param name="entity">实体信息</param>
    /// <returns></returns>
    [HttpPost]
    [Route("Add")]
    public JsonActionResult<bool> Add([FromBody] T_FM_EQUIPMENT_INTEGRATION_TASK entity)
    {
      // The entity is read directly, with no null check and no SafeExecute wrapper, so a request
      // without a body fails here with an exception.
      var startTime = entity.TASK_START_TIME;
      DateTime dateTime;
      // SYNC_UNIT picks the unit for PERIODIC_TIME: 0 is seconds, 1 is minutes and 2 is hours, and
      // every other value, including negatives or 3 and above, means days. Example: start 08:00,
      // SYNC_UNIT 1 and PERIODIC_TIME 15 give 08:15, while SYNC_UNIT 7 with the same period gives
      // 08:00 fifteen days later.
      switch (entity.SYNC_UNIT)
      {
        case 0:
          dateTime = startTime.AddSeconds(entity.PERIODIC_TIME);
          break;
        case 1:
          dateTime = startTime.AddMinutes(entity.PERIODIC_TIME);
          break;
        case 2:
          dateTime = startTime.AddHours(entity.PERIODIC_TIME);
          break;
        default:
          dateTime = startTime.AddDays(entity.PERIODIC_TIME);
          break;
      }
      // NEXT_START_TIME is set one full period after TASK_START_TIME and is never equal to it;
      // TASK_START_TIME itself is saved as posted.
      entity.NEXT_START_TIME = dateTime;
      return this.WitUpdate(entity);
    }
  }
}
