/*
 * Serves api/PF/FlowInstance with generic CRUD over T_PF_FLOW_INSTANCE through inherited Wit*
 * helpers. It adds workflow actions that start a flow, approve one flow or a batch, query
 * instances and operation history, and list users, roles and organizations. Workflow calls go
 * through IPFFlowService, either the instance injected by the constructor or one fetched from
 * ServiceLocator at call time. Each approval is followed by IFMFlowPermitService.AfterPermit with
 * the same flow id and status. Most actions run their body inside SafeExecute or SafeGetPagedData,
 * but the Load* actions build and return their result directly.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 流程实例（s）
    /// </summary>
    [Route("api/PF/FlowInstance")]
    public class FlowInstanceController : NORNEZAApiController<T_PF_FLOW_INSTANCE>
    {
        #region  基础调用

        /// <summary>
        /// Set only by the constructor and used by Add, PermitFlow and PassFlowByBatch.
        /// </summary>
        private IPFFlowService FlowService { get; set; }

        public FlowInstanceController(IPFFlowService flowService) {
            FlowService = flowService;
        }
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FLOW_INSTANCE>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FLOW_INSTANCE>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }


        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("Paged")]
        public PagedActionResult<T_PF_FLOW_INSTANCE> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序获取分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("OrderPaged")]
        public PagedActionResult<T_PF_FLOW_INSTANCE> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据ID删除实体
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        [HttpGet("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_FLOW_INSTANCE entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 根据IDS批量删除实体
        /// </summary>
        /// <param name="ids">ids,以“,”分“割</param>
        /// <returns></returns>
        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("Get")]
        public JsonActionResult<T_PF_FLOW_INSTANCE> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion
        /// <summary>
        /// 发送流程
        /// </summary>
        [HttpPost("Add")]
        public JsonActionResult<bool> Add([FromBody] JObject obj)
        {
            return SafeExecute(() =>
            {
                // The predicate t => true accepts any row, so the new user is attached to
                // whichever organization GetEntity returns. If there is none, the request throws
                // before any user is added.
                var org = GetEntity<T_FM_ORGANIZATION>(t => true);
                if (org == null)
                    throw new Exception("设置组织");

                // NAME and CODE both come from DateTime.Now.ToString(), so their text follows the
                // server's current culture, and two calls within the same second get identical
                // CODE values.
                var userEntity = new T_FM_USER();
                userEntity.NAME = "测试" + DateTime.Now.ToString();
                userEntity.CODE = DateTime.Now.ToString();
                userEntity.ORG_ID = org.ID;
                // AddEntity runs before the flow is sent, and userEntity.ID is what the flow's
                // EntityId is set to below.
                AddEntity(userEntity);

                // The posted JSON is read as a flow instance only to pick up InstanceSchemeId,
                // ORG_ID and Description; its other fields are not used.
                var t = obj.ToObject<T_PF_FLOW_INSTANCE>();
                var sendflowEntiry = new SendFlowParam();
                // Without InstanceSchemeId, FlowSchemeId keeps whatever value SendFlowParam gives
                // it on construction.
                if (t.InstanceSchemeId.HasValue)
                    sendflowEntiry.FlowSchemeId = t.InstanceSchemeId.Value;
                sendflowEntiry.OrgId = t.ORG_ID;
                sendflowEntiry.EntityId = userEntity.ID;
                sendflowEntiry.Description = t.Description;
                // The generic argument tells SendFlow that the entity is a T_FM_USER, and the
                // second argument is passed as null.
                FlowService.SendFlow<T_FM_USER>(sendflowEntiry, null);
                return true;
            });
            
        }

        [HttpPost("GetFlow")]
        public JsonActionResult<FlowResponse> GetFlow([FromBody] KeywordFilter filter) {
            return SafeExecute(() => {
                // Resolved from ServiceLocator on each call rather than taken from the injected
                // FlowService.
                var svr = ServiceLocator.Instance.GetService<IPFFlowService>();
                return svr.GetFlow(filter);
            });
        }


        [HttpPost("PermitFlow")]
        public JsonActionResult<bool> PermitFlow([FromBody] VerificationReq request)
        {
            return SafeExecute(() => {
                var svr2 = ServiceLocator.Instance.GetService<IFMFlowPermitService>();

                PermitFlowParam param = new PermitFlowParam();
                // A missing FlowInstanceId throws. A non-empty string that is not in GUID form
                // makes the Guid constructor throw FormatException.
                if (!string.IsNullOrEmpty(request.FlowInstanceId))
                    param.FlowId = new Guid(request.FlowInstanceId);
                else
                    throw new Exception("流程ID 不允许为空");
                param.NodeRejectStep = request.NodeRejectStep;
                param.Description = request.VerificationOpinion;
                param.UserId = request.UserId;
                param.UserName = request.UserName;
                // Maps the request code to PermitStatus: "3" gives 2, "2" gives 1 and "1" gives 0.
                // Any other value, null included, skips every branch and leaves PermitStatus as
                // constructed.
                if (request.VerificationFinally == "3")
                {
                    param.PermitStatus = 2;
                }
                else if (request.VerificationFinally == "2")
                {
                    param.PermitStatus = 1;
                }
                else if (request.VerificationFinally == "1")
                {
                    param.PermitStatus = 0;
                }
                // The approval is applied first, and then AfterPermit receives the same flow id as
                // a string together with the same status. Swapping the two calls would run the
                // follow-up before the flow has changed.
                FlowService.PermitFlowSimple(param);
                svr2.AfterPermit(param.FlowId.ToString(), param.PermitStatus);
                return true;
            });            
        }


        [HttpPost("PassFlowByBatch")]
        public JsonActionResult<bool> PassFlowByBatch([FromBody] VerificationPassBatchReq request)
        {
            return SafeExecute(() =>
            {
                // A null request or empty Ids returns false without touching any flow.
                if (request == null || string.IsNullOrEmpty(request.Ids)) return false;
                // RemoveEmptyEntries drops blank entries, so "a,,b," yields two ids. A string made
                // only of commas yields none and returns false on the next line.
                var ids = request.Ids.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                if (ids == null || ids.Length == 0) return false;
                var svr2 = ServiceLocator.Instance.GetService<IFMFlowPermitService>();
                
                // Each id is approved and then followed up in turn with status 0, the same value
                // PermitFlow uses for "1". If an id is not a valid GUID, the exception stops the
                // loop, and the ids before it have already been processed.
                foreach (var id in ids)
                {
                    PermitFlowParam param = new PermitFlowParam();
                    param.FlowId = new Guid(id);
                    param.Description = "批次审核通过";
                    param.UserId = request.UserId;
                    param.UserName = request.UserName;
                    param.PermitStatus = 0;
                    FlowService.PermitFlowSimple(param);
                    svr2.AfterPermit(param.FlowId.ToString(), param.PermitStatus);
                }
                return true;
            });
        }

        [HttpPost("QueryFlowInstance")]
        public PagedActionResult<T_PF_FLOW_INSTANCE> QueryFlowInstance([FromBody] KeywordPageFilter pageFilter) {
            // The service returns its own page object, and only Items and TotalCount are copied
            // into the result.
            return SafeGetPagedData<T_PF_FLOW_INSTANCE>(result =>
            {
                var svr = ServiceLocator.Instance.GetService<IPFFlowService>();
                var items = svr.QueryFlowInstance(pageFilter);
                result.Data = items.Items;
                result.TotalCount = items.TotalCount;
            });
        }

        /// <summary>
        /// 获取此流程的流程记录
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("GetOperHistoryList")]
        public JsonActionResult<IEnumerable<T_PF_FLOW_INSTANCE_OPER_HIS>> GetOperHistoryList([FromBody] KeywordFilter filter) {
            return SafeExecute(() => {
                // Uses the ordering read with no extra condition, so which flow's history comes
                // back depends only on what the filter holds.
                return GetOrderEntities<T_PF_FLOW_INSTANCE_OPER_HIS>(null, filter);
            });
        }

        [HttpPost("LoadUser")]
        public FlowLoadResult LoadUser([FromBody] KeywordFilter filter)
        {
            // A missing body becomes an empty KeywordFilter, so the call lists rows with no
            // keyword instead of failing on null.
            if(filter == null)
                filter = new KeywordFilter();
            FlowLoadResult result = new FlowLoadResult();
            // ToList runs the query once, so count and data describe the same list. count is the
            // number of rows returned, not a separate total.
            var entities = GetEntities<T_FM_USER>(null, filter).ToList();
            result.count = entities.Count;
            result.data = entities;
            return result;
        }

        [HttpPost("LoadRole")]
        public FlowLoadResult LoadRole([FromBody] KeywordFilter filter)
        {
            if(filter == null)
                filter = new KeywordFilter();
            FlowLoadResult result = new FlowLoadResult();
            // Same shape as LoadUser, but for T_FM_ROLE.
            var entities = GetEntities<T_FM_ROLE>(null, filter).ToList();
            result.count = entities.Count;
            result.data = entities;
            return result;
        }

        [HttpPost("LoadOrg")]
        public FlowLoadResult LoadOrg([FromBody] KeywordFilter filter)
        {
            if(filter == null)
                filter = new KeywordFilter();
            FlowLoadResult result = new FlowLoadResult();
            // Same shape as LoadUser, but for T_FM_ORGANIZATION.
            var entities = GetEntities<T_FM_ORGANIZATION>(null, filter).ToList();
            result.count = entities.Count;
            result.data = entities;
            return result;
        }
    }
}
