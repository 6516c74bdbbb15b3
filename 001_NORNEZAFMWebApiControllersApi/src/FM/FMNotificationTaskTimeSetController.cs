/*
 * Manages per-task-type time limit settings for notification tasks under
 * api/FM/FMNotificationTaskTimeSet. FullUpdateList takes one posted setting whose STRTASK_TYPE
 * lists several task types, checks the time rule, rejects types that already have a non-deleted
 * setting, and inserts one disabled row per type. FullUpdate checks and updates a single existing
 * setting, and refuses it if another non-deleted row has the same TASK_TYPE. Both end by rewriting
 * the organisation's Redis cache entry through RedisSave, but only when ORG_ID is set and only
 * after the commit has run.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/FMNotificationTaskTimeSet")]
    public class FMNotificationTaskTimeSetController : AuthorizeApiController<T_FM_NOTIFICATION_TASK_TIME_SET>
    {
        /// <summary>
        /// 全量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdateList")]
        public JsonActionResult<bool> FullUpdateList([FromBody] T_FM_NOTIFICATION_TASK_TIME_SET entity)
        {
            return this.SafeExecute(() =>
            {
                #region 数据校验
                // STRTASK_TYPE is required here, and the time-rule checks that follow run only
                // once it is present. 不限制 needs no further fields, 指定日期 needs LIMITDATE, and the
                // other two types need a positive DAYDELAY; any other TIME_TYPE value passes
                // without checks.
                if (string.IsNullOrEmpty(entity.STRTASK_TYPE))
                {
                    throw new Exception("请选择待办类型！");
                }
                else if (entity.TIME_TYPE == FMTIMETYPE.不限制)
                {
                }
                else if (entity.TIME_TYPE == FMTIMETYPE.指定日期)
                {
                    if (string.IsNullOrEmpty(entity.LIMITDATE))
                    {
                        throw new Exception("请填写限制日期！");
                    }
                    else
                    {
                        try
                        {
                            // LIMITDATE is expected as MM-dd. It is prefixed with the current year
                            // and a dash and parsed only as a test, and the parsed result is
                            // discarded. A value such as 13-01 fails to parse and raises the
                            // format message.
                            Convert.ToDateTime(DateTime.Now.Year.ToString() + "-" + entity.LIMITDATE);
                        }
                        catch
                        {
                            throw new Exception("限制日期格式错误【MM-dd】！");
                        }
                    }
                }
                else if (entity.TIME_TYPE == FMTIMETYPE.时间范围内)
                {
                    // A null DAYDELAY and a zero or negative one get different messages; 1 is the
                    // smallest DAYDELAY accepted.
                    if (entity.DAYDELAY == null)
                    {
                        throw new Exception("请填写【限制天数】！");
                    }
                    else if (entity.DAYDELAY.Value <= 0)
                    {
                        throw new Exception("限制天数必须大于0！");
                    }
                }
                else if (entity.TIME_TYPE == FMTIMETYPE.延迟时间)
                {
                    if (entity.DAYDELAY == null)
                    {
                        throw new Exception("请填写【限制天数】！");
                    }
                    else if (entity.DAYDELAY.Value <= 0)
                    {
                        throw new Exception("限制天数必须大于0！");
                    }
                }
                #endregion

                // Task types arrive as integer codes joined by underscores, and empty pieces are
                // dropped, so 1__3_ yields codes 1 and 3. Casting an int to the enum does not
                // check that the value is a defined member, so only pieces that are not numeric or
                // do not fit an int are rejected here.
                string[] taskTypeArry = entity.STRTASK_TYPE.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                List<FMTASKTYPE> listTaskType = new List<FMTASKTYPE>();
                foreach (string taskType in taskTypeArry)
                {
                    try
                    {
                        listTaskType.Add((FMTASKTYPE)(int.Parse(taskType)));
                    }
                    catch
                    {
                        throw new Exception("待办类型转换出错【" + taskType + "】！");
                    }
                }

                // The conflict check compares against stored non-deleted settings of any
                // organisation, since the predicate has no ORG_ID condition.
                var list = this.GetEntities<T_FM_NOTIFICATION_TASK_TIME_SET>(e => e.IS_DELETED == false && listTaskType.Contains(e.TASK_TYPE));
                if (list != null && list.Any())
                {
                    string TASK_TYPESet = string.Empty;
                    list.ForEach(e =>
                    {
                        // Each description is prefixed with a full-width comma, and Substring(1)
                        // drops the first one, so two conflicting types A and B appear as A，B in
                        // the message.
                        TASK_TYPESet += "，" + e.TASK_TYPE.GetDescription();
                    });
                    throw new Exception("待办类型【" + TASK_TYPESet.Substring(1) + "】不能重复配置！");
                }

                List<T_FM_NOTIFICATION_TASK_TIME_SET> listAdd = new List<T_FM_NOTIFICATION_TASK_TIME_SET>();
                foreach (var item in listTaskType)
                {
                    // Every new row copies the time rule and table fields from the posted entity,
                    // but gets its own ID and takes CODE and NAME from the enum value.
                    // ENABLE_STATUS is always set to 停用 whatever was posted, and ROW_NO falls back
                    // to item.GetInt() when the posted ROW_NO is 0.
                    listAdd.Add(new T_FM_NOTIFICATION_TASK_TIME_SET
                    {
                        ID = Guid.NewGuid(),
                        ORG_ID = entity.ORG_ID,
                        CREATER_ID = entity.CREATER_ID,
                        CREATE_TIME = entity.CREATE_TIME,

                        CODE = item.GetString(),
                        NAME = item.GetDescription(),
                        TASK_TYPE = item,
                        TIME_TYPE = entity.TIME_TYPE,
                        DAYDELAY = entity.DAYDELAY,
                        TABLENAME = entity.TABLENAME,
                        TABLEKEY = entity.TABLEKEY,
                        TABLETIME = entity.TABLETIME,
                        ROW_NO = entity.ROW_NO == 0 ? item.GetInt() : entity.ROW_NO,
                        LIMITDATE = entity.LIMITDATE,
                        ENABLE_STATUS = FMEnableStatusEnum.停用
                    });
                }

                this.UnifiedCommit(() =>
                {
                    // If STRTASK_TYPE held only underscores, listAdd is empty and nothing is
                    // saved, yet the method still reaches the cache refresh and returns true.
                    if (listAdd != null && listAdd.Any())
                        this.BantchSaveEntityNoCommit(listAdd);
                });
                #region 更新同步缓存

                if (entity.ORG_ID != null)
                {
                    this.RedisSave((Guid)entity.ORG_ID);
                }
                #endregion
                return true;
            });

        }

        /// <summary>
        /// 全量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_NOTIFICATION_TASK_TIME_SET entity)
        {
            return this.SafeExecute(() =>
            {
                #region 数据校验
                if (entity.TIME_TYPE == FMTIMETYPE.不限制)
                {
                }
                else if (entity.TIME_TYPE == FMTIMETYPE.指定日期)
                {
                    if (string.IsNullOrEmpty(entity.LIMITDATE))
                    {
                        throw new Exception("请填写限制日期！");
                    }
                    else
                    {
                        try
                        {
                            Convert.ToDateTime(DateTime.Now.Year.ToString() + "-" + entity.LIMITDATE);
                        }
                        catch
                        {
                            throw new Exception("限制日期格式错误【MM-dd】！");
                        }
                    }
                }
                else if (entity.TIME_TYPE == FMTIMETYPE.时间范围内)
                {
                    if (entity.DAYDELAY == null)
                    {
                        throw new Exception("请填写【限制天数】！");
                    }
                    else if (entity.DAYDELAY.Value <= 0)
                    {
                        throw new Exception("限制天数必须大于0！");
                    }
                }
                else if (entity.TIME_TYPE == FMTIMETYPE.延迟时间)
                {
                    if (entity.DAYDELAY == null)
                    {
                        throw new Exception("请填写【限制天数】！");
                    }
                    else if (entity.DAYDELAY.Value <= 0)
                    {
                        throw new Exception("限制天数必须大于0！");
                    }
                }

                #endregion

                // The current row is excluded by ID, so resaving a setting with its own TASK_TYPE
                // passes; a match counts as a conflict only when it has a non-empty ID.
                var findEntest = this.GetEntity<T_FM_NOTIFICATION_TASK_TIME_SET>(e => e.IS_DELETED == false && e.TASK_TYPE == entity.TASK_TYPE && e.ID != entity.ID, new string[] { "" });
                if (findEntest != null && findEntest.ID != Guid.Empty)
                {
                    throw new Exception("此待办类型不能重复配置！");
                }
                this.UnifiedCommit(() =>
                {
                    this.UpdateEntityNoCommit(entity);
                });

                #region 更新同步缓存

                if (entity.ORG_ID != null)
                {
                    this.RedisSave((Guid)entity.ORG_ID);
                }
                #endregion
                return true;
            });
        }

        #region 更新同步缓存
        private void RedisSave(Guid OrgId)
        {
            #region 更新同步缓存
            // The RedisFormConfig setting counts as enabled when it is absent or empty. Otherwise
            // bool.Parse reads it, accepting true or false in any letter case and throwing on any
            // other text.
            bool is_redis = true;
            string redis_config = ConfigurationManager.AppSettings["RedisFormConfig"];
            if (!string.IsNullOrEmpty(redis_config)) is_redis = bool.Parse(redis_config);
            if (is_redis == true)
            {
                string CacheKeyLock = String.Format("FM201_{0}", OrgId);
                // The predicate e => true loads every setting, with no filter on OrgId or
                // IS_DELETED; only the cache key, FM201_ followed by OrgId, is specific to the
                // organisation.
                List<T_FM_NOTIFICATION_TASK_TIME_SET> list = this.GetEntities<T_FM_NOTIFICATION_TASK_TIME_SET>(e => true).ToList();
                CsRedisManager.StringSet(CacheKeyLock, list, -1);
            }
            #endregion
        }
        #endregion
    }
}
