/*
 * Validates and saves an emergency material library record together with its attached files,
 * through one POST endpoint. Required fields are checked in a fixed order, and the first missing
 * one throws its own message. A lookup then rejects a record that duplicates another. When a task
 * ID is supplied, the notification task is fetched through the task service. The record, its files
 * and that task are then queued with no-commit calls grouped inside UnifiedCommit.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    /// <summary>
    /// 物资类型表
    /// </summary>
    [Route("api/CM/CMMaterialLibrary")]
    public class CMMaterialLibraryController : AuthorizeApiController<NORNEZA.MS.Domain.Entities.CM.T_CM_MATERIAL_LIBRARY>
    {
        /// <summary>
        /// 任务项
        /// </summary>
        private NORNEZA.BaseData.Domain.IServices.FM.IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CMMaterialLibraryController(
            IFMNotificationTaskService notificationTaskService)
        {
            NotificationTaskService = notificationTaskService;
        }

        #region 应急物资库整体保存

        /// <summary>
        /// 应急物资库整体保存
        /// </summary>
        /// <param name="entity">物资类型对象</param>
        /// <exception cref="Exception">异常</exception>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_CM_MATERIAL_LIBRARY entity)
        {
            // Each check below throws with its own message, so the first failing field stops the
            // save before anything is read or written.
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(entity.NAME))
                {
                    throw new Exception("物资名称不能为空！");
                }

                if (entity.MATERIAL_TYPE_ID == Guid.Empty)
                {
                    throw new Exception("类型不能为空！");
                }

                // Zero and negative counts both fail, so a count of 0 is treated the same as an
                // unfilled field.
                if (entity.COUNT < 1)
                {
                    throw new Exception("请填写数量！");
                }

                if (string.IsNullOrEmpty(entity.UNIT))
                {
                    throw new Exception("单位不能为空！");
                }

                if (string.IsNullOrEmpty(entity.LOCATION))
                {
                    throw new Exception("存放位置不能为空！");
                }

                if (entity.DEPARMTNET_ID == Guid.Empty)
                {
                    throw new Exception("管理部门不能为空！");
                }

                if (entity.USER_ID == Guid.Empty)
                {
                    throw new Exception("管理责任人不能为空！");
                }

                // A record counts as a duplicate only if type, department, name, internal number,
                // location, specification and main parameters all match. The ID inequality keeps
                // an existing record from matching itself when it is saved again.
                NORNEZA.MS.Domain.Entities.CM.T_CM_MATERIAL_LIBRARY data = GetEntity<NORNEZA.MS.Domain.Entities.CM.T_CM_MATERIAL_LIBRARY>(e => e.ID != entity.ID && e.MATERIAL_TYPE_ID == entity.MATERIAL_TYPE_ID
                  && e.DEPARMTNET_ID == entity.DEPARMTNET_ID && e.NAME == entity.NAME && e.INTERNAL_NO == entity.INTERNAL_NO
                  && e.LOCATION == entity.LOCATION && e.SPECIFICATION == entity.SPECIFICATION
                  && e.MAIN_TEC_PARAMS == entity.MAIN_TEC_PARAMS);

                if (data != null)
                {
                    throw new Exception("应急物资库已有该信息，不能重复添加！");
                }

                // The files are taken off the entity so the parent update is written without the
                // collection. They are batch-saved on their own only when the list has items.
                ICollection<NORNEZA.MS.Domain.Entities.CM.T_CM_MATERIAL_LIBRARY_FILE> Files = entity.Nav_Files;
                entity.Nav_Files = null;

                T_FM_NOTIFICATION_TASK task = null;
                // An empty TaskID means no task is loaded, and the task write inside the commit is
                // skipped.
                if (entity.TaskID != Guid.Empty)
                {
                    task = NotificationTaskService.GetEntityTask(entity.TaskID, "", -1);
                }

                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (Files != null && Files.Any()) BantchSaveEntityNoCommit(Files);

                    if (task != null) UpdateEntityNoCommit(task);
                });

                return true;
            });
        }
        #endregion
    }
}
