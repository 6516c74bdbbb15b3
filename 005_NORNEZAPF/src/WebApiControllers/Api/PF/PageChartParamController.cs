/*
 * Exposes HTTP endpoints under api/PF/PageChartParam for page chart parameter records, following
 * the same pattern as the chart controller. List, paged, ordered paged and single reads pass null
 * and the filter to the base controller's WitEntities, WitPaged, WitOrderPaged and WitEntity
 * helpers. Update, Delete and BatchDelete run inside SafeExecute and call
 * IPFFormService.CreateFormConfigVersion with PFFormConfigVersionEnum.PageChartParam for the
 * affected ids. Deletion here touches only T_PF_PAGE_CHART_PARAM rows and never the owning chart.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 页面图表参数控制器
    /// </summary>
    [Route("api/PF/PageChartParam")]
    [RootOrg]
    public class PageChartParamController : AuthorizeApiController<T_PF_PAGE_CHART_PARAM>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_CHART_PARAM>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PAGE_CHART_PARAM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PAGE_CHART_PARAM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_PAGE_CHART_PARAM entity)
        {
            return SafeExecute<bool>(() =>
            {
                UpdateEntity(entity);
                //记录历史记录
                IPFFormService formSercie = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version record follows UpdateEntity and uses the entity's ID as a string.
                formSercie.CreateFormConfigVersion(PFFormConfigVersionEnum.PageChartParam, entity.ID.ToString());
                return true;
            });
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute<bool>(() =>
            {
                // 移除Redis中的cache
                IPFFormService formSercie = ServiceLocator.Instance.GetService<IPFFormService>();
                // This runs with the raw id string before new Guid parses it. A string that is not
                // a Guid throws on the next lines, and DoDelete is never reached.
                formSercie.CreateFormConfigVersion(PFFormConfigVersionEnum.PageChartParam, id);

                List<Guid> ids = new List<Guid>();
                ids.Add(new Guid(id));
                DoDelete(ids);
                return true;
            });
        }

        /// <summary>
        /// Removes parameter rows by their own ID only. Unlike the chart controller's DoDelete,
        /// nothing else is deleted alongside them.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            DeleteEntity<T_PF_PAGE_CHART_PARAM>(_ => ids.Contains(_.ID));
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute<bool>(() =>
            {
                // 移除Redis中的cache
                IPFFormService formSercie = ServiceLocator.Instance.GetService<IPFFormService>();
                // The unsplit comma-separated string is passed as it is.
                formSercie.CreateFormConfigVersion(PFFormConfigVersionEnum.PageChartParam, ids);

                // Splitting drops empty entries, and ToList parses every entry before deletion
                // starts, so any malformed id throws and nothing is deleted. A null or empty
                // string gives null, so only the version call happens and true is still returned.
                List<Guid> guids = string.IsNullOrEmpty(ids) ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (guids != null && guids.Count > 0)
                    DoDelete(guids);
                return true;
            });
        }

        /// <summary>
        /// 单个
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PAGE_CHART_PARAM> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

    }
}
