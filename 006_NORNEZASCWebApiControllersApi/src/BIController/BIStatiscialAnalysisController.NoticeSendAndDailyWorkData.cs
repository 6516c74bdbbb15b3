/*
 * Builds the dashboard data for notification tasks in three endpoints: a tree of branch
 * departments with the departments that started tasks under them, counts and lists for management
 * notice-send tasks, and counts and lists for daily-work tasks. Each endpoint reads its options
 * from the query string and loads rows from two sources, T_BI_NOTIFICATION_TASK_NEW through
 * _msservice and T_FM_NOTIFICATION_TASK. It then narrows them by the Type and SimpleName options
 * and keeps the tasks whose department lies under the branch chosen by CurDeptId, found by walking
 * parent chains with _base_db.GetParentIds. The counts, detail lists, pie, bar and five-year trend
 * data are then put into one response model.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.ResponseCompression;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 获取通知汇报任务发起部门下拉框(最底层单位)


        /// <param name="Condition">过滤条件</param>
        /// <returns>T_FM_DEPARTMENT</returns>
        [AllowAnonymous]
        public ResponseModel<List<object>> GetSendDepartmentForNotoceList([FromQuery] IQueryCollection Condition)
        {
            // Any exception thrown while the method runs is caught here and returned as a failed
            // response, not rethrown.
            try
            {
                // Holds the output tree. When Condition is null it stays empty, and the method
                // still returns success with it.
                var department = new List<object>();
                // AsEnumerable makes every later Where, GroupBy and Select on these rows run as
                // LINQ to Objects, not as part of the data query.
                var tasklistdepartment = _msservice.GetList<T_BI_NOTIFICATION_TASK_NEW>(t => t.IS_DELETED == 0 &&
               t.TASK_TYPE == NoticeSendTypeEnum.NoticeSend).AsEnumerable();

                // Without a Condition the permission narrowing and the tree building are both
                // skipped.
                if (Condition != null)
                {
                    //根据发起人过滤
                    string userId = Condition["UserId"];

                    // A UserId that parses as a Guid takes priority over menu data permissions, so
                    // only tasks started by that user are kept.
                    if (CommonFuns.StringToGuidNullable(userId).HasValue)
                    {
                        // The per-row lambda parses userId again for each task, and keeps the rows
                        // whose USER_ID equals that Guid.
                        tasklistdepartment = tasklistdepartment.Where(t => t.USER_ID == CommonFuns.StringToGuidNullable(userId));
                    }
                    else
                    {
                        // With no usable UserId, the scope comes from the data permission that the
                        // caller's token (CurUserInfo) has on the menu given by MenuId.
                        DataPermissionList dataPermissionList = new DataPermissionList();
                        //获取当前菜单列对应的权限
                        var TokenData = JsonHelper.Deserialize<Token<User>>(Condition["CurUserInfo"]);
                        // The permission is looked up by menu, last company and user. If MenuId
                        // gives no Guid, .Value throws, and the catch below turns that into a
                        // failed response.
                        var PermissionType = dataPermissionList.GetPermissionType(CommonFuns.StringToGuidNullable(Condition["MenuId"]).Value, TokenData.Data.LAST_COMPANY_ID, TokenData.Data.USER_ID);
                        // ByOwn keeps only the tasks whose starter is the current user from the
                        // token.
                        if (PermissionType == PermissionTypeEnum.ByOwn)
                        {
                            // Compares USER_ID with the token's USER_ID for each task.
                            tasklistdepartment = tasklistdepartment.Where(t => t.USER_ID == TokenData.Data.USER_ID);
                        }
                        else if (PermissionType == PermissionTypeEnum.ByCompanyAll)
                        {
                            // ByCompanyAll first takes the departments this menu permission covers
                            // in the company, then the users of those departments. A missing
                            // MenuId falls back to the empty Guid.
                            List<Guid> DeptIdList = _permissionRepository.GetDataPermissionDepartment(TokenData.Data.LAST_COMPANY_ID, CommonFuns.StringToGuidNullable(Condition["MenuId"]) ?? new Guid());
                            // Turns the permitted department ids into the list of permitted user
                            // ids for the same menu.
                            List<Guid> UserIdList2 = _permissionRepository.GetDataPermissionTenement(DeptIdList, CommonFuns.StringToGuidNullable(Condition["MenuId"]) ?? new Guid());
                            // Keeps the tasks whose starter is one of the permitted users.
                            var childs = tasklistdepartment.Where(t => UserIdList2.Any(c => c == t.USER_ID));
                            // Collects the starter ids of those tasks. Filtering by this list
                            // keeps the same set of tasks as filtering by UserIdList2.
                            var childsids = childs.Select(t => t.USER_ID).ToList();
                            // Leaves tasklistdepartment limited to tasks started by permitted
                            // users.
                            tasklistdepartment = tasklistdepartment.Where(c => childsids.Contains(c.USER_ID));

                        }
                        else if (PermissionType == PermissionTypeEnum.ByCompanyDepts)
                        {
                            // ByCompanyDepts narrows to permitted users the same way ByCompanyAll
                            // does, but only when ShowType is absent.
                            if (string.IsNullOrEmpty(Condition["ShowType"]))
                            {
                                // Same department lookup as the ByCompanyAll branch, keyed by
                                // company and menu.
                                List<Guid> DeptIdList = _permissionRepository.GetDataPermissionDepartment(TokenData.Data.LAST_COMPANY_ID, CommonFuns.StringToGuidNullable(Condition["MenuId"]) ?? new Guid());
                                // Same user lookup as the ByCompanyAll branch.
                                List<Guid> UserIdList2 = _permissionRepository.GetDataPermissionTenement(DeptIdList, CommonFuns.StringToGuidNullable(Condition["MenuId"]) ?? new Guid());
                                // Keeps tasks whose starter is among the permitted users.
                                var childs = tasklistdepartment.Where(t => UserIdList2.Any(c => c == t.USER_ID));
                                // Starter ids of the kept tasks.
                                var childsids = childs.Select(t => t.USER_ID).ToList();
                                // Narrows to those starters.
                                tasklistdepartment = tasklistdepartment.Where(c => childsids.Contains(c.USER_ID));
                            }
                            else
                            {
                                // With ShowType present, no user narrowing takes place.
                                var childs = tasklistdepartment;
                                // The ids come from the same tasks, so every task's USER_ID is in
                                // the list.
                                var childsids = childs.Select(t => t.USER_ID).ToList();
                                // This filter therefore keeps every task.
                                tasklistdepartment = tasklistdepartment.Where(c => childsids.Contains(c.USER_ID));

                            }
                        }
                        else
                        {
                            // Any other permission type ends the call with a failed response and
                            // no tree.
                            return new ResponseModel<List<object>>(false, "暂无数据访问权限", null);
                        }
                    }

                    //分公司
                    var ogrdepart = _msservice.GetList<T_FM_DEPARTMENT>(t => t.IS_DELETED == 0 && t.DEPARTMENT_TYPE == 3).AsEnumerable();
                    // Reduces the tasks to distinct (department id, name, source form code)
                    // triples. A department that has tasks under two form codes appears once per
                    // code, and only the HM_053 triples are used below.
                    var lastcomplist = tasklistdepartment.GroupBy(e => new { e.DEPARTMENT_ID, e.DEPARTMENT_NAME, e.SOURCE_FORMCODE }).Select(t =>
                    new
                    {
                        DEPARTMENT_ID = t.Key.DEPARTMENT_ID,
                        DEPARTMENT_NAME = t.Key.DEPARTMENT_NAME,
                        SOURCE_FORMCODE = t.Key.SOURCE_FORMCODE
                    });
                    // Each task department's parents, so a department is listed only under the branch it sits in.
                    var parentlist = new List<DetpListEntity>();
                    // Loads the parent chains of every distinct non-null task department into
                    // parentlist once, so parentsOf can read ancestors from it.
                    _base_db.GetParentIds(lastcomplist.Where(t => t.DEPARTMENT_ID != null).Select(t => t.DEPARTMENT_ID.Value).Distinct().ToList(), parentlist);
                    // Each call fills a new list, so one department's ancestor ids never mix into
                    // another department's check.
                    Func<Guid, List<Guid>> parentsOf = id => { var parentguid = new List<Guid>(); _base_db.GetParentIds(id, parentlist, parentguid); return parentguid; };

                    // Every branch department (DEPARTMENT_TYPE 3) becomes a top node, even when no
                    // task department sits under it.
                    foreach (var dept in ogrdepart)
                    {
                        // DEPARTMENT_TYPE 0 marks a branch node and 1 marks a child. The children
                        // are HM_053 task departments that have this branch among their ancestors.
                        // The children query is deferred, so parentsOf runs only when the response
                        // is enumerated.
                        department.Add(new
                        {
                            DEPARTMENT_ID = dept.DEPARTMENT_ID,
                            DEPARTMENT_NAME = dept.DEPARTMENT_NAME,
                            DEPARTMENT_TYPE = 0,
                            children = lastcomplist.Where(t => t.SOURCE_FORMCODE == BSFormCodeEnum.HM_053.ToString() && t.DEPARTMENT_ID != null && parentsOf(t.DEPARTMENT_ID.Value).Any(p => p == dept.DEPARTMENT_ID)).Select(a => new
                            {
                                DEPARTMENT_ID = a.DEPARTMENT_ID,
                                DEPARTMENT_NAME = a.DEPARTMENT_NAME,
                                DEPARTMENT_TYPE = 1
                            })
                        });
                    }

                    // Returns the tree that the permission-narrowed tasks produced.
                    return new ResponseModel<List<object>>(true, department);
                }

                // Reached only when Condition is null, and gives an empty list.
                return new ResponseModel<List<object>>(true, department);

            }
            catch (Exception ex)
            {
                // Logs the inner exception's message when there is one, else the outer message,
                // followed by the stack trace.
                LogHelper.Info((ex.InnerException?.Message ?? ex.Message) + ex.StackTrace);
                // The same message and stack trace go back to the client in the failed response.
                return new ResponseModel<List<object>>(false, (ex.InnerException?.Message ?? ex.Message) + ex.StackTrace);

            }

        }


        #endregion

        #region 获取管理通知任务发起数据

        /// <summary>
        /// 获取管理通知任务发起数据
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        public ResponseModel<NoticeSendCountApiModel> GetNoticeSendDataListOne([FromQuery] IQueryCollection Condition)
        {
            // Stays empty and unused when Condition is null, since that path returns a failure
            // instead.
            NoticeSendCountApiModel result = new NoticeSendCountApiModel();

            // A null Condition skips everything and ends in the failure response "传入条件为空".
            if (Condition != null)
            {
                //获取发起部门id 
                var CurDeptId = string.IsNullOrWhiteSpace(Condition["CurDeptId"]) ? null : Condition["CurDeptId"].ToString();
                //新接口--获取指定的管理通知任务(已提交列表)
                var echildnoticetask = _msservice.GetList<T_BI_NOTIFICATION_TASK_NEW>(t => t.IS_DELETED == 0 &&
                t.STATUS == PFStandardStatus.Complete &&
                t.TASK_TYPE == NoticeSendTypeEnum.NoticeSend).AsEnumerable();
                //通知提报任务
                var noticetask = _msservice.GetList<T_FM_NOTIFICATION_TASK>(t => t.IS_DELETED == 0 &&
                t.STATUS == PFStandardStatus.Complete &&
                t.TASK_TYPE == NoticeSendTypeEnum.NoticeSend).AsEnumerable();

                #region 筛选条件
                // Type chooses one status filter. The three checks test distinct values, so at
                // most one applies, and any other value leaves both sources unfiltered.
                var ConditionType = string.IsNullOrWhiteSpace(Condition["Type"]) ? null : Condition["Type"].ToString();
                // "未开始" keeps NOTICE_STATUS 1 in both sources.
                if (ConditionType == "未开始")
                {
                    // BI rows with status 1.
                    echildnoticetask = echildnoticetask.Where(t => t.NOTICE_STATUS == 1);
                    // FM tasks with status 1.
                    noticetask = noticetask.Where(t => t.NOTICE_STATUS == 1);
                }
                // "已完成" keeps NOTICE_STATUS 2 in both sources.
                if (ConditionType == "已完成")
                {
                    // BI rows with status 2.
                    echildnoticetask = echildnoticetask.Where(t => t.NOTICE_STATUS == 2);
                    // FM tasks with status 2.
                    noticetask = noticetask.Where(t => t.NOTICE_STATUS == 2);
                }
                // "超时提报" keeps rows flagged IS_OVERTIME 1, whatever their status.
                if (ConditionType == "超时提报")
                {
                    // BI rows flagged overtime.
                    echildnoticetask = echildnoticetask.Where(t => t.IS_OVERTIME == 1);
                    // FM tasks flagged overtime.
                    noticetask = noticetask.Where(t => t.IS_OVERTIME == 1);
                }
                //部门工作等级
                var eCondition = string.IsNullOrWhiteSpace(Condition["Condition"]) ? null : Condition["Condition"].ToString();
                //具体名称搜索
                var Simplename = string.IsNullOrWhiteSpace(Condition["SimpleName"]) ? null : Condition["SimpleName"].ToString();


                // SimpleName is matched at a level chosen by Condition. In each branch the FM
                // lambda runs a department or user search for every task it tests, and again each
                // time the filtered sequence is enumerated.
                if (Simplename != null)
                {
                    // Level "1": BI rows match on DEPARTMENT_NAME, and FM tasks on the department
                    // found through DEPT_DEPARTMENT_ID.
                    if (eCondition == "1")
                    {
                        // Substring match on the BI row's department name.
                        echildnoticetask = echildnoticetask.Where(t => t.DEPARTMENT_NAME.Contains(Simplename));
                        // Keeps FM tasks whose DEPT_DEPARTMENT_ID is among departments whose names
                        // contain the search text. Tasks with no such id drop out.
                        noticetask = noticetask.Where(t => t.DEPT_DEPARTMENT_ID != null && _base_db.Search<T_FM_DEPARTMENT>(c => c.DEPARTMENT_NAME.Contains(Simplename))
                        .Select(c => c.DEPARTMENT_ID).Contains(t.DEPT_DEPARTMENT_ID.Value));
                    }
                    else if (eCondition == "2")
                    {
                        // Level "2" matches BI rows on the same DEPARTMENT_NAME as level "1".
                        echildnoticetask = echildnoticetask.Where(t => t.DEPARTMENT_NAME.Contains(Simplename));
                        // FM tasks match through SHOP_DEPARTMENT_ID here, not DEPT_DEPARTMENT_ID.
                        noticetask = noticetask.Where(t => t.SHOP_DEPARTMENT_ID != null && _base_db.Search<T_FM_DEPARTMENT>(c => c.DEPARTMENT_NAME.Contains(Simplename))
                        .Select(c => c.DEPARTMENT_ID).Contains(t.SHOP_DEPARTMENT_ID.Value));
                    }
                    else if (eCondition == "3")
                    {
                        // Level "3" uses the class department name on the BI side.
                        echildnoticetask = echildnoticetask.Where(t => t.CLASS_DEPARTMENT_NAME.Contains(Simplename));
                        // FM tasks match through CLASS_DEPARTMENT_ID.
                        noticetask = noticetask.Where(t => t.CLASS_DEPARTMENT_ID != null && _base_db.Search<T_FM_DEPARTMENT>(c => c.DEPARTMENT_NAME.Contains(Simplename))
                        .Select(c => c.DEPARTMENT_ID).Contains(t.CLASS_DEPARTMENT_ID.Value));
                    }
                    else
                    {
                        // Any other Condition searches by person: BI rows by USER_NAME.
                        echildnoticetask = echildnoticetask.Where(t => t.USER_NAME.Contains(Simplename));
                        // FM tasks are kept when their USER_ID belongs to a non-deleted system
                        // user whose REALNAME contains the text.
                        noticetask = noticetask.Where(t => _base_db.Search<T_SYS_USER>(c => c.IS_DELETED == 0 && c.REALNAME.Contains(Simplename))
                        .Select(c => c.USER_ID).Contains(t.USER_ID));
                    }
                }

                #endregion
                #region 数据统计
                // Departments with IS_DELETED 0 and IS_VALID 0 are the lookup set. hobj below
                // joins tasks by department code to branches under CurDeptId, or to every branch
                // when CurDeptId is absent, and keeps the tasks whose own department is such a
                // branch.
                var deptdata = _base_db.Search<T_FM_DEPARTMENT>(c => c.IS_DELETED == 0 && c.IS_VALID == 0).AsEnumerable();
                //管理部门分类统计
                var eResultDept = noticetask.Where(c => c.DEPT_DEPARTMENT_ID != null).AsEnumerable();

                //新方法加上后，用新方法里面老数据的字段 用老方法在筛选
                var hobj = eResultDept.GroupJoin(deptdata.Where(c => c.DEPARTMENT_TYPE == (int)departmentTypes.分公司).Where(c => CurDeptId == null || c.PARENT_ID == CommonFuns.StringToGuid(CurDeptId))
                    , left => left.DEPT_DEPARTMENT_CODE
                    , right => right.DEPARTMENT_CODE
                    , (left, right) => new
                    {
                        dept = left,
                        depteId = right.Select(c => c.DEPARTMENT_ID)
                    }).Where(c => c.depteId.Count() > 0).ToList();

                // Distinct starting department ids of the FM tasks, used to load all their parent
                // chains into parentlist in one call.
                var airportIdList = eResultDept.Where(c => c.DEPT_DEPARTMENT_ID != null).Select(c => (Guid)c.DEPT_DEPARTMENT_ID).Distinct().ToList();
                var parentlist = new List<DetpListEntity>();
                // Fills parentlist, which the loop reads from again for each task.
                _base_db.GetParentIds(airportIdList, parentlist);
                List<Guid>? parentguid;
                Guid? pareparentID;
                // Collects tasks found by ancestry to sit under the branch given by CurDeptId.
                var companyDeptcode = new List<T_FM_NOTIFICATION_TASK>();
                // For each task, takes the first collected ancestor that also appears in
                // parentlist. The task is kept when that ancestor's PARENT_ID equals CurDeptId.
                // Otherwise the department code is looked up for a task started at that ancestor
                // id, and that department's parent is checked.
                foreach (var i in eResultDept)
                {
                    // A new list for each task keeps ancestors from one task out of the next.
                    parentguid = new List<Guid>();
                    // Collects the ancestor ids of this task's department from the preloaded
                    // parentlist.
                    _base_db.GetParentIds(i.DEPT_DEPARTMENT_ID.Value, parentlist, parentguid);
                    // The first ancestor id that has an entry in parentlist, or null when there is
                    // none.
                    pareparentID = parentguid?.Where(e => parentlist.Select(f => f.ID).Contains(e)).FirstOrDefault();
                    // The ancestor-entry path applies when parentlist has an entry for that id.
                    if (parentlist.Where(e => e.ID == pareparentID).FirstOrDefault() != null)
                    {
                        // The task counts when the ancestor's parent is the requested CurDeptId.
                        if (parentlist.Where(e => e.ID == pareparentID).FirstOrDefault().PARENT_ID == CommonFuns.StringToGuid(CurDeptId))
                        {
                            // Added to the ancestry-matched set.
                            companyDeptcode.Add(i);
                        }
                    }
                    else
                    {
                        // Fallback: the department code of some task whose starting department
                        // equals the ancestor id, or null when no task started there.
                        var model = eResultDept.Where(e => e.DEPT_DEPARTMENT_ID != null && e.DEPT_DEPARTMENT_ID == pareparentID).Select(c => c.DEPT_DEPARTMENT_CODE).FirstOrDefault();
                        // Resolves that code against the valid department list.
                        if (deptdata.Where(e => e.DEPARTMENT_CODE == model).FirstOrDefault() != null)
                        {
                            // Kept when that department's parent is CurDeptId.
                            if (deptdata.Where(e => e.DEPARTMENT_CODE == model).FirstOrDefault().PARENT_ID == CommonFuns.StringToGuid(CurDeptId))
                            {
                                // Added to the ancestry-matched set.
                                companyDeptcode.Add(i);
                            }
                        }
                    }

                }

                // Merges the ancestry-matched tasks with the tasks whose own department is a
                // matched branch (hobj). Both the Contains check and Union use the entity type's
                // default equality to spot repeats.
                var sumDept = companyDeptcode.Union(eResultDept.Where(e => hobj.Select(e => e.dept).Contains(e))).ToList();

                //总数
                var noticesendtask = echildnoticetask.Where(t => t.NOTICE_STATUS == 2).Count();

                //已完成
                var noticesendtaskgood = sumDept.Where(e => e.NOTICE_STATUS == 2);
                //超时
                var noticesendtaskbad = sumDept.Where(e => e.IS_OVERTIME == 1);
                //获取完成通知任务数量
                var completeNoticetask = noticesendtaskgood.Count();
                //获取没有完成数量
                var uncompleteNoticetask = sumDept.Where(t => t.NOTICE_STATUS == 1).Count();
                //按照时间进行分离数据统计,这个是按完成归档，没有按发起时间计算
                var currmonthnoticesendtask = from spearatetask in noticesendtaskgood
                                              where spearatetask.RELEASE_TIME != null && spearatetask.RELEASE_TIME.Value.Date >= DateTime.Now.AddMonths(-1).Date &&
                                              spearatetask.RELEASE_TIME.Value.Date < DateTime.Now.Date.AddDays(1)
                                              select spearatetask;
                // The previous window runs from two months ago up to and including the date one
                // month ago, and the current window starts on that same date. For example, if
                // today is the 15th, the current window covers the 15th of last month through
                // today, and a task released on the 15th of last month counts in both windows.
                var lastmonthnoticesendtask = from spearatetask in noticesendtaskgood
                                              where spearatetask.RELEASE_TIME != null && spearatetask.RELEASE_TIME.Value.Date >= DateTime.Now.AddMonths(-2).Date &&
                                              spearatetask.RELEASE_TIME.Value.Date < DateTime.Now.AddMonths(-1).AddDays(1).Date
                                              select spearatetask;
                // Current-window completed tasks that are also flagged overtime. Both overtime
                // windows draw only from completed tasks.
                var currmonthnoticesendtaskbad = from spearatetask in noticesendtaskgood
                                                 where spearatetask.RELEASE_TIME != null && spearatetask.RELEASE_TIME.Value.Date >= DateTime.Now.AddMonths(-1).Date &&
                                                 spearatetask.RELEASE_TIME.Value.Date < DateTime.Now.Date.AddDays(1) && spearatetask.IS_OVERTIME == 1
                                                 select spearatetask;
                // The same overlapping previous window, limited to completed overtime tasks.
                var lastmonthnoticesendtaskbad = from spearatetask in noticesendtaskgood
                                                 where spearatetask.RELEASE_TIME != null && spearatetask.RELEASE_TIME.Value.Date >= DateTime.Now.AddMonths(-2).Date &&
                                                 spearatetask.RELEASE_TIME.Value.Date < DateTime.Now.AddMonths(-1).AddDays(1).Date && spearatetask.IS_OVERTIME == 1
                                                 select spearatetask;

                //管理类完成通知任务数量
                result.NumberCondition = noticesendtask;
                //完成并且按时提交管理通知的数量
                result.MaintainData = noticesendtask - completeNoticetask;
                //超时提交
                result.Overtime = noticesendtaskbad.Count();

                // The completed count comes from the FM side (sumDept), while NumberCondition
                // above counts completed BI rows. MaintainData is the difference between the two.
                result.CompleteTask = completeNoticetask;
                //管理警报任务
                result.UnCompleteTask = uncompleteNoticetask;
                //上月完成和本月完成的差值
                result.BetweenPreInNow = noticesendtaskgood.Count() == 0 ? 0 : currmonthnoticesendtask.Count() == 0 ? -100 : (currmonthnoticesendtask.Count() - lastmonthnoticesendtask.Count()) * 100 / currmonthnoticesendtask.Count();
                // Like BetweenPreInNow, this is a percent change with the current window as the
                // denominator, in integer division. If any task is completed but none is overtime
                // in the current window, the result is -100. For example, 4 now against 10 before
                // gives (4-10)*100/4 = -150. When nothing is completed at all the result is 0,
                // whatever the overtime counts are.
                result.OvertimeBetweenPreInNow = noticesendtaskgood.Count() == 0 ? 0 : currmonthnoticesendtaskbad.Count() == 0 ? -100 : (currmonthnoticesendtaskbad.Count() - lastmonthnoticesendtaskbad.Count()) * 100 / currmonthnoticesendtaskbad.Count();
                #endregion


                #region 明细数据
                //超时数据列表
                var overtimenotice = noticesendtaskbad.AsParallel().Select(x => new BDIStatiscialAnalysisModel
                {
                    RELEASE_TIME = x.RELEASE_TIME,
                    RELEASE_USER_NAME = x.USER_NAME,
                    TASK_CODE = x.TASK_CODE,
                    TASK_ID = x.TASK_ID,
                    TASK_TITLE = x.TASK_TITLE,
                    NOTICE_STATUS = x.NOTICE_STATUS,
                    RELEASE_TYPE = x.RELEASE_TYPE == null ? null : x.RELEASE_TYPE.Value.GetEnumDisplayName(),
                    SOURCE_FORMCODE = x.SOURCE_FORMCODE == null ? null : x.SOURCE_FORMCODE.Value.GetEnumDisplayName()
                }).ToList();
                //已发布列表
                var noticecompletetask = noticesendtaskgood.AsParallel().Select(x => new BDIStatiscialAnalysisModel
                {
                    TASK_CODE = x.TASK_CODE,
                    TASK_ID = x.TASK_ID,
                    TASK_TITLE = x.TASK_TITLE,
                    RELEASE_TIME = x.RELEASE_TIME,
                    RELEASE_USER_NAME = x.USER_NAME,
                    NOTICE_STATUS = x.NOTICE_STATUS,
                    RELEASE_TYPE = x.RELEASE_TYPE == null ? null : x.RELEASE_TYPE.Value.GetEnumDisplayName(),
                    SOURCE_FORMCODE = x.SOURCE_FORMCODE == null ? null : x.SOURCE_FORMCODE.Value.GetEnumDisplayName()
                }).ToList();
                //未发布列表
                var noticeuncompletetask = sumDept.Where(c => c.NOTICE_STATUS == 1).AsParallel().Select(x => new BDIStatiscialAnalysisModel
                {
                    TASK_CODE = x.TASK_CODE,
                    TASK_ID = x.TASK_ID,
                    TASK_TITLE = x.TASK_TITLE,
                    RELEASE_TIME = x.RELEASE_TIME,
                    RELEASE_USER_NAME = x.USER_NAME,
                    NOTICE_STATUS = x.NOTICE_STATUS,
                    RELEASE_TYPE = x.RELEASE_TYPE == null ? null : x.RELEASE_TYPE.Value.GetEnumDisplayName(),
                    SOURCE_FORMCODE = x.SOURCE_FORMCODE == null ? null : x.SOURCE_FORMCODE.Value.GetEnumDisplayName()
                }).ToList();

                // The overtime list covers every overtime task in sumDept, including unfinished
                // ones. AsParallel without AsOrdered leaves the order of these lists unspecified.
                result.OvertimeData = overtimenotice;
                // Every completed task in sumDept.
                result.CompleteData = noticecompletetask;
                // Tasks with NOTICE_STATUS 1.
                result.UnCompleteData = noticeuncompletetask;
                #endregion


                //图表饼图  未开始已完成 数量显示
                List<GroupTypeReportsModel> groupTypeReportsModels = new List<GroupTypeReportsModel>();
                // Status pie slice 1: count of not-started (status 1) tasks.
                groupTypeReportsModels.Add(new GroupTypeReportsModel()
                {
                    GroupType = 1,
                    Source = uncompleteNoticetask
                });
                // Status pie slice 2: count of completed tasks.
                groupTypeReportsModels.Add(new GroupTypeReportsModel()
                {
                    GroupType = 2,
                    Source = completeNoticetask
                });
                //超时数量
                List<GroupTypeReportsModel> groupTypeReports = new List<GroupTypeReportsModel>();
                // Overtime pie slice 1: all overtime tasks in sumDept.
                groupTypeReports.Add(new GroupTypeReportsModel()
                {
                    GroupType = 1,
                    Source = noticesendtaskbad.Count()
                });
                // Slice 2 subtracts every overtime task, including ones that are not complete,
                // from the completed count, so it can fall below zero.
                groupTypeReports.Add(new GroupTypeReportsModel()
                {
                    GroupType = 2,
                    Source = noticesendtaskgood.Count() - noticesendtaskbad.Count()
                });
                // Not-started against completed.
                result.NoticeSendPieData = groupTypeReportsModels;
                // Overtime against the rest of the completed tasks.
                result.NoticeSendPieData_IsOverTime = groupTypeReports;


                //图表柱状图(分管理类型的通知(NoticeDispatchReport.cs)和回复管理类型的通知数据统计(NoticeDispatchRecord.cs)
                //管理发起类型（ 直接发起（NoticeDispatchReport中ReplyNoticeId为null为直接发起）和回复管理通知（NoticeDispatchReport中ReplyNoticeId为不为null为回复））
                //手机端和电脑端(NoticeDispatchReport中ReleaseType)

                //获取包含回复管理提交的数据列表
                var addrecordtotal = noticesendtaskgood
                    .GroupBy(a => new { a.RECORD_ID, a.RECORDDETAIL_ID }).Select(c => c.Max(d => d.RECORD_ID != null));
                //从echildnoticetask根据RECORD_ID，RECORDDETAIL_ID从T_FM_NOTIFICATION_TASK通知任务提报列表获取对应的REPLY_NOTICE_ID，判断是否是直接发起

                var Notice = from child in echildnoticetask
                             join _update in noticesendtaskgood
                               on new { id = child.RECORD_ID, iddetail = child.RECORDDETAIL_ID } equals
                              new { id = _update.RECORD_ID, iddetail = _update.RECORDDETAIL_ID } into update
                             from _update in update.DefaultIfEmpty()
                             select new NoticeSendTaskModel()
                             {
                                 // Notice is a left join of completed BI rows to completed FM
                                 // tasks on record and detail id. REPLY_NOTICE_ID comes from the
                                 // matched FM task and is null when nothing matches. A BI row that
                                 // matches several FM tasks appears once for each match.
                                 TASK_ID = child.TASK_ID,
                                 TASK_CODE = child.TASK_CODE,
                                 TASK_TYPE = child.TASK_TYPE,
                                 TASK_TITLE = child.TASK_TITLE,
                                 REALRELEASE_TIME = child.REALRELEASE_TIME,
                                 REPLY_NOTICE_ID = _update == null ? null : _update.REPLY_NOTICE_ID,
                                 REALHANDLETIME = child.REALHANDLETIME,
                                 RELEASE_TIME = child.RELEASE_TIME,
                                 NOTICE_STATUS = child.NOTICE_STATUS,
                                 RELEASE_TYPE = child.RELEASE_TYPE,
                                 NOTICE_TYPE = (NoticeTypeEnum?)child.NOTICE_TYPE,
                                 PROCESS_DESCRIPE = child.PROCESS_DESCRIPE,
                                 TEMP_ID = child.TEMP_ID,
                                 DEPARTMENT_ID = child.DEPARTMENT_ID,
                                 DEPARTMENT_NAME = child.DEPARTMENT_NAME,
                                 SOURCE_FORMCODE = child.SOURCE_FORMCODE,
                                 IS_OVERTIME = child.IS_OVERTIME,
                                 CREATE_DATE = child.CREATE_DATE,
                                 USER_NAME = child.USER_NAME,
                             };
                // One boolean per record/detail group of completed FM tasks, true when the group's
                // RECORD_ID is set. The list therefore holds only true, only false, both, or
                // nothing.
                var addrecordlist = addrecordtotal.AsParallel().ToList();

                // Keeps a row when its flag (a non-empty reply id, or release from APP) occurs in
                // that list. If every group has a RECORD_ID, only reply or APP rows remain, and an
                // empty list removes every row. Notice stays a deferred query, so each later
                // ToList or ToArray runs the join and filter again.
                Notice = Notice.AsParallel().Where(c => addrecordlist.Contains((CommonFuns.StringToGuidNullable(c.REPLY_NOTICE_ID) != null && CommonFuns.StringToGuidNullable(c.REPLY_NOTICE_ID).StringCastGuid() != Guid.Empty) || c.RELEASE_TYPE == NoticeTaskReleaseTypeEnum.APP));

                // Rows with no reply id, or a reply id that casts to the empty Guid, are the
                // directly started notices. The two lists that follow split PC-released reply rows
                // by IS_OVERTIME 1 and 0.
                var addrecordprocesslist = Notice.AsParallel().Where(c => c.REPLY_NOTICE_ID == null || c.REPLY_NOTICE_ID.StringCastGuid() == Guid.Empty).ToList();
                //回复管理通知以超时
                var Noticetimeout = Notice.AsParallel().Where(c =>
                CommonFuns.StringToGuidNullable(c.REPLY_NOTICE_ID) != null
                && c.REPLY_NOTICE_ID.StringCastGuid() != Guid.Empty
                && c.RELEASE_TYPE == NoticeTaskReleaseTypeEnum.PC
                && c.IS_OVERTIME == 1).ToList();
                //回复管理通知未超时
                var Noticeout = Notice.AsParallel().Where(c =>
                CommonFuns.StringToGuidNullable(c.REPLY_NOTICE_ID) != null
                && c.REPLY_NOTICE_ID.StringCastGuid() != Guid.Empty
                && c.RELEASE_TYPE == NoticeTaskReleaseTypeEnum.PC
                && c.IS_OVERTIME == 0).ToList();

                //管理警报任务分类型的数据分组
                IEnumerable<IGrouping<NoticeTypeEnum?, NoticeSendTaskModel>> GroupType = Notice.ToArray().GroupBy(c => c.NOTICE_TYPE);

                //从哪里发起 区分提交方式
                IEnumerable<IGrouping<NoticeTaskReleaseTypeEnum?, NoticeSendTaskModel>> GroupByReleaseType = Notice.ToArray().GroupBy(c => c.RELEASE_TYPE);

                //分类型的数据使用bag保存key类型value为此类型的通知数量
                var manageAlarmsData = new Bag<NoticeTypeEnum?>();
                // One Bag entry per notice type holding the number of rows of that type. GroupBy
                // yields each key once.
                foreach (var item in GroupType)
                {
                    // A null NOTICE_TYPE is its own key.
                    NoticeTypeEnum? s = item.Key;
                    // Total rows of this type.
                    manageAlarmsData.Add(s, item.Count());
                }
                //数据封装返回概率图数据列表
                var notptemanageAlarmsData = new Bag<NoticeTypeEnum?>();
                // Same keys as above, but counting only rows that are not completed (status other
                // than 2).
                foreach (var item in GroupType)
                {
                    // Same key as in the total bag.
                    NoticeTypeEnum? s = item.Key;
                    // Unfinished rows of this type.
                    notptemanageAlarmsData.Add(s, item.Where(c => c.NOTICE_STATUS != 2).Count());
                }
                //发起方式数据封装返回概率图数据列表
                var releasemanageAlarmsData = new Bag<NoticeTaskReleaseTypeEnum?>();
                // Rows counted per release type, with a null release type kept as its own key.
                foreach (var item in GroupByReleaseType)
                {
                    // Release type key, possibly null.
                    NoticeTaskReleaseTypeEnum? s = item.Key;
                    // Rows released this way.
                    releasemanageAlarmsData.Add(s, item.Count());
                }
                // Per-type totals.
                result.NoticeTypePieData = manageAlarmsData;
                // Per-type unfinished counts, to set against the totals.
                result.NoticeTypeProgressData = notptemanageAlarmsData;
                // The groupings themselves go out as bar data.
                result.NoticeSendBarData = GroupType;
                // Per-release-type totals.
                result.NoticeTypePieData_ReleaseType = releasemanageAlarmsData;
                // Runs the Notice query again to give the full filtered list.
                result.NoticeSendBarData_Total = Notice.ToList();
                // Directly started notices.
                result.NoticeSendBarData_Add = addrecordprocesslist;

                //回复通知产生的超时和非超时
                result.NoticeSendBarData_AddTimeOut = Noticetimeout;
                // PC reply notices that are not overtime.
                result.NoticeSendBarData_AddOut = Noticeout;



                //保存近五年的每年完成的通知数量(趋势图)按发起时间,如果没有数据返：0
                var dbTemp = noticesendtaskgood.Where(x => x.RELEASE_TIME != null).GroupBy(x => new { CreateMonth = x.RELEASE_TIME.Value.Date.ToString("yyyy") }).Select(y => new BDIStatiscialTendencyAnalysisModel { CreateMonth = y.Key.CreateMonth, CreateNum = y.Count() });
                // The trend counts completed tasks by the year of RELEASE_TIME. With the current
                // year Y, the loop runs i from 5 to 1 and emits Y-4 up to Y, oldest first.
                int year = DateTime.Now.Year;
                // Always ends with five entries.
                List<BDIStatiscialTendencyAnalysisModel> Listdata = new List<BDIStatiscialTendencyAnalysisModel>();
                // i = 5 gives Y-4, and i = 1 gives Y.
                for (int i = 5; i > 0; i--)
                {
                    // Matches the plain year string produced by the grouping.
                    var data = dbTemp.Where(t => t.CreateMonth == (year - i + 1).ToString()).FirstOrDefault();
                    // A new model for each year.
                    BDIStatiscialTendencyAnalysisModel model = new BDIStatiscialTendencyAnalysisModel();
                    // Years with no completed tasks report 0.
                    model.CreateNum = 0;
                    // The label adds the 年 suffix, so it differs from the grouping key.
                    model.CreateMonth = (year - i + 1).ToString() + '年';
                    // Takes the grouped count when that year has one.
                    if (data != null)
                    {
                        // Copies the count of completed tasks released that year.
                        model.CreateNum = data.CreateNum;
                    }
                    // Appended in ascending year order.
                    Listdata.Add(model);
                }
                // Five-year trend series.
                result.TrendyearReportsModel = Listdata;


                //对5.19添加的新表内容过滤原本设计
                //管理通知分类型统计
                //获取提报数据报表部分
                var childrept = echildnoticetask
                    .Where(c => c.REALRELEASE_TIME == null);
                //获取提报信息列表
                var childrepttotal = childrept
                    .OrderBy(c => c.RECORD_ID).ThenByDescending(c => c.REALRELEASE_TIME)
                    .GroupBy(a => new { a.RECORD_ID, a.RECORDDETAIL_ID })
                     .Select(c => c.Max());

                //获取NOTICE_STATUS不等于2的list
                var notadd = echildnoticetask
                    .Where(c => c.NOTICE_STATUS != 2);

                // Keeps one unfinished BI row per record/detail pair, picked by Max under the
                // entity's default comparison. These rows feed the second half of reportData.
                // There, a row with no RELEASE_TIME is Notovertime, IS_OVERTIME 1 is workingDelay,
                // any other non-null flag is onTime, and a null flag gives -1, which is left out
                // of each form's total.
                var childnotadd = notadd
                    .OrderBy(c => c.RECORD_ID).ThenByDescending(c => c.REALRELEASE_TIME)
                    .GroupBy(a => new { a.RECORD_ID, a.RECORDDETAIL_ID })
                    .Select(c => c.Max());
                //追踪过期数据的
                var childrepttotal2 = echildnoticetask
                    .Where(c => c.NOTICE_STATUS == 2);

                //需要分开获取报表统计数据和随后时间的统计数据
                var reportData = childrepttotal.GroupJoin(
                    childrepttotal2,
                     left => new { id = left.RECORD_ID, iddetail = left.RECORDDETAIL_ID },
                      right => new { id = right.RECORD_ID, iddetail = right.RECORDDETAIL_ID },
                    (left, right) => new RELATEDRECORDModel
                    {
                        //是否是逾期的
                        IsWorkDelay = right.Count() > 0 ? right.Max(c => c.REALRELEASE_TIME.Value.Date) > left.RELEASE_TIME.Value.Date ? (int)DelayStatus.workingDelay : (int)DelayStatus.onTime : (int)DelayStatus.Notovertime,
                        downloadtask = left
                    }).Union(
                    childnotadd.Select(c =>
                    new RELATEDRECORDModel
                    {
                        //是否是逾期的
                        IsWorkDelay = c.NOTICE_STATUS != 2 && c.RELEASE_TIME == null ? (int)DelayStatus.Notovertime : c.IS_OVERTIME == 1 ? (int)DelayStatus.workingDelay : c.IS_OVERTIME != null ? (int)DelayStatus.onTime : -1,
                        downloadtask = c
                    }));

                //提报按来源表单统计
                var checktyptaskbpmnew = reportData
                   .GroupBy(c => c.downloadtask.SOURCE_FORMCODE)
                   .Select(c =>
                       new
                       {
                           NOTICE_TYPE = c.Key == null ? BSFormCodeEnum.HM_039.ToString() : c.Key,
                           NOTICENAME = c.Key == null ? BSFormCodeEnum.HM_039.ToString() : c.Key,
                           Ontimedelaynumber = c.Where(a => a.IsWorkDelay == (int)DelayStatus.onTime).Count(),
                           Overduedelaynumber = c.Where(b => b.IsWorkDelay == (int)DelayStatus.workingDelay).Count(),
                           Timelydelaynumber = c.Where(b => b.IsWorkDelay == (int)DelayStatus.Notovertime).Count(),
                           total = c.Where(r => r.IsWorkDelay != -1).Count()
                       });

                //获取提报完成率
                result.ReportRdioModel = checktyptaskbpmnew;

                //提报总数量
                var reporttasktotalnumber = childrepttotal.Count();

                // Counts record/detail pairs among BI rows with no REALRELEASE_TIME. For those
                // rows reportData marks Notovertime when no completed row shares the pair.
                // Otherwise it marks workingDelay when the latest completed REALRELEASE_TIME date
                // falls after the row's RELEASE_TIME date, and onTime when it doesn't.
                result.ReportTotal = reporttasktotalnumber;

                //统计提报任务类型
                IEnumerable<IGrouping<string, T_BI_NOTIFICATION_TASK_NEW>> reportGroupType = echildnoticetask.ToArray().GroupBy(c => c.SOURCE_FORMCODE);
                // BI rows grouped by source form code, including the ones with a null code.
                result.ReportType = reportGroupType;
                return new ResponseModel<NoticeSendCountApiModel>(true, result);
            }
            // The only failure path of this method.
            return new ResponseModel<NoticeSendCountApiModel>(false, "传入条件为空");
        }


        #endregion


        #region 获取日常工作数据

        /// <summary>
        /// 获取日常工作数据
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        public ResponseModel<DailyWorkCountApiModel> GetDailyWorkDataList([FromQuery] IQueryCollection Condition)
        {
            // Unlike the notice endpoint, a null Condition still returns success, with this empty
            // model.
            DailyWorkCountApiModel result = new DailyWorkCountApiModel();

            //日常工作风险辨识
            if (Condition != null)
            {
                //获取发起部门id
                var CurDeptId = string.IsNullOrWhiteSpace(Condition["CurDeptId"]) ? null : Condition["CurDeptId"].ToString();

                // BI daily-work rows are limited to completed ones from four source forms,
                // compared as strings.
                var echildnoticetask = _msservice.GetList<T_BI_NOTIFICATION_TASK_NEW>(t => t.IS_DELETED == 0 &&
                t.TASK_TYPE == NoticeSendTypeEnum.DailyWork &&
                t.STATUS == PFStandardStatus.Complete &&
                (t.SOURCE_FORMCODE == BSFormCodeEnum.HM_006.ToString()
                || t.SOURCE_FORMCODE == BSFormCodeEnum.HM_061.ToString()
                || t.SOURCE_FORMCODE == BSFormCodeEnum.HM_039.ToString()
                || t.SOURCE_FORMCODE == BSFormCodeEnum.HM_036.ToString())).AsEnumerable();
                // On the FM side the same four forms are compared as enum values.
                var noticetask = _msservice.GetList<T_FM_NOTIFICATION_TASK>(t => t.IS_DELETED == 0 &&
                t.TASK_TYPE == NoticeSendTypeEnum.DailyWork &&
                t.STATUS == PFStandardStatus.Complete &&
                (t.SOURCE_FORMCODE == BSFormCodeEnum.HM_006
                || t.SOURCE_FORMCODE == BSFormCodeEnum.HM_061
                || t.SOURCE_FORMCODE == BSFormCodeEnum.HM_039
                || t.SOURCE_FORMCODE == BSFormCodeEnum.HM_036)).AsEnumerable();

                #region 筛选条件
                // Same Type filter as the notice endpoint, with at most one branch applying.
                var ConditionType = string.IsNullOrWhiteSpace(Condition["Type"]) ? null : Condition["Type"].ToString();
                // Not started.
                if (ConditionType == "未开始")
                {
                    // BI rows with status 1.
                    echildnoticetask = echildnoticetask.Where(t => t.NOTICE_STATUS == 1);
                    // FM tasks with status 1.
                    noticetask = noticetask.Where(t => t.NOTICE_STATUS == 1);
                }
                // Completed.
                if (ConditionType == "已完成")
                {
                    // BI rows with status 2.
                    echildnoticetask = echildnoticetask.Where(t => t.NOTICE_STATUS == 2);
                    // FM tasks with status 2.
                    noticetask = noticetask.Where(t => t.NOTICE_STATUS == 2);
                }
                // Overtime, whatever the status.
                if (ConditionType == "超时提报")
                {
                    // BI rows flagged overtime.
                    echildnoticetask = echildnoticetask.Where(t => t.IS_OVERTIME == 1);
                    // FM tasks flagged overtime.
                    noticetask = noticetask.Where(t => t.IS_OVERTIME == 1);
                }
                // Chooses the level at which SimpleName is matched.
                var eCondition = string.IsNullOrWhiteSpace(Condition["Condition"]) ? null : Condition["Condition"].ToString();
                // Search text. When it is blank, no name filter applies.
                var Simplename = string.IsNullOrWhiteSpace(Condition["SimpleName"]) ? null : Condition["SimpleName"].ToString();

                // Same level-based name search as the notice endpoint. Each FM test runs its own
                // department or user search.
                if (Simplename != null)
                {
                    // Level "1" goes through DEPT_DEPARTMENT_ID.
                    if (eCondition == "1")
                    {
                        // BI side matches on the department name.
                        echildnoticetask = echildnoticetask.Where(t => t.DEPARTMENT_NAME.Contains(Simplename));
                        // FM tasks whose DEPT department's name contains the text.
                        noticetask = noticetask.Where(t => t.DEPT_DEPARTMENT_ID != null && _base_db.Search<T_FM_DEPARTMENT>(c => c.DEPARTMENT_NAME.Contains(Simplename))
                        .Select(c => c.DEPARTMENT_ID).Contains(t.DEPT_DEPARTMENT_ID.Value));
                    }
                    else if (eCondition == "2")
                    {
                        // Level "2" matches BI rows on the same department name.
                        echildnoticetask = echildnoticetask.Where(t => t.DEPARTMENT_NAME.Contains(Simplename));
                        // FM side goes through SHOP_DEPARTMENT_ID.
                        noticetask = noticetask.Where(t => t.SHOP_DEPARTMENT_ID != null && _base_db.Search<T_FM_DEPARTMENT>(c => c.DEPARTMENT_NAME.Contains(Simplename))
                        .Select(c => c.DEPARTMENT_ID).Contains(t.SHOP_DEPARTMENT_ID.Value));
                    }
                    else if (eCondition == "3")
                    {
                        // Level "3" uses the class department name.
                        echildnoticetask = echildnoticetask.Where(t => t.CLASS_DEPARTMENT_NAME.Contains(Simplename));
                        // FM side goes through CLASS_DEPARTMENT_ID.
                        noticetask = noticetask.Where(t => t.CLASS_DEPARTMENT_ID != null && _base_db.Search<T_FM_DEPARTMENT>(c => c.DEPARTMENT_NAME.Contains(Simplename))
                        .Select(c => c.DEPARTMENT_ID).Contains(t.CLASS_DEPARTMENT_ID.Value));
                    }
                    else
                    {
                        // Any other level searches by user name.
                        echildnoticetask = echildnoticetask.Where(t => t.USER_NAME.Contains(Simplename));
                        // FM tasks whose starter's REALNAME contains the text.
                        noticetask = noticetask.Where(t => _base_db.Search<T_SYS_USER>(c => c.IS_DELETED == 0 && c.REALNAME.Contains(Simplename))
                        .Select(c => c.USER_ID).Contains(t.USER_ID));
                    }
                }
                #endregion

                #region 数据统计
                //联表查询出待办任务情况
                var deptdata = _base_db.Search<T_FM_DEPARTMENT>(c => c.IS_DELETED == 0 && c.IS_VALID == 0).AsEnumerable();
                // Only FM tasks that have a starting department take part in the department
                // matching.
                var eResultDept = noticetask.Where(c => c.DEPT_DEPARTMENT_ID != null).AsEnumerable();

                //新方法加上后，用新方法里面老数据的字段 用老方法在筛选
                var hobj = eResultDept.Where(c => c.DEPT_DEPARTMENT_ID != null).Join(deptdata.Where(c => c.DEPARTMENT_TYPE == (int)departmentTypes.分公司)
                    , left => left.DEPT_DEPARTMENT_CODE
                    , right => right.DEPARTMENT_CODE
                    , (left, right) => new
                    {
                        dept = left.DEPT_DEPARTMENT_CODE,
                        type = right.DEPARTMENT_TYPE,
                    });

                //航材科是厂里组建的特殊机构，不属于任一分公司，需要帮航材科作为特例处理，由厂级发起的任务单指定到航材科。厂级同样有自己的航材科，其部门代码是HCK001002008，
                //厂级发起航材科的任务单时就当做是向他们直接发起的。
                var GC = hobj.Where(c => c.dept == "HCK001002008").Count() > 0;
                //拿出发起单位为分公司的
                var companytypetask = (from i in eResultDept
                                       select new
                                       {
                                           // Tags each task with a department type. If any joined
                                           // branch has code HCK001002008 (GC), every HM_036 task
                                           // counts as branch-started. Otherwise the type comes
                                           // from the first hobj entry with the task's department
                                           // code, or is null, and only the branch-tagged tasks go
                                           // on.
                                           model = i,
                                           type = GC && i.SOURCE_FORMCODE == BSFormCodeEnum.HM_036 ? departmentTypes.分公司 : hobj.Where(c => c.dept == i.DEPT_DEPARTMENT_CODE).FirstOrDefault() == null ? null : (departmentTypes?)hobj.Where(c => c.dept == i.DEPT_DEPARTMENT_CODE).FirstOrDefault().type,
                                       }).Where(c => c.type == departmentTypes.分公司);
                //上级部门id
                var airportIdList = companytypetask.Select(c => c.model.DEPT_DEPARTMENT_ID.Value).Distinct().ToList();
                // Parent chains for the branch-tagged tasks' departments are loaded once here.
                var parentlist = new List<DetpListEntity>();
                // Fills parentlist for the per-task lookups below.
                _base_db.GetParentIds(airportIdList, parentlist);
                List<Guid>? parentguid;
                Guid? pareparentID;
                // Pairs each kept task with the branch department it was matched under, which can
                // be null when deptdata has no row for it.
                var companyDeptcode = new List<(T_FM_NOTIFICATION_TASK, T_FM_DEPARTMENT)>();

                // For each branch-tagged task, finds its type-3 ancestor, or falls back to the
                // task's own department, and keeps the task when the department found has
                // CurDeptId as its parent.
                foreach (var i in companytypetask)
                {
                    // A new ancestor list for each task.
                    parentguid = new List<Guid>();

                    // Ancestor ids of this task's department.
                    _base_db.GetParentIds(i.model.DEPT_DEPARTMENT_ID.Value, parentlist, parentguid);
                    // Among the ancestors present in parentlist with TYPE 3, picks the one with
                    // the lowest NUM. The result is null when there is none.
                    pareparentID = parentlist.Where(e => e.TYPE == 3 && parentguid.Contains(e.ID)).OrderBy(c => c.NUM).FirstOrDefault()?.ID;
                    // Ancestor path, used when such a type-3 ancestor exists.
                    if (parentlist.Where(e => e.ID == pareparentID).FirstOrDefault() != null)
                    {
                        // Kept when that ancestor's parent is CurDeptId.
                        if (parentlist.Where(e => e.ID == pareparentID).FirstOrDefault().PARENT_ID == CurDeptId.StringCastGuid())
                        {
                            // Paired with the ancestor's department row from deptdata.
                            companyDeptcode.Add((i.model, deptdata.Where(r => r.DEPARTMENT_ID == pareparentID).FirstOrDefault()));
                        }
                    }
                    else
                    {
                        // With no type-3 ancestor, the fallback uses the code of the task's own
                        // starting department.
                        var Itecode = eResultDept.Where(e => e.DEPT_DEPARTMENT_ID != null && e.DEPT_DEPARTMENT_ID == i.model.DEPT_DEPARTMENT_ID).FirstOrDefault().DEPT_DEPARTMENT_CODE;
                        // That code must exist among valid departments.
                        if (deptdata.Where(e => e.DEPARTMENT_CODE == Itecode).FirstOrDefault() != null)
                        {
                            // Kept when that department's parent is CurDeptId.
                            if (deptdata.Where(e => e.DEPARTMENT_CODE == Itecode).FirstOrDefault().PARENT_ID == CurDeptId.StringCastGuid())
                            {
                                // Paired with that department's own row.
                                companyDeptcode.Add((i.model, deptdata.Where(r => r.DEPARTMENT_CODE == Itecode).FirstOrDefault()));
                            }
                        }
                    }


                }
                //分公司发起的任务量
                var companysendtask = (from j in deptdata.Where(c => c.IS_DELETED == 0 && c.IS_VALID == 0 && c.DEPARTMENT_TYPE == (int)departmentTypes.分公司 && c.PARENT_ID == CurDeptId.StringCastGuid()).ToList()
                                       join i in noticetask
                                       on j.DEPARTMENT_CODE equals i.DEPT_DEPARTMENT_CODE
                                       select new
                                       {
                                           // Direct case: every FM daily-work task, not only the
                                           // branch-tagged ones, whose department code equals a
                                           // valid branch directly under CurDeptId.
                                           model = i,
                                           typenew = (departmentTypes?)departmentTypes.分公司
                                       });
                //获取部门发起的任务量
                var Deptsendtask = (from i in companyDeptcode
                                    select new
                                    {
                                        // Ancestry case. Its type comes from the paired department
                                        // and is null when none was found.
                                        model = i.Item1,
                                        typenew = i.Item2 == null ? null : (departmentTypes?)i.Item2.DEPARTMENT_TYPE
                                    });

                // Direct and ancestry-matched tasks are merged, and Union drops the ones its
                // default comparer sees as equal. sumDept stays deferred, so each Count or ToList
                // below evaluates the chain again.
                var sumDept = companysendtask.Select(c => c.model).AsEnumerable().Union(Deptsendtask.Select(c => c.model).AsEnumerable());

                //超时
                var noticesendtaskbad = sumDept.Where(e => e.IS_OVERTIME == 1);
                //获取完成通知任务数量
                var completeNoticetask = sumDept.Where(c => c.NOTICE_STATUS == 2).Count();
                // Counts only status 1 as not completed.
                var uncompleteNoticetask = sumDept.Where(c => c.NOTICE_STATUS == 1).Count();
                //统计超时的
                var currmonthnoticesendtask = from spearatetask in noticesendtaskbad
                                              where spearatetask.RELEASE_TIME != null && spearatetask.RELEASE_TIME.Value.Date >= DateTime.Now.AddMonths(-1).Date &&
                                              spearatetask.RELEASE_TIME.Value.Date < DateTime.Now.Date.AddDays(1)
                                              select spearatetask;
                // These windows take their tasks from the overtime set of any status, where the
                // notice endpoint uses completed tasks. They overlap on the date exactly one month
                // ago.
                var lastmonthnoticesendtask = from spearatetask in noticesendtaskbad
                                              where spearatetask.RELEASE_TIME != null && spearatetask.RELEASE_TIME.Value.Date >= DateTime.Now.AddMonths(-2).Date &&
                                              spearatetask.RELEASE_TIME.Value.Date < DateTime.Now.AddMonths(-1).AddDays(1).Date
                                              select spearatetask;

                //管理类完成通知任务数量
                result.NumberCondition = completeNoticetask + uncompleteNoticetask;

                //超时提交的通知任务数量变换
                result.Overtime = noticesendtaskbad.Count();

                // Completed daily-work tasks in sumDept.
                result.CompleteTask = completeNoticetask;

                // Tasks with status 1.
                result.UnCompleteTask = uncompleteNoticetask;

                // Percent change of overtime tasks, with the current window as the denominator, in
                // integer division. For example, 8 now against 6 before gives (8-6)*100/8 = 25.
                // With no overtime now the result is -100, and with no completed tasks it is 0.
                result.BetweenPreInNow = completeNoticetask == 0 ? 0 : currmonthnoticesendtask.Count() == 0 ? -100 : (currmonthnoticesendtask.Count() - lastmonthnoticesendtask.Count()) * 100 / currmonthnoticesendtask.Count();

                #endregion

                #region 明细数据
                // OVERTIME_ONE_HOUR is the hour difference from TimeOfDayDateDiff between now and
                // the release time. A null RELEASE_TIME uses the current time in its place.
                var overtimenotice = noticesendtaskbad.AsParallel().Select(x => new BDIStatiscialAnalysisModel
                {
                    RELEASE_TIME = x.RELEASE_TIME,
                    RELEASE_USER_NAME = x.USER_NAME,
                    TASK_CODE = x.TASK_CODE,
                    TASK_ID = x.TASK_ID,
                    TASK_TITLE = x.TASK_TITLE,
                    NOTICE_STATUS = x.NOTICE_STATUS,
                    OVERTIME_ONE_HOUR = DateTime.Now.TimeOfDayDateDiff(x.RELEASE_TIME == null ? DateTime.Now : x.RELEASE_TIME.Value, TimeOfDayEnum.Hours),
                    SOURCE_FORMCODE = x.SOURCE_FORMCODE == null ? null : x.SOURCE_FORMCODE.Value.GetEnumDisplayName()
                }).ToList();
                // Every task in sumDept, projected the same way, for NoticeTypePieData_AllData.
                var anpiklistumpropil = sumDept.AsParallel().Select(x => new BDIStatiscialAnalysisModel
                {
                    RELEASE_TIME = x.RELEASE_TIME,
                    RELEASE_USER_NAME = x.USER_NAME,
                    TASK_CODE = x.TASK_CODE,
                    TASK_ID = x.TASK_ID,
                    TASK_TITLE = x.TASK_TITLE,
                    NOTICE_STATUS = x.NOTICE_STATUS,
                    OVERTIME_ONE_HOUR = DateTime.Now.TimeOfDayDateDiff(x.RELEASE_TIME == null ? DateTime.Now : x.RELEASE_TIME.Value, TimeOfDayEnum.Hours),
                    SOURCE_FORMCODE = x.SOURCE_FORMCODE == null ? null : x.SOURCE_FORMCODE.Value.GetEnumDisplayName()
                }).ToList();
                // Completed tasks (status 2).
                var noticecompletetask = sumDept.Where(c => c.NOTICE_STATUS == 2).AsParallel().Select(x => new BDIStatiscialAnalysisModel
                {
                    TASK_CODE = x.TASK_CODE,
                    TASK_ID = x.TASK_ID,
                    TASK_TITLE = x.TASK_TITLE,
                    RELEASE_TIME = x.RELEASE_TIME,
                    RELEASE_USER_NAME = x.USER_NAME,
                    NOTICE_STATUS = x.NOTICE_STATUS,
                    OVERTIME_ONE_HOUR = DateTime.Now.TimeOfDayDateDiff(x.RELEASE_TIME == null ? DateTime.Now : x.RELEASE_TIME.Value, TimeOfDayEnum.Hours),
                    SOURCE_FORMCODE = x.SOURCE_FORMCODE == null ? null : x.SOURCE_FORMCODE.Value.GetEnumDisplayName()
                }).ToList();
                // Unfinished tasks (status 1).
                var noticeuncompletetask = sumDept.Where(c => c.NOTICE_STATUS == 1).AsParallel().Select(x => new BDIStatiscialAnalysisModel
                {
                    TASK_CODE = x.TASK_CODE,
                    TASK_ID = x.TASK_ID,
                    TASK_TITLE = x.TASK_TITLE,
                    RELEASE_TIME = x.RELEASE_TIME,
                    RELEASE_USER_NAME = x.USER_NAME,
                    NOTICE_STATUS = x.NOTICE_STATUS,
                    OVERTIME_ONE_HOUR = DateTime.Now.TimeOfDayDateDiff(x.RELEASE_TIME == null ? DateTime.Now : x.RELEASE_TIME.Value, TimeOfDayEnum.Hours),
                    SOURCE_FORMCODE = x.SOURCE_FORMCODE == null ? null : x.SOURCE_FORMCODE.Value.GetEnumDisplayName()
                }).ToList();

                // Overtime detail list, in unspecified order because of AsParallel.
                result.OvertimeData = overtimenotice;
                // All merged tasks.
                result.NoticeTypePieData_AllData = anpiklistumpropil;
                // Completed list.
                result.CompleteData = noticecompletetask;
                // Unfinished list.
                result.UnCompleteData = noticeuncompletetask;
                #endregion

                #region 保存近五年的每年完成的通知数量(折线)
                // Here the trend groups tasks by CREATE_DATE year, not release year, and counts
                // only those whose status equals NoticeStasusEnum.complete.
                var dbTemp = sumDept.Where(c => c.NOTICE_STATUS == (int)NoticeStasusEnum.complete).GroupBy(x => new { CreateMonth = x.CREATE_DATE.Value.Date.ToString("yyyy") }).Select(y => new BDIStatiscialTendencyAnalysisModel { CreateMonth = y.Key.CreateMonth, CreateNum = y.Count() });
                // Same five-year window, from Y-4 to Y.
                int year = DateTime.Now.Year;
                // Always five entries, oldest first.
                List<BDIStatiscialTendencyAnalysisModel> Listdata = new List<BDIStatiscialTendencyAnalysisModel>();
                // i = 5 gives Y-4.
                for (int i = 5; i > 0; i--)
                {
                    // Matches the plain year string.
                    var data = dbTemp.Where(t => t.CreateMonth == (year - i + 1).ToString()).FirstOrDefault();
                    // A new model for each year.
                    BDIStatiscialTendencyAnalysisModel model = new BDIStatiscialTendencyAnalysisModel();
                    // Zero when the year has no data.
                    model.CreateNum = 0;
                    // The label carries the 年 suffix.
                    model.CreateMonth = (year - i + 1).ToString() + '年';
                    // Uses the grouped count when present.
                    if (data != null)
                    {
                        // Count for that year.
                        model.CreateNum = data.CreateNum;
                    }
                    // Ascending order.
                    Listdata.Add(model);
                }
                // Five-year trend series.
                result.TrendyearReportsModel = Listdata;
                //发起方式数据封装返回概率图数据列表,从哪里发起 区分提交方式
                IEnumerable<IGrouping<NoticeTaskReleaseTypeEnum?, BDIStatiscialAnalysisModel>> GroupByReleaseType = sumDept.AsParallel().Select(x => new BDIStatiscialAnalysisModel
                {
                    RELEASE_TIME = x.RELEASE_TIME,
                    RELEASE_USER_NAME = x.USER_NAME,
                    TASK_CODE = x.TASK_CODE,
                    TASK_ID = x.TASK_ID,
                    TASK_TITLE = x.TASK_TITLE,
                    NOTICE_STATUS = x.NOTICE_STATUS,
                    OVERTIME_ONE_HOUR = DateTime.Now.TimeOfDayDateDiff(x.RELEASE_TIME == null ? DateTime.Now : x.RELEASE_TIME.Value, TimeOfDayEnum.Hours),
                    SOURCE_FORMCODE = x.SOURCE_FORMCODE == null ? null : x.SOURCE_FORMCODE.Value.GetEnumDisplayName(),
                    DEPARTMENT_NAME = x.DEPARTMENT_NAME,
                    USER_NAME = x.USER_NAME,
                    REALRELEASE_TIME = x.REALRELEASE_TIME,
                    CREATE_DATE = x.CREATE_DATE,
                    RELEASE_TYPE = x.RELEASE_TYPE,
                    IS_OVERTIME = x.IS_OVERTIME
                }).ToArray().GroupBy(c => c.RELEASE_TYPE);
                // Projects every merged task and then groups it by RELEASE_TYPE. A null release
                // type is its own key.
                var releasemanageAlarmsData = new Bag<NoticeTaskReleaseTypeEnum?>();
                // GroupBy yields each release type once.
                foreach (var item in GroupByReleaseType)
                {
                    // Release type key.
                    NoticeTaskReleaseTypeEnum? s = item.Key;
                    // Number of tasks released that way.
                    releasemanageAlarmsData.Add(s, item.Count());
                }
                // Per-release-type counts.
                result.NoticeTypePieData_ReleaseType = releasemanageAlarmsData;
                // The raw merged task entities, not the projected models.
                result.NoticeSendBarData_Total = sumDept.ToList();


                #endregion

            }
            // Reached with or without a Condition, so this endpoint always reports success.
            return new ResponseModel<DailyWorkCountApiModel>(true, result);
        }



        #endregion
    }
}
