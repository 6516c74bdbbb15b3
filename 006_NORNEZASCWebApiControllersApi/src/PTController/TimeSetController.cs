using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.PT;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api.PTController
{
    /// <summary>
    /// 时间设置管理 Controller
    /// </summary>
    [Route("api/PT/PTTimeSet")]
    
    public class TimeSetController : AuthorizeApiController<T_PT_TIME_SET>
    {
        /// <summary>
        /// 完整更新运行点计划-兼容心跳配置固定时间
        /// </summary>
        /// <returns>成功与否</returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_PT_TIME_SET entity)
        {
            // Only monthly schedules are rewritten here; weekly and daily runs keep RUNSETTIME
            // exactly as posted.
            switch (entity.PLANCHECKFREQUENCY)
            {
                case BSPLANCHECKFREQUENCYEnum.Month:
                    // Rebuilds the run time from the current year and month, DATA as the day of
                    // month and the posted time of day. For example, DATA 15 with a posted 08:30
                    // run in March gives 15 March 08:30. A DATA value past the month's last day
                    // falls on the month's last day, and a null RUNSETTIME throws on .Value.
                    var now = DateTime.Now;
                    int day = Math.Min(entity.DATA, DateTime.DaysInMonth(now.Year, now.Month));
                    entity.RUNSETTIME = DateTime.Parse(now.Year + "-" + now.Month + "-" + day + " " +entity.RUNSETTIME.Value.TimeOfDay);
                    break;
                case BSPLANCHECKFREQUENCYEnum.Week:
                    break;
                case BSPLANCHECKFREQUENCYEnum.Day:
                    break;
            }
            return WitUpdate(entity);
        }

        /// <summary>
        /// 分页排序获取项组心跳配置
        /// </summary>
        /// <param name="pageFilter">分页查询参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPagedNew")]
        public PagedActionResult<T_PT_TIME_SET> OrderPagedNew([FromBody] KeywordPageFilter pageFilter)
        {
            Expression<Func<T_PT_TIME_SET, bool>> filter = t => !t.IS_DELETED;
            // Only item group and point health schedules are paged here; other SET_TYPE values
            // never appear in this list.
            filter= filter.And(t => t.SET_TYPE == BSTIMESETTYPEEnum.ItemGroupProject || t.SET_TYPE == BSTIMESETTYPEEnum.ItemGroupInspection || t.SET_TYPE == BSTIMESETTYPEEnum.ItemGroupHealth || t.SET_TYPE == BSTIMESETTYPEEnum.PointHealth);
            PagedActionResult<T_PT_TIME_SET> OrderPagedNew = WitOrderPaged(filter, pageFilter);
                return OrderPagedNew;
        }
    }
}
