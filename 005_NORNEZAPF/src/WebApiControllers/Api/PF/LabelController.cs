/*
 * Web API under api/PF/Label for label-field records (T_PF_LABEL), marked RootOrg and built on the
 * authorizing base controller. Update, delete and get by id each pass the request to the matching
 * base-class entity helper inside SafeExecute. Batch delete passes the raw ids string to
 * WitBatchDelete.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 标签字段控制器
    /// </summary>
    [Route("api/PF/Label")]
    [RootOrg]
    public class LabelController : AuthorizeApiController<T_PF_LABEL>
    {
        /// <summary>
        /// The label service is supplied once through the constructor.
        /// </summary>
        private IPFLabelService LabelService { get; set; }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="LabelService"></param>
        public LabelController(IPFLabelService LabelService)
        {
            this.LabelService = LabelService;
        }

        /// <summary>
        /// 获取标签字段
        /// </summary>
        /// <param name="orgId">组织机构ID</param>
        /// <param name="language">使用语言: zh-cn - 简体中文, en-us - 英文</param>
        /// <returns></returns>
        [HttpGet]
        [Route("List")]
        public JsonActionResult<List<T_PF_LABEL>> List(Guid? orgId, string language)
        {
            return SafeExecute(() =>
            {
                return new List<T_PF_LABEL>();
            });
        }
        /// <summary>
        /// 保存标签字段
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_LABEL label)
        {
            return SafeExecute(() =>
            {
                // The bool result is whatever UpdateEntity reports for the posted label.
                return base.UpdateEntity(label);
            });
        }

        /// <summary>
        /// 删除标签字段
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                // Only the label row with this id is deleted. No related rows are removed here.
                return base.DeleteEntity<T_PF_LABEL>(id);
            });
        }

        /// <summary>
        /// 批量删除标签字段
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // This call is not wrapped in SafeExecute here. The comma-separated id string goes to
            // WitBatchDelete unchanged.
            return base.WitBatchDelete(ids);
        }

        /// <summary>
        /// 获取标签字段
        /// </summary>
        /// <param name="id">标签字段ID</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Get")]
        public JsonActionResult<T_PF_LABEL> Get(string id)
        {
            return SafeExecute(() =>
            {
                // The label is resolved from its string id by the base GetEntity helper.
                return base.GetEntity<T_PF_LABEL>(id);
            });
        }
    }
}
