/*
 * Saves and deletes hazardous-work permit jobs through two HTTP endpoints. FullUpdateNew takes a
 * posted job and splits off four child lists: workers, pre-work confirmations, process and safety
 * measures, and after-work measures. It validates the job and each list and fills session-derived
 * fields and codes. It then either writes everything through one UnifiedCommit or, when PUBLISH is
 * "SaveAndNotify", passes the same writes as a callback to JobInsertApprove while starting an
 * approval. Every validation exception is thrown before any save call runs. FullDelete loads a job
 * with its person rows and removes both in one commit.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// 生产调度管理 -- 日计划执行 -- 危险作业票 -- API接口
    /// </summary>
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        /// <summary>
        /// 保存危险作业票主方法
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdateNew")]
        public JsonActionResult<bool> FullUpdateNew([FromBody] T_FO_CRUCIAL_LICENSE_JOB entity)
        {
            // Failure is signalled only by an exception thrown inside this lambda; both the
            // plain-save path and the submit path return true.
            return SafeExecute(() =>
            {
                #region 实体json转换
                // The child lists are copied into locals and the job's own navigation properties
                // are cleared further down, so from here on the locals, not entity.Nav_*, hold
                // what gets saved.
                ICollection<T_FO_CRUCIAL_LICENSE_PERSON> users = entity.Nav_CrucialLicensePerson;
                if (users != null && users.Any())
                {
                    // Keeps only rows that name a user and are not flagged deleted: three posted
                    // persons, one with IS_DELETED true and one with a null USER_ID, leave a list
                    // of one.
                    users = users.Where(t => t.USER_ID != null && t.IS_DELETED == false).ToList();
                }

                ICollection<T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM> safeConfirms = entity.Nav_SafeConfirms;
                if (safeConfirms != null && safeConfirms.Any())
                {
                    safeConfirms = safeConfirms.Where(t => t.IS_DELETED == false).ToList();
                }

                ICollection<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE> safeMeasures = entity.Nav_SafeMeasures;
                if (safeMeasures != null && safeMeasures.Any())
                {
                    safeMeasures = safeMeasures.Where(t => t.IS_DELETED == false).ToList();
                }

                ICollection<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE> dealMeasures = entity.Nav_DealMeasures;
                if (dealMeasures != null && dealMeasures.Any())
                {
                    dealMeasures = dealMeasures.Where(t => t.IS_DELETED == false).ToList();
                }

                // The applicant and department always come from the current session, overwriting
                // whatever the client sent.
                Guid? userID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                // With these cleared, the job entity given to UpdateEntityNoCommit carries no
                // child collections; the children are written by the separate batch saves instead.
                entity.Nav_CrucialLicensePerson = null;
                entity.Nav_SafeConfirms = null;
                entity.Nav_SafeMeasures = null;
                entity.Nav_DealMeasures = null;
                #endregion

                // 0 is the starting state on every call; only the submit branch below raises it to
                // 4.
                entity.IS_PUBLISH = 0;
                entity.APPLY_USER_ID = userID; //申请人默认当前用户
                entity.DEPARTMENT_ID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.DepartmentID;

                // A monitor is required, and both null and Guid.Empty count as missing.
                if (entity.MONITOR_USER_ID == null || entity.MONITOR_USER_ID == Guid.Empty)
                {
                    throw new Exception("监护人必须填写！");
                }
                if (entity.JOB_DATE == null)
                {
                    throw new Exception("作业开始时间必须填写");
                }
                if (entity.JOB_END_DATE == null)
                {
                    throw new Exception("作业结束时间必须填写");
                }
                // Start must be strictly earlier than end, so equal times fail: 08:00 to 08:00
                // throws, while 08:00 to 08:01 passes.
                if (entity.JOB_DATE != null && entity.JOB_END_DATE != null && entity.JOB_DATE >= entity.JOB_END_DATE)
                {
                    throw new Exception("作业结束时间必须大于作业开始时间");
                }

                // Each of the three measure lists must be non-empty, and every item needs a NAME.
                // Items are stamped with the job's ORG_ID and ID so they link to it. An empty NAME
                // throws partway through the loop, but nothing has been saved yet.
                if (safeConfirms != null && safeConfirms.Any())
                {
                    safeConfirms.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                        if (string.IsNullOrEmpty(x.NAME))
                        {
                            throw new Exception("作业前安全确认不能为空");
                        }
                    });
                }
                else
                {
                    throw new Exception("作业前安全确认不能为空！");
                }

                // The same rule applies to the process and safety-measure rows.
                if (safeMeasures != null && safeMeasures.Any())
                {
                    safeMeasures.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                        if (string.IsNullOrEmpty(x.NAME))
                        {
                            throw new Exception("作业流程及安全措施不能为空");
                        }
                    });
                }
                else
                {
                    throw new Exception("作业流程及安全措施不能为空！");
                }

                // The same rule applies again to the after-work handling measures.
                if (dealMeasures != null && dealMeasures.Any())
                {
                    dealMeasures.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                        if (string.IsNullOrEmpty(x.NAME))
                        {
                            throw new Exception("作业后处理措施不能为空");
                        }
                    });
                }
                else
                {
                    throw new Exception("作业后处理措施不能为空！");
                }

                // A job code is generated only when the client sent none, using code type 509 for
                // the job's organisation. The result is split on commas and only the first part is
                // kept, matching Count = 1.
                if (string.IsNullOrEmpty(entity.CODE))
                {
                    SystemCodeFilter newFltr = new SystemCodeFilter()
                    {
                        CodeType = 509,
                        Count = 1,
                        OrgId = entity.ORG_ID
                    };

                    string genValue = CodeRuleService.NewGenSerial(newFltr);
                    var newLst = genValue.Split(',');
                    entity.CODE = newLst[0];
                }

                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>(); //消息提醒
                T_FM_NOTIFICATION_TASK task = null; 

                // Workers are required on both save paths; a list emptied by the filter above also
                // ends in the exception in the else branch.
                if (users != null && users.Any())
                {
                    #region 保存并发起
                    // Only the exact string "SaveAndNotify" submits for approval. Any other value,
                    // including null, falls through to the plain save with IS_PUBLISH left at 0.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        #region 职工对象构造
                        users.ForEach(t =>
                        {
                            t.ORG_ID = entity.ORG_ID;
                            t.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                            t.Nav_User = null;
                            t.Nav_Train = null;

                            // Each worker needs either a TRAIN_ID or a JOB_DOCUMENT text; a worker
                            // with neither rejects the whole submit.
                            if (t.TRAIN_ID == null && string.IsNullOrEmpty(t.JOB_DOCUMENT))
                            {
                                throw new Exception("人员证件不能为空！");
                            }
                        });
                        #endregion

                        // Set before saveEntityAction is built and run, so the job row saved with
                        // the approval carries 4.
                        entity.IS_PUBLISH = 4;

                        #region 危险作业票号构造
                        // A second serial, code type 1, is generated here. Its first part is
                        // passed to JobInsertApprove as taskType and is not stored on the job.
                        SystemCodeFilter newFltr = new SystemCodeFilter()
                        {
                            CodeType = 1,
                            Count = 1,
                            OrgId = entity.ORG_ID
                        };

                        string genValue = CodeRuleService.NewGenSerial(newFltr);
                        var newLst = genValue.Split(',');
                        #endregion

                        #region 待办审阅相关
                        // The audit level's enum name becomes the approval comment. Personnel is
                        // the distinct worker user IDs plus the applicant: workers A, A, B with
                        // applicant C give A, B, C, and an applicant who is also a worker appears
                        // once.
                        string hmOperationTaskAudit = Enum.GetName(typeof(HMOperationTaskAuditEnum), entity.AUDIT_LEVEL);
                        List<Guid?> personnel = users.Select(x => x.USER_ID).Distinct().ToList();
                        personnel.Add(entity.APPLY_USER_ID);
                        personnel = personnel.Distinct().ToList();
                        #endregion

                        //去除导航属性  防止EF保存错误
                        entity.Nav_ApplyUser = null;
                        entity.Nav_MonitorUser = null;
                        entity.Nav_OperationStep = null;

                        #region 发起审批
                        string taskType = newLst[0];//编号
                        string taskKey = "FO017";//入口按钮
                        string comment = hmOperationTaskAudit;//备注
                        Guid taskID = entity.ID;//单据ID
                        string appName = "FO017_SHOWPRINT";//功能编号
                        Guid? TaskID = entity.TaskID;//任务ID （主要用于修改、审批状态流转和打开单据新窗口） 修改和审核类型传任务ID，创建类型为null 
                        bool newTask = true;//是否新单据
                        Guid? operationer = entity.APPLY_USER_ID;//操作人ID
                        // The writes are handed to JobInsertApprove instead of being run here.
                        // They repeat the plain-save writes, including the list checks, which
                        // cannot fail at this point because the lists were validated above.
                        Action saveEntityAction = () =>//保存单据对象动作
                        {
                            if (entity != null)
                            {
                                base.UpdateEntityNoCommit<T_FO_CRUCIAL_LICENSE_JOB>(entity);
                            }

                            if (users != null && users.Any())
                            {
                                base.BantchSaveEntityNoCommit<T_FO_CRUCIAL_LICENSE_PERSON>(users);
                            }
                            if (safeConfirms != null && safeConfirms.Any())
                            {
                                base.BantchSaveEntityNoCommit<T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM>(safeConfirms);
                            }
                            else
                            {
                                throw new Exception("作业前安全确认不能为空！");
                            }
                            if (safeMeasures != null && safeMeasures.Any())
                            {
                                base.BantchSaveEntityNoCommit<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE>(safeMeasures);
                            }
                            else
                            {
                                throw new Exception("作业流程及安全措施不能为空！");
                            }
                            if (dealMeasures != null && dealMeasures.Any())
                            {
                                base.BantchSaveEntityNoCommit<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE>(dealMeasures);
                            }
                            else
                            {
                                throw new Exception("作业后处理措施不能为空！");
                            }
                            if (notices != null && notices.Any())
                            {
                                base.BantchSaveEntityNoCommit<T_FM_NOTIFICATION_TASK>(notices);
                            }

                            if (task != null)
                            {
                                base.UpdateEntityNoCommit<T_FM_NOTIFICATION_TASK>(task);
                            }
                        };

                        Guid? relatedId = null;//关联任务ID
                        Action action = null;
                        Action actionBefore = null;
                        // Apart from the serial, comment, job ID, saveEntityAction and personnel,
                        // the arguments are fixed: entry key FO017, form FO017_SHOWPRINT, a new
                        // task, and the applicant as operator.
                        JobInsertApprove(taskType, taskKey, comment, taskID, appName, TaskID, newTask, operationer, saveEntityAction, relatedId, null, null, null, "", "FO017_SHOWPRINT", personnel);
                        #endregion
                        // Returning here skips the plain save below, so the submit path writes
                        // only through saveEntityAction.
                        return true;
                    }
                    #endregion
                }
                else
                {
                    throw new Exception("作业人员不能为空");
                }

                #region 保存
                // On the plain-save path the navigations are cleared as in the submit branch, so
                // the job update carries no referenced user or step objects.
                entity.Nav_ApplyUser = null;
                entity.Nav_MonitorUser = null;
                entity.Nav_OperationStep = null;

                // The queued NoCommit writes go out together in one commit, in this order: the
                // job, the workers, then the three measure lists.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                    {
                        base.UpdateEntityNoCommit<T_FO_CRUCIAL_LICENSE_JOB>(entity);
                    }

                    if (users != null && users.Any())
                    {
                        base.BantchSaveEntityNoCommit<T_FO_CRUCIAL_LICENSE_PERSON>(users);
                    }
                    if (safeConfirms != null && safeConfirms.Any())
                    {
                        base.BantchSaveEntityNoCommit<T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM>(safeConfirms);
                    }
                    else
                    {
                        throw new Exception("作业前安全确认不能为空！");
                    }
                    if (safeMeasures != null && safeMeasures.Any())
                    {
                        base.BantchSaveEntityNoCommit<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE>(safeMeasures);
                    }
                    else
                    {
                        throw new Exception("作业流程及安全措施不能为空！");
                    }
                    if (dealMeasures != null && dealMeasures.Any())
                    {
                        base.BantchSaveEntityNoCommit<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE>(dealMeasures);
                    }
                    else
                    {
                        throw new Exception("作业后处理措施不能为空！");
                    }
                    if (notices != null && notices.Any())
                    {
                        base.BantchSaveEntityNoCommit<T_FM_NOTIFICATION_TASK>(notices);
                    }

                    if (task != null)
                    {
                        base.UpdateEntityNoCommit<T_FM_NOTIFICATION_TASK>(task);
                    }
                });

                return true;
                #endregion
            });
        }

        /// <summary>
        /// 根据id删除对象及其子表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                // Finds the job by comparing the string form of its ID with the id text, loading
                // its person rows with it. An unknown id gives null; nothing is queued, and the
                // method still returns true.
                T_FO_CRUCIAL_LICENSE_JOB entity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(t => t.ID.ToString() == id, false, "Nav_CrucialLicensePerson");
                List<Guid> userIds = new List<Guid>();
                if (entity != null && entity.Nav_CrucialLicensePerson != null && entity.Nav_CrucialLicensePerson.Any())
                {
                    // Collects the person rows' own IDs, not their USER_IDs, because the batch
                    // delete below takes T_FO_CRUCIAL_LICENSE_PERSON keys.
                    List<Guid> userIDslist = entity.Nav_CrucialLicensePerson.Select(t => t.ID).ToList();
                    userIds.AddRange(userIDslist);
                }
                // Person rows are queued for deletion before the job, and both are removed in the
                // same commit.
                UnifiedCommit(() =>
                {
                    if (userIds.Any())
                    {
                        base.BantchDeleteEntityNoCommit<T_FO_CRUCIAL_LICENSE_PERSON>(userIds);
                    }
                    if (entity != null)
                    {
                        base.DeleteEntityNoCommit<T_FO_CRUCIAL_LICENSE_JOB>(entity);
                    }
                });
                return true;
            });
        }


    }
}
