/*
 * Exposes HTTP endpoints under api/PF/PageChart for page chart records. List, paged, ordered paged
 * and single reads pass null and the filter straight to the base controller's WitEntities,
 * WitPaged, WitOrderPaged and WitEntity helpers. Update, Delete and BatchDelete run inside
 * SafeExecute and call IPFFormService.CreateFormConfigVersion with
 * PFFormConfigVersionEnum.PageChart for the affected ids. Deleting a chart also deletes its
 * T_PF_PAGE_CHART_PARAM rows through the shared DoDelete helper. GetChartPageConfigInfo assembles
 * a form together with its charts and each chart's parameters, and GetChartDataTest returns a
 * fixed-shape sample ChartDataModel filled with random values.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.ApiModel;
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
    /// 页面图表控制器
    /// </summary>
    [Route("api/PF/PageChart")]
    [RootOrg]
    public class PageChartController : AuthorizeApiController<T_PF_PAGE_CHART>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_CHART>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PAGE_CHART> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PAGE_CHART> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_PAGE_CHART entity)
        {
            return SafeExecute<bool>(() =>
            {
                UpdateEntity(entity);
                //记录历史记录
                IPFFormService formSercie = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version record is created only after UpdateEntity returns, and it uses the
                // entity's own ID converted to a string.
                formSercie.CreateFormConfigVersion(PFFormConfigVersionEnum.PageChart, entity.ID.ToString());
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
                // CreateFormConfigVersion receives the raw id string and runs before that string
                // is parsed into a Guid and before any row is deleted.
                formSercie.CreateFormConfigVersion(PFFormConfigVersionEnum.PageChart, id);

                List<Guid> ids = new List<Guid>();
                // new Guid throws for a string that is not a Guid, so DoDelete is not reached in
                // that case, although the version call above has already run.
                ids.Add(new Guid(id));
                DoDelete(ids);
                return true;
            });
        }

        /// <summary>
        /// Shared by Delete and BatchDelete, it first removes every T_PF_PAGE_CHART_PARAM whose
        /// PAGE_CHART_ID is in ids and then the T_PF_PAGE_CHART rows whose ID is in ids, so a
        /// chart's parameters are removed in the same call as the chart.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            DeleteEntity<T_PF_PAGE_CHART_PARAM>(_ => ids.Contains(_.PAGE_CHART_ID));
            DeleteEntity<T_PF_PAGE_CHART>(_ => ids.Contains(_.ID));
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
                // The whole comma-separated string is passed to CreateFormConfigVersion as one
                // argument, before it is split.
                formSercie.CreateFormConfigVersion(PFFormConfigVersionEnum.PageChart, ids);

                // Empty entries are dropped, so a string with a doubled comma such as a,,b yields
                // two Guids. ToList parses every entry before DoDelete runs, so a single malformed
                // id throws and none of the listed ids are deleted.
                List<Guid> guids = string.IsNullOrEmpty(ids) ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                // A null or empty ids string skips deletion but still returns true.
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
        public JsonActionResult<T_PF_PAGE_CHART> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        /// <summary>
        /// 获取页面图表配置
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetChartPageConfigInfo")]
        public JsonActionResult<ChartPageModel?> GetChartPageConfigInfo([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Keyword is read as the form id and Parameter1 as the form code. When both are
                // set the id wins, and when neither is set the result is null.
                string formId = filter.Keyword;
                string formCode = filter.Parameter1;
                // OrgType is forced to Single before GetOrgId and the later GetEntitiesByRedis
                // calls, all of which read this same filter object.
                filter.OrgType = FilterOrgTypeEnum.Single;

                T_PF_FORM? form = null;

                if (!string.IsNullOrEmpty(formId))
                {
                    form = GetEntityByRedis<T_PF_FORM>(formId, filter.GetOrgId());
                }
                else if (!string.IsNullOrEmpty(formCode))
                {
                    form = GetEntityByRedis<T_PF_FORM>(formCode, filter.GetOrgId());
                }
                else
                {
                    return null;
                }

                ChartPageModel? model = null;
                // If no form is found, model stays null, so the caller gets null just as when both
                // keys are missing.
                if (form != null)
                {
                    model = new ChartPageModel();
                    model.Nav_PageForm = form;

                    // All page charts matching the filter are loaded and then narrowed in memory
                    // to those whose PAGE_FORM_ID equals the form's ID. Charts with a null
                    // PAGE_FORM_ID are excluded.
                    var pageCharts = GetEntitiesByRedis<T_PF_PAGE_CHART>(filter);
                    pageCharts = pageCharts.Where(t => t.PAGE_FORM_ID != null && t.PAGE_FORM_ID == form.ID).ToList();
                    // Parameters are fetched once and then distributed per chart by PAGE_CHART_ID.
                    // With 3 charts and 10 params, each chart receives only its own subset, and
                    // params that match none of the charts are not returned.
                    var pageChartParams = GetEntitiesByRedis<T_PF_PAGE_CHART_PARAM>(filter);
                    foreach (T_PF_PAGE_CHART chart in pageCharts)
                    {
                        chart.Nav_Params = pageChartParams.Where(t => t.PAGE_CHART_ID == chart.ID).ToList();
                    }
                    model.Nav_PageCharts = pageCharts;
                }
                return model;
            });
        }


        /// <summary>
        /// 获取图表数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetChartDataTest")]
        public JsonActionResult<ChartDataModel?> GetChartDataTest([FromBody] KeywordFilter filter)
        {
            // The filter is never read. The response is sample data with 5 x-axis categories, two
            // y-axes and five series. Each series' Data list holds one value per category, matched
            // by index.
            return SafeExecute(() =>
            {
                ChartDataModel chartDataModel = new ChartDataModel();
                //X轴
                var xAxis = new ChartDataXAxisModel();
                xAxis.Data.Add("北京");
                xAxis.Data.Add("上海");
                xAxis.Data.Add("广东");
                xAxis.Data.Add("南京");
                xAxis.Data.Add("天津");
                chartDataModel.XAxis.Add(xAxis);

                //Y轴 第0个
                var yAxisZero = new ChartDataYAxisModel();
                yAxisZero.Name = "测试1";
                // Max 1800 leaves room for the stacked pair below: two values of at most 899 each
                // add up to at most 1798.
                yAxisZero.Max = 1800;
                chartDataModel.YAxis.Add(yAxisZero);
                //Y轴 第1个
                var yAxis = new ChartDataYAxisModel();
                yAxis.Name = "测试2";
                yAxis.Max = 100;
                chartDataModel.YAxis.Add(yAxis);

                //第0个X轴 第0个Y轴的数据
                var yDataOne = new ChartDataDetailModel();
                yDataOne.Name = "测试1组1";
                //如果要支持堆叠图，把Stack属性设置一下。相同Stack的图形，Value会累加
                for (int i = 0; i < xAxis.Data.Count; i++)
                {
                    var yValueModel = new ChartDataValueModel();
                    // A new Random, seeded from a fresh Guid's hash code, is created for every
                    // value. Next(0, 900) yields an integer from 0 to 899 inclusive.
                    Random r = new Random(Guid.NewGuid().GetHashCode());
                    yValueModel.Value = (double)r.Next(0, 900);
                    yDataOne.Data.Add(yValueModel);
                }
                chartDataModel.Data.Add(yDataOne);


                #region X轴第0个 第0个Y轴 值演示
                //第1个数据
                var yDataTwo = new ChartDataDetailModel();
                yDataTwo.Name = "测试1组2";
                for (int i = 0; i < xAxis.Data.Count; i++)
                {
                    var yValueModel = new ChartDataValueModel();
                    Random r = new Random(Guid.NewGuid().GetHashCode());
                    yValueModel.Value = (double)r.Next(0, 900);
                    yDataTwo.Data.Add(yValueModel);
                }
                chartDataModel.Data.Add(yDataTwo);

                //开始叠加图抬头
                //以Stack的值来作区分，如果相同值表示叠加在上次的图形值上
                //第3个数据
                var yDataThree = new ChartDataDetailModel();
                yDataThree.Name = "测试1组11";
                // yDataThree and yDataFour carry the identical Stack string, which is what pairs
                // them into one stack. The two unstacked series above leave Stack unset.
                yDataThree.Stack = "广告类";
                for (int i = 0; i < xAxis.Data.Count; i++)
                {
                    var yValueModel = new ChartDataValueModel();
                    Random r = new Random(Guid.NewGuid().GetHashCode());
                    yValueModel.Value = (double)r.Next(0, 900);
                    yDataThree.Data.Add(yValueModel);
                }
                chartDataModel.Data.Add(yDataThree);

                //第4个数据
                var yDataFour = new ChartDataDetailModel();
                yDataFour.Name = "测试1组12";
                yDataFour.Stack = "广告类";
                for (int i = 0; i < xAxis.Data.Count; i++)
                {
                    var yValueModel = new ChartDataValueModel();
                    Random r = new Random(Guid.NewGuid().GetHashCode());
                    yValueModel.Value = (double)r.Next(0, 900);
                    yDataFour.Data.Add(yValueModel);
                }
                chartDataModel.Data.Add(yDataFour);
                //开始叠加图结束
                #endregion

                #region X轴第０个 第1个Y轴 值演示
                //第5个数据 测试2组1
                var yDataFive = new ChartDataDetailModel();
                yDataFive.Name = "测试2组1";
                // This is the only series bound to the second y-axis (Max 100), and Next(0, 100)
                // keeps its values between 0 and 99 so they fit that axis.
                yDataFive.YAxisIndex = 1;//使用第1个Y轴
                yDataFive.ChartType = (int)ChartTypeEnum.Line;//折线图
                for (int i = 0; i < xAxis.Data.Count; i++)
                {
                    var yValueModel = new ChartDataValueModel();
                    Random r = new Random(Guid.NewGuid().GetHashCode());
                    yValueModel.Value = (double)r.Next(0, 100);
                    yDataFive.Data.Add(yValueModel);
                }
                chartDataModel.Data.Add(yDataFive);
                #endregion
                return chartDataModel;
            });
        }
    }
}
