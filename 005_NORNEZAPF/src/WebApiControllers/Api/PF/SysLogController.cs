/*
 * Provides standard read, update and delete endpoints for system log rows, plus five endpoints
 * that write log entries through IPFSysLogService. Each logging endpoint reads the user id from
 * Keyword and its other arguments from Parameter1 onward, and it writes only when the user id is
 * non-empty. Each one wraps its work in a try/catch that discards every exception, so it returns
 * true whether or not a log was written. The add, edit, delete and other variants share one body
 * and differ only in the service method they call. When only a form id is given, they fall back to
 * the form's CODE as the table name.
 */
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    using NORNEZA.BaseData.Domain.Entities.FM;
    using System;
    ///<summary>
    ///【管理】系统日志
    ///</summary>
    [Route("api/PF/SysLog")]
    public class SysLogController : AuthorizeApiController<T_PF_SYS_LOG>
    {
        #region 基本

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_SYS_LOG>> Entities([FromBody] KeywordFilter filter)
        {
            // The standard queries pass a null extra predicate, so only the posted KeywordFilter
            // narrows them.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 有排序的查询
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_SYS_LOG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取数据分页列表
        /// </summary>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns>返回分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_SYS_LOG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 有排序的分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_SYS_LOG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id">主键</param>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Deletion and update of log rows go through the generic helpers with no extra checks.
            return WitDelete(id);
        }

        /// <summary>
        /// 更新实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_SYS_LOG entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量删除数据
        /// </summary>
        /// <param name="ids">主键，多个以逗点分隔</param>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回实体对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_SYS_LOG> Get([FromBody] KeywordFilter filter)
        {
            // Single-record lookup through WitEntity, filtered only by the posted KeywordFilter.
            return WitEntity(null, filter);
        }


        #endregion

        #region 特殊

        /// <summary>
        /// 记录登出日志
        /// </summary>
        /// <param name="filter">Keyword：用户ID，Parameter1：类型</param>
        [HttpPost]
        [Route("AddLoginOut")]
        public JsonActionResult<bool> AddLoginOut([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The inner catch discards every exception, including one thrown by new Guid on a
                // malformed Keyword, so the caller cannot tell whether the entry was written.
                try
                {
                    string logUserID = filter.Keyword;
                    // Parameter1 is converted with LibUtils.ToInt into the logout type, which is
                    // passed as the second service argument.
                    int loType = LibUtils.ToInt(filter.Parameter1);
                    if (!string.IsNullOrEmpty(logUserID))
                    {
                        IPFSysLogService service = ServiceLocator.Instance.GetService<IPFSysLogService>();
                        // Logout entries take only the user id and the type; no table, action or
                        // URL is recorded.
                        service.AddLoginOut(new Guid(logUserID), loType);
                    }
                }
                catch { }
                // True is returned even when Keyword was empty and nothing was logged.
                return true;
            });
        }

        /// <summary>
        /// 记录新增日志
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost]
        [Route("AddAddLog")]
        public JsonActionResult<bool> AddAddLog([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                try
                {
                    // Field mapping: Keyword is the user id, Parameter1 the table name, Parameter2
                    // the form id, Parameter3 the action, Parameter4 the remark and Parameter5 the
                    // call URL. Parameter2 is used only to derive a table name and is not passed
                    // to the service.
                    string logUserID = filter.Keyword;
                    string tableName = filter.Parameter1;
                    string formId = filter.Parameter2;
                    string action = filter.Parameter3;
                    string remark = filter.Parameter4;
                    string callUrl = filter.Parameter5;
                    if (!string.IsNullOrEmpty(logUserID))
                    {
                        // An explicit Parameter1 wins, and the form lookup runs only when it is
                        // empty and a form id is present. For example, with Parameter1 empty and
                        // Parameter2 naming a form row that has CODE set, that CODE becomes the
                        // table name. A missing form leaves tableName empty.
                        if (string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(formId))
                        {
                            T_PF_FORM form = GetEntity<T_PF_FORM>(formId);
                            if (form != null) tableName = form.CODE;
                        }
                        IPFSysLogService service = ServiceLocator.Instance.GetService<IPFSysLogService>();
                        // The user id is parsed here, after the form lookup, so a malformed id may
                        // still trigger that lookup before the exception is discarded.
                        service.AddAddLog(new Guid(logUserID), tableName, action, remark, callUrl);
                    }
                }
                catch { }
                return true;
            });
        }

        /// <summary>
        /// 记录修改日志
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost]
        [Route("AddEditLog")]
        public JsonActionResult<bool> AddEditLog([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Same flow as AddAddLog, ending in AddEditLog on the service.
                try
                {
                    string logUserID = filter.Keyword;
                    string tableName = filter.Parameter1;
                    string formId = filter.Parameter2;
                    string action = filter.Parameter3;
                    string remark = filter.Parameter4;
                    string callUrl = filter.Parameter5;
                    if (!string.IsNullOrEmpty(logUserID))
                    {
                        // The form CODE is used as the table name only when Parameter1 is empty.
                        if (string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(formId))
                        {
                            T_PF_FORM form = GetEntity<T_PF_FORM>(formId);
                            if (form != null) tableName = form.CODE;
                        }
                        IPFSysLogService service = ServiceLocator.Instance.GetService<IPFSysLogService>();
                        service.AddEditLog(new Guid(logUserID), tableName, action, remark, callUrl);
                    }
                }
                catch { }
                return true;
            });
        }

        /// <summary>
        /// 记录删除日志
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost]
        [Route("AddDeleteLog")]
        public JsonActionResult<bool> AddDeleteLog([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Same flow as AddAddLog, ending in AddDeleteLog on the service. As in the other
                // logging endpoints, a failure here still yields true.
                try
                {
                    string logUserID = filter.Keyword;
                    string tableName = filter.Parameter1;
                    string formId = filter.Parameter2;
                    string action = filter.Parameter3;
                    string remark = filter.Parameter4;
                    string callUrl = filter.Parameter5;
                    if (!string.IsNullOrEmpty(logUserID))
                    {
                        if (string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(formId))
                        {
                            // GetEntity takes the raw form id string; a missing row leaves
                            // tableName as posted.
                            T_PF_FORM form = GetEntity<T_PF_FORM>(formId);
                            if (form != null) tableName = form.CODE;
                        }
                        IPFSysLogService service = ServiceLocator.Instance.GetService<IPFSysLogService>();
                        service.AddDeleteLog(new Guid(logUserID), tableName, action, remark, callUrl);
                    }
                }
                catch { }
                return true;
            });
        }


        /// <summary>
        /// 记录其他日志
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost]
        [Route("AddOtherLog")]
        public JsonActionResult<bool> AddOtherLog([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Same flow as AddAddLog, ending in AddOtherLog. Any exception in the lookup, the
                // parse or the service call is dropped.
                try
                {
                    string logUserID = filter.Keyword;
                    string tableName = filter.Parameter1;
                    string formId = filter.Parameter2;
                    string action = filter.Parameter3;
                    string remark = filter.Parameter4;
                    string callUrl = filter.Parameter5;
                    if (!string.IsNullOrEmpty(logUserID))
                    {
                        if (string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(formId))
                        {
                            T_PF_FORM form = GetEntity<T_PF_FORM>(formId);
                            if (form != null) tableName = form.CODE;
                        }
                        IPFSysLogService service = ServiceLocator.Instance.GetService<IPFSysLogService>();
                        service.AddOtherLog(new Guid(logUserID), tableName, action, remark, callUrl);
                    }
                }
                catch { }
                // True is returned on every path, so it signals only that the request was handled.
                return true;
            });
        }

        #endregion

    }
}
