/*
 * Builds a department tree for the current organisation and returns it as nested DepartmentInfo
 * objects. The endpoint loads every non-deleted department once and picks the first one with
 * DEPARTMENT_TYPE 3 as the root. It then filters that same in-memory list by PARENT_ID to attach
 * children, grandchildren and great-grandchildren, with each level sorted by NUM. Departments more
 * than three levels below the root are left out.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 报表统计分析表
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 获取部门树
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetDepartmentEntities")]
        public JsonActionResult<DepartmentInfo> GetDepartmentEntities([FromBody] KeywordFilter filter)
        {
            return SafeExecute(
                () =>
                {
                    DepartmentInfo departments = new DepartmentInfo();

                    // Loaded once and reused by every PARENT_ID lookup below, so each level
                    // rescans the whole list instead of querying again. The query is scoped to the
                    // session's OrgId, which must have a value.
                    var depts = GetEntities<T_FM_DEPARTMENT>(t => !t.IS_DELETED,
                        new BaseFilter(AppContext.CurrentSession.OrgId.Value));

                    // If several departments have type 3, the first one in the returned order
                    // becomes the root. With none, the method returns an empty DepartmentInfo with
                    // no children.
                    var comany = depts.FirstOrDefault(t => t.DEPARTMENT_TYPE == 3);
                    if(comany != null)
                    {
                        departments.departmentId = comany.ID;
                        departments.departmentName = comany.NAME;
                        // The root is given no parent in the result even if its own record has a
                        // PARENT_ID.
                        departments.parent_departmentId = null;
                        departments.departmentType = comany.DEPARTMENT_TYPE;
                        departments.num = comany.NUM;
                        // Sorting by NUM fixes sibling order; for example, children with NUM 2 and
                        // 1 appear as 1, 2.
                        var deptList = depts.Where(t => t.PARENT_ID == comany.ID).OrderBy(m => m.NUM).ToList();
                        
                        if (deptList != null && deptList.Any())
                        {
                            // The children list exists only when the root has at least one child,
                            // which the Add calls below rely on.
                            departments.deptInfos = new List<DepartmentInfo>();
                            foreach (var dept in deptList)
                            {
                                DepartmentInfo dept1 = new DepartmentInfo();
                                dept1.departmentId = dept.ID;
                                dept1.departmentName = dept.NAME;
                                dept1.parent_departmentId = comany.ID;
                                dept1.departmentType = dept.DEPARTMENT_TYPE;
                                dept1.num = dept.NUM;
                                var deptList1 = depts.Where(t => t.PARENT_ID == dept.ID).OrderBy(m => m.NUM).ToList();
                                // A child without children of its own never gets deptInfos
                                // assigned, rather than getting an empty list.
                                if (deptList1 != null && deptList1.Any())
                                {
                                    List<DepartmentInfo> deptInfos2 = new List<DepartmentInfo>();
                                    foreach (var shop in deptList1)
                                    {
                                        DepartmentInfo dept2 = new DepartmentInfo();
                                        dept2.departmentId = shop.ID;
                                        dept2.departmentName = shop.NAME;
                                        dept2.parent_departmentId = dept.ID;
                                        dept2.departmentType = shop.DEPARTMENT_TYPE;
                                        dept2.num = shop.NUM;
                                        var deptList2 = depts.Where(t => t.PARENT_ID == shop.ID).OrderBy(m => m.NUM).ToList();
                                        if (deptList2 != null && deptList2.Any())
                                        {
                                            List<DepartmentInfo> deptInfos3 = new List<DepartmentInfo>();
                                            // This is the deepest level built: children of these
                                            // records are not looked up, so dept3 never gets
                                            // deptInfos.
                                            foreach (var deptt in deptList2)
                                            {
                                                DepartmentInfo dept3 = new DepartmentInfo();
                                                dept3.departmentId = deptt.ID;
                                                dept3.departmentName = deptt.NAME;
                                                dept3.parent_departmentId = shop.ID;
                                                dept3.departmentType = deptt.DEPARTMENT_TYPE;
                                                dept3.num = deptt.NUM;
                                                deptInfos3.Add(dept3);
                                            }
                                            dept2.deptInfos = deptInfos3;
                                        }
                                            // Added whether or not it has children, so every
                                            // grandchild of the root appears.
                                            deptInfos2.Add(dept2);

                                    }
                                    dept1.deptInfos = deptInfos2;
                                }
                                    // Added whether or not it has children, so every direct child
                                    // of the root appears.
                                    departments.deptInfos.Add(dept1);
                            }
                        }
                    }

                    return departments;
                },
                0);
        }
    }
}
