using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 审批模板接口
    /// </summary>
    [Route("api/PF/PFApproveTemp")]
    [Route("api/PF/ApproveTemp")]
    public class ApproveTempController : AuthorizeApiController<T_PF_APPROVE_TEMP>
    {
        /// <summary>
        /// 修改并返回完整数据
        /// </summary>
        /// <remarks>
        /// 修改并返回完整数据
        /// </remarks>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("FullUpdate")]
        [HttpPost]
        public JsonActionResult<bool> FullUpdate([FromBody] T_PF_APPROVE_TEMP entity)
        {
            // Runs through SafeExecute and returns true whenever no exception escapes; there is no
            // other false path here.
            return SafeExecute(() =>
            {
                // The steps are taken off the template before it is written. UpdateEntityNoCommit
                // never receives them; they are saved by their own call below.
                var detail = entity.Nav_ApproveTempDetails;
                entity.Nav_ApproveTempDetails = null;
                // With a null or empty step list, APPROVE_ROLE_NAME is left as the client sent it.
                if (detail != null && detail.Any())
                {
                    // Ascending order picks the step with the lowest NUM, which is the first
                    // step. With NUMs 1, 2, 3 the role of step 1 is recorded.
                    // Ties on NUM keep request order, so the first such step sent wins.
                    var firstDetail = detail.OrderBy(t => t.NUM).FirstOrDefault();
                    if (firstDetail != null)
                    {
                        var firstApprovalRole = this.GetEntity<NORNEZA.BaseData.Domain.Entities.T_PF_APPROVAL_ROLE>(t => t.ID == firstDetail.APPROVE_ROLE_ID);
                        // An unknown APPROVE_ROLE_ID sets the name to null, overwriting any value
                        // sent.
                        entity.APPROVE_ROLE_NAME = firstApprovalRole?.NAME;
                    }
                }
                // Template and steps are both written through NoCommit calls inside one
                // UnifiedCommit block, so neither is committed on its own here.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    // Only the steps sent are saved. This method deletes no step that is missing
                    // from the list.
                    if (detail != null)
                        BantchSaveEntityNoCommit(detail);
                });

                return true;
            });
        }

        /// <summary>
        /// 根据关键字获取数据
        /// </summary>
        /// <remarks>
        /// 根据关键字获取数据并根据审批类型id获取审批角色及人员
        /// </remarks>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetDetail")]
        [HttpPost]
        public JsonActionResult<T_PF_APPROVE> GetDetail([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The approval is built in memory only and never saved, so it has no ID and acts
                // as a draft to fill in.
                var taApprove = new T_PF_APPROVE();
                var detailList = new List<T_PF_APPROVE_DETAIL>();
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // The keyword must equal the ID's string form exactly; there is no partial
                    // match. The default approver of each step is loaded so it can be returned
                    // with the step.
                    var temp = GetEntity<T_PF_APPROVE_TEMP>(t => t.ID.ToString() == filter.Keyword, false,
                         "Nav_ApproveTempDetails",
                         "Nav_ApproveTempDetails.Nav_DefaultApproveUser");
                    // An unknown template, or one with no steps, still returns an approval, with
                    // an empty step list rather than null.
                    if (temp?.Nav_ApproveTempDetails != null && temp.Nav_ApproveTempDetails.Any())
                    {
                        temp.Nav_ApproveTempDetails.ForEach(t =>
                        {
                            var approveDetail = new T_PF_APPROVE_DETAIL();
                            // NUM is copied unchanged so the caller can restore the template's
                            // step order.
                            approveDetail.NUM = t.NUM;
                            approveDetail.NAME = t.NAME;
                            // Every step must have DEFAULT_APPROVE_USER_ID set. .Value on a null
                            // one throws, and the whole call fails.
                            approveDetail.APPROVE_USER_ID = t.DEFAULT_APPROVE_USER_ID.Value;
                            approveDetail.Nav_ApproveUser = t.Nav_DefaultApproveUser;
                            approveDetail.IS_ALLOW_UPDATE = t.IS_ALLOW_UPDATE;
                            detailList.Add(approveDetail);
                        });
                    }
                }

                taApprove.Nav_ApproveDetails = detailList;
                return taApprove;
            });
        }

        /// <summary>
        /// 根据条件获取数据
        /// </summary>
        /// <remarks>
        /// 根据关键字进行模糊查询数据集合
        /// </remarks>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [Route("Entities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_PF_APPROVE_TEMP>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 根据条件获取数据 带排序
        /// </summary>
        /// <remarks>
        /// 根据关键字进行模糊查询数据集合
        /// </remarks>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [Route("OrderEntities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_PF_APPROVE_TEMP>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据条件获取数据（用于分页表格数据绑定）
        /// </summary>
        /// <remarks>
        /// 根据关键字进行模糊查询数据集合
        /// </remarks>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns></returns>
        [Route("Paged")]
        [HttpPost]
        public PagedActionResult<T_PF_APPROVE_TEMP> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据条件获取数据（用于分页表格数据绑定） 带排序
        /// </summary>
        /// <remarks>
        /// 根据关键字进行模糊查询数据集合
        /// </remarks>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns></returns>
        [Route("OrderPaged")]
        [HttpPost]
        public PagedActionResult<T_PF_APPROVE_TEMP> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据id删除单个对象
        /// </summary>
        /// <remarks>
        /// 根据id删除单个对象
        /// </remarks>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [Route("Delete")]
        [HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <remarks>
        /// 根据ID判断添加或修改数据
        /// </remarks>
        /// <param name="entity">审批模板</param>
        /// <returns></returns>
        [Route("Update")]
        [HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_PF_APPROVE_TEMP entity)
        {
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <remarks>
        ///  批量更新
        /// </remarks>
        /// <param name="entity">批量更新model对象</param>
        /// <returns></returns>
        [Route("BatchUpdate")]
        [HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_APPROVE_TEMP> entity)
        {
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据ids批量删除数据
        /// </summary>
        /// <remarks>
        /// 根据ids批量删除数据
        /// </remarks>
        /// <param name="ids"></param>
        /// <returns></returns>
        [Route("BatchDelete")]
        [HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据条件查询返回第一个对象(实体) 
        /// </summary>
        /// <remarks>
        /// 根据条件查询返回第一个对象(实体)
        /// </remarks>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("Get")]
        [HttpPost]
        public JsonActionResult<T_PF_APPROVE_TEMP> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}
