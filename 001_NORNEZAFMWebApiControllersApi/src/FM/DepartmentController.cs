/*
 * Serves the HTTP endpoints under api/FM/Department for department records and the scheduling,
 * team, production-unit and user data hung off them. The plain list, page, get, update and delete
 * endpoints hand the request body straight to inherited Wit* helpers. FullUpdate, CalendarUpdate,
 * ApplyAll and UpdateAll first build every row to write in memory, then queue all writes inside a
 * single UnifiedCommit callback. GetAll, OrderPagedPost and GetSelectUsers are read paths that
 * walk from departments to users, persons, posts or user lists. The injected department service is
 * used only by UpdateAll.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 部门
    /// </summary>
    [Route("api/FM/Department")]
    public class DepartmentController : AuthorizeTreeApiController<T_FM_DEPARTMENT>
    {
        /// <summary>
        /// 部门服务
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }

        /// <summary>
        /// 构造函数,注入依赖服务
        /// </summary>
        /// <param name="departmentService"></param>
        public DepartmentController(IFMDepartmentService departmentService)
        {
            // Kept for UpdateAll, which asks this service to grow a list of department IDs from
            // the edited department.
            DepartmentService = departmentService;
        }

        /// <summary>
        /// 得到列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // Null goes in as the predicate argument, so the body's keyword filter is the only
            // condition supplied by this endpoint; the Paged and Order variants below follow the
            // same pattern.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        ///  排序得到列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页获取实体
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页得到列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The route is GET, so the ID comes from the query string rather than the body.
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_DEPARTMENT entity)
        {
            return this.WitUpdate(entity);
        }

        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }
        /// <summary>
        /// 全量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_DEPARTMENT entity)
        {
            return SafeExecute(() =>
            {
                // The user-department links are taken off the entity and kept aside, so the
                // department update sees no navigation collection and the links go through their
                // own batch save in the same commit.
                var deptUser = entity.Nav_UserDeparts;
                entity.Nav_UserDeparts = null;
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    // When the client sends no links, only the department row is written; an empty
                    // list still reaches the batch save.
                    if (deptUser != null)
                    {
                        BantchSaveEntityNoCommit(deptUser);
                    }
                });
                // Reaching this line means UnifiedCommit returned without throwing.
                return true;
            });
        }

        /// <summary>
        /// 获取车间树
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("WorkShopTreeData")]
        public JsonActionResult<IEnumerable<TreeNode<T_FM_DEPARTMENT>>> WorkShopTreeData([FromBody] KeywordFilter filter)
        {
            // Only departments with DEPARTMENT_TYPE 1 go into this tree; UpdateAll treats type 2
            // as a team, so teams are left out here.
            return this.WitTreeOrderEntities(i => i.DEPARTMENT_TYPE == 1, filter, false);
        }

        /// <summary>
        /// 部门日历生产计划设置功能-保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("CalendarUpdate")]
        public JsonActionResult<bool> CalendarUpdate([FromBody] T_FM_DEPARTMENT entity)
        {
            return SafeExecute(() =>
            {
                // All three are needed: the scheduling list for the rows, ORG_ID for the team
                // lookup filter and the new rows' org; otherwise error 040001 is raised.
                if (entity != null && entity.Nav_DepartmentScheduling != null && entity.ORG_ID != null)
                {
                    // Rows flagged deleted are dropped and the rest are copied with fresh IDs,
                    // forced onto this department and org; for example 3 incoming rows with one
                    // IS_DELETED become 2 new rows.
                    List<T_FM_DEPARTMENT_SCHEDULING> nodeSchedulingList = entity.Nav_DepartmentScheduling.Where(i => i.IS_DELETED == false).Select(d => new T_FM_DEPARTMENT_SCHEDULING()
                    {
                        ORG_ID = entity.ORG_ID,
                        ID = Guid.NewGuid(),
                        DEPARTMENT_ID = entity.ID,
                        DATE_TIME = d.DATE_TIME,
                        CLASS_ID = d.CLASS_ID,
                        TEAM_ID = d.TEAM_ID,
                        ENABLE_STATUS = d.ENABLE_STATUS
                    }).ToList();

                    // Team IDs come from every incoming row, deleted ones included; this only
                    // narrows the query, because each new row is matched to its own team again
                    // below.
                    List<Guid?> teamIds = entity.Nav_DepartmentScheduling.Select(i => i.TEAM_ID).ToList();
                    BaseFilter classFilter = new BaseFilter(entity.ORG_ID);
                    // Only three columns are loaded, since the loop reads just TEAM_ID and
                    // PERSON_ID.
                    classFilter.SelectField = new string[] { "ID", "TEAM_ID", "PERSON_ID" };
                    var classListCache = GetEntities<T_FM_TEAM_PERSON>(i => teamIds.Contains(i.TEAM_ID), classFilter);
                    List<T_FM_DEPARTMENT_SCHEDULING_DETAIL> departmentSchedulingDetails = new List<T_FM_DEPARTMENT_SCHEDULING_DETAIL>();
                    // Each new scheduling row gets one detail row per member of its team, linked
                    // by the new scheduling ID; for example 2 rows on teams with 3 and 2 members
                    // give 5 detail rows.
                    foreach (var item in nodeSchedulingList)
                    {
                        var tempData = classListCache.Where(i => i.TEAM_ID == item.TEAM_ID).ToList();
                        foreach (var t in tempData)
                        {
                            var tempModel = new T_FM_DEPARTMENT_SCHEDULING_DETAIL()
                            {
                                ID = Guid.NewGuid(),
                                ORG_ID = item.ORG_ID,
                                PERSON_ID = t.PERSON_ID,
                                DEPARTMENT_SCHEDULING_ID = item.ID
                            };
                            departmentSchedulingDetails.Add(tempModel);
                        }
                    }
                    // Existing rows for this department are cleared first, details before the
                    // scheduling rows they point to, so saving the same day again replaces it.
                    UnifiedCommit(() =>
                    {
                        // The date comes from the first incoming row only; rows for other dates in
                        // the same request are added without clearing existing rows for those
                        // dates.
                        DeleteEntityNoCommit<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(i => i.Nav_DepartmentScheduling.DEPARTMENT_ID == entity.ID
                                                                          && i.Nav_DepartmentScheduling.DATE_TIME == entity.Nav_DepartmentScheduling.FirstOrDefault().DATE_TIME);
                        DeleteEntityNoCommit<T_FM_DEPARTMENT_SCHEDULING>(i => i.DEPARTMENT_ID == entity.ID && i.DATE_TIME == entity.Nav_DepartmentScheduling.FirstOrDefault().DATE_TIME);
                        // The count guards skip empty batches, so a request whose rows are all
                        // flagged deleted just clears the day.
                        if (nodeSchedulingList.Count > 0)
                            BantchAddEntityNoCommit(nodeSchedulingList);
                        if (departmentSchedulingDetails.Count > 0)
                            BantchAddEntityNoCommit(departmentSchedulingDetails);
                    });
                }
                else
                {
                    // Raised when the entity, its scheduling list or its ORG_ID is missing.
                    ThrowError("040001");
                }
                return true;
            });
        }

        /// <summary>
        /// 批量设置部门日历生产计划</summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("ApplyAll")]
        public JsonActionResult<bool> ApplyAll([FromBody] T_FM_DEPARTMENT entity)
        {
            return SafeExecute(() =>
            {
                // One KeywordFilter with no rules is reused for all three reads below; the org
                // condition appears only in the first read's predicate.
                BaseFilter filter = new KeywordFilter();
                if (entity != null && entity.ORG_ID != null && entity.Nav_DepartmentScheduling != null)
                {
                    // Loads every scheduling row in the org on the first incoming row's date,
                    // across all departments.
                    var data = GetEntities<T_FM_DEPARTMENT_SCHEDULING>(s => s.ORG_ID == entity.ORG_ID && s.DATE_TIME == entity.Nav_DepartmentScheduling.FirstOrDefault().DATE_TIME, filter);
                    // The IDs of those rows owned by this department; the query is deferred and
                    // runs when the Where below uses it.
                    var currentSchedulingIds = data.Where(s => s.DEPARTMENT_ID != null && s.DEPARTMENT_ID == entity.ID).Select(s => s.ID);

                    // Keeps live rows, plus rows flagged deleted only when their ID already exists
                    // for this department, so the deletion flag is saved for stored rows while new
                    // rows marked deleted are dropped.
                    List<T_FM_DEPARTMENT_SCHEDULING> nodeSchedulingList = (entity.Nav_DepartmentScheduling.Select(e => new T_FM_DEPARTMENT_SCHEDULING()
                    {
                        ORG_ID = entity.ORG_ID,
                        ID = e.ID,//若存在则修改，不存在则新增
                        DEPARTMENT_ID = e.DEPARTMENT_ID,
                        DEPARTMENT_CALENDAR_CONFIG_ID = e.DEPARTMENT_CALENDAR_CONFIG_ID,
                        DATE_TIME = e.DATE_TIME,
                        CLASS_ID = e.CLASS_ID,
                        TEAM_ID = e.TEAM_ID,
                        IS_DELETED = e.IS_DELETED,
                        ENABLE_STATUS = e.ENABLE_STATUS
                    }).Where(n => currentSchedulingIds.Contains(n.ID) || n.IS_DELETED == false)).ToList();

                    // Every other workshop (type 1) department gets a copy of this department's
                    // live rows.
                    var departmentList = GetEntities<T_FM_DEPARTMENT>(n => n.DEPARTMENT_TYPE == 1 && n.ID != entity.ID, filter);
                    // All rows on that date not owned by this department are removed, rows with a
                    // null DEPARTMENT_ID included, since null compares unequal to entity.ID; their
                    // detail rows are looked up so they can go first.
                    List<Guid> delIds = data.Where(s => s.DEPARTMENT_ID != entity.ID).Select(d => d.ID).ToList();
                    List<Guid> delDetailIds = GetEntities<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(x => delIds.Contains(x.DEPARTMENT_SCHEDULING_ID), filter).Select(x => x.ID).ToList();
                    // Only live rows are copied to the other workshops.
                    var nodeSchedulingList1 = nodeSchedulingList.Where(b => b.IS_DELETED == false);
                    List<T_FM_DEPARTMENT_SCHEDULING> batchDataList = new List<T_FM_DEPARTMENT_SCHEDULING>();
                    foreach (var item in departmentList)
                    {
                        // Copies carry the default Guid as ID, as the inline note says; with 2
                        // live rows and 4 other workshops, 8 rows are added.
                        var tempData = nodeSchedulingList1.Select(b => new T_FM_DEPARTMENT_SCHEDULING()
                        {
                            ORG_ID = entity.ORG_ID,
                            ID = default(Guid),//新增，id暂无
                            DEPARTMENT_ID = item.ID,
                            DEPARTMENT_CALENDAR_CONFIG_ID = b.DEPARTMENT_CALENDAR_CONFIG_ID,
                            DATE_TIME = b.DATE_TIME,
                            CLASS_ID = b.CLASS_ID,
                            TEAM_ID = b.TEAM_ID,
                            CREATE_TIME = DateTime.Now,
                            MODIFY_TIME = DateTime.Now,
                            IS_DELETED = b.IS_DELETED,
                            ENABLE_STATUS = b.ENABLE_STATUS
                        }).ToList();
                        batchDataList.AddRange(tempData);
                    }
                    // Own rows are saved first, then old details are deleted before the scheduling
                    // rows they reference, then the copies are added.
                    UnifiedCommit(() =>
                    {
                        BantchSaveEntityNoCommit(nodeSchedulingList);
                        BantchDeleteEntityNoCommit<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(delDetailIds);
                        BantchDeleteEntityNoCommit<T_FM_DEPARTMENT_SCHEDULING>(delIds);
                        BantchAddEntityNoCommit(batchDataList);
                    });
                }
                else
                {
                    ThrowError("040001");
                }
                return true;
            });
        }
        /// <summary>
        /// 部门设置_批量保存</summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("UpdateAll")]
        public JsonActionResult<bool> UpdateAll([FromBody] T_FM_DEPARTMENT entity)
        {
            return SafeExecute(() =>
            {
                // Stays null unless the department is a team (type 2), so the team write below is
                // skipped for other types.
                T_FM_TEAM teamInfo = null;
                if (entity.DEPARTMENT_TYPE == 2)//班组
                {
                    // A team is found by its DEPARTMENT_ID; when none exists, a new one is built
                    // with a fresh ID and the department's name and org.
                    teamInfo = GetEntity<T_FM_TEAM>(t => t.DEPARTMENT_ID == entity.ID);
                    if (teamInfo == null)
                    {
                        teamInfo = new T_FM_TEAM()
                        {
                            NAME = entity.NAME,
                            ORG_ID = entity.ORG_ID,
                            ID = Guid.NewGuid(),
                            DEPARTMENT_ID = entity.ID
                        };
                    }
                    else
                    {
                        // An existing team is renamed to keep it matching the department.
                        teamInfo.NAME = entity.NAME;
                        teamInfo.DEPARTMENT_ID = entity.ID;
                    }

                }
                // The chosen user's PERSON_ID becomes the team's charge person, and only when a
                // team was found or built above.
                if (entity.USER_ID != null)
                {
                    var user = GetEntity<T_FM_USER>(t => t.ID == entity.USER_ID);
                    if (teamInfo != null)
                        teamInfo.CHARGE_PERSON_ID = user.PERSON_ID;
                }
                // The incoming unit collection is cleared because the production-unit rows are
                // rebuilt below and written separately.
                entity.Nav_ProdutionUnit = null;

                List<T_FM_DEPARTMENT_PRODUCTION_UNIT> unitList = new List<T_FM_DEPARTMENT_PRODUCTION_UNIT>();
                List<T_FM_USER_PRODUCTION_UNIT> userUnitList = new List<T_FM_USER_PRODUCTION_UNIT>();
                List<T_FM_DEPARTMENT> departmentList = new List<T_FM_DEPARTMENT>();
                List<T_FM_USER> userList = new List<T_FM_USER>();
                List<Guid> deleteDepartIds = new List<Guid>();
                List<Guid> deleteUserIds = new List<Guid>();

                // With a mine type set, the department's production units and those of its listed
                // departments and their users are replaced by one new unit each.
                if (entity.MineType != null)
                {
                    // When no enum matches the code and value, ENUMS_ID is null on the new unit
                    // rows through the null-conditional.
                    var enumList = GetEntity<T_FM_ENUMS>(t => t.CODE == "BSMineTypeEnum" && t.VALUE == entity.MineType);

                    List<Guid> idsList = new List<Guid>();
                    idsList.Add(entity.ID);
                    List<Guid> departmentIds = new List<Guid>() { entity.ID };
                    // Nullable.Value throws InvalidOperationException if the session carries no
                    // org.
                    Guid currentOrgId = AppContext.CurrentSession.OrgId.Value;
                    // departmentIds is seeded with the entity's own ID and passed by ref so the
                    // service can append to it.
                    DepartmentService.GetDepartmentIds(currentOrgId, idsList, ref departmentIds);

                    // Only enabled (ENABLE_STATUS 0) departments are loaded, with their units;
                    // each takes the new MineType and one new unit row, and the IDs of its old
                    // units are queued for deletion.
                    departmentList = GetEntities<T_FM_DEPARTMENT>(t => departmentIds.Contains(t.ID) && t.ENABLE_STATUS == 0, new BaseFilter(currentOrgId), "Nav_ProdutionUnit").ToList();
                    departmentList.ForEach(t =>
                    {
                        t.MineType = entity.MineType;
                        var unit = new T_FM_DEPARTMENT_PRODUCTION_UNIT
                        {
                            ORG_ID = t.ORG_ID,
                            DEPARTMENT_ID = t.ID,
                            ENUMS_ID = enumList?.ID,
                            Nav_Enums = null
                        };
                        unitList.Add(unit);
                        if (t.Nav_ProdutionUnit != null && t.Nav_ProdutionUnit.Any())
                        {
                            var idList = t.Nav_ProdutionUnit.Select(c => c.ID).ToList();
                            deleteDepartIds.AddRange(idList);
                        }

                    });

                    // Users of the same departments follow the same pattern: one new unit each,
                    // old unit IDs queued for deletion.
                    userList = GetEntities<T_FM_USER>(t => departmentIds.Contains(t.DEPARTMENT_ID.Value) && t.ENABLE_STATUS == 0, new BaseFilter(currentOrgId), "Nav_ProdutionUnit").ToList();
                    userList.ForEach(t =>
                    {
                        var unit = new T_FM_USER_PRODUCTION_UNIT
                        {
                            ORG_ID = t.ORG_ID,
                            USER_ID = t.ID,
                            ENUMS_ID = enumList?.ID,
                            Nav_Enums = null
                        };
                        userUnitList.Add(unit);
                        if (t.Nav_ProdutionUnit != null && t.Nav_ProdutionUnit.Any())
                        {
                            var idList = t.Nav_ProdutionUnit.Select(c => c.ID).ToList();
                            deleteUserIds.AddRange(idList);
                        }

                    });
                }
                // Old unit rows are deleted before the new ones are saved, and the incoming entity
                // is written last, after departmentList, which may hold a loaded copy of the same
                // department.
                UnifiedCommit(() =>
                {
                    if (teamInfo != null)
                        UpdateEntityNoCommit(teamInfo);
                    if (deleteDepartIds != null && deleteDepartIds.Any())
                        BantchDeleteEntityNoCommit<T_FM_DEPARTMENT_PRODUCTION_UNIT>(deleteDepartIds);
                    if (deleteUserIds != null && deleteUserIds.Any())
                        BantchDeleteEntityNoCommit<T_FM_USER_PRODUCTION_UNIT>(deleteUserIds);
                    if (departmentList != null && departmentList.Any())
                        BantchSaveEntityNoCommit(departmentList);
                    if (userList != null && userList.Any())
                        BantchSaveEntityNoCommit(userList);

                    if (unitList != null && unitList.Any())
                        BantchSaveEntityNoCommit(unitList);
                    if (userUnitList != null && userUnitList.Any())
                        BantchSaveEntityNoCommit(userUnitList);
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                });

                return true;
            });
        }
        /// <summary>
        /// 获取车间-部门-班组信息</summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetAll")]
        public JsonActionResult<T_FM_DEPARTMENT> GetAll([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // An empty department is returned when no ID is given or no record matches.
                T_FM_DEPARTMENT main = new T_FM_DEPARTMENT();
                var Id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();
                if (!string.IsNullOrEmpty(Id))
                {
                    // Loads the department with its users, parent, charge and safety users, person
                    // and post, and production units with their enums.
                    var department = GetEntity<T_FM_DEPARTMENT>(Id, false, "Nav_SafeUser", "Nav_DepartmentUser", "Nav_Parent", "Nav_ChargeUser", "Nav_SafeUser.Nav_User", "Nav_DepartmentUser.Nav_User", "Nav_User", "Nav_Person", "Nav_Person.Nav_Post", "Nav_ProdutionUnit.Nav_Enums");

                    if (department != null)
                    {
                        main = department;
                        if (department.Nav_DepartmentUser != null && department.Nav_DepartmentUser.Any())
                        {
                            // The user whose CODE is admin is kept out of the returned list.
                            main.Nav_DepartmentUser = department.Nav_DepartmentUser.Where(t => t.Nav_User.CODE != "admin").ToList();
                        }
                        else
                        {
                            // With no stored link rows, links are built in memory from enabled
                            // users whose DEPARTMENT_ID is this department; they are returned
                            // only, never saved.
                            var user = GetEntities<T_FM_USER>(t => main.ID == t.DEPARTMENT_ID && t.ENABLE_STATUS == 0, new BaseFilter(main.ORG_ID), "Nav_ApproveRole", "Nav_Person.Nav_Post").ToList();
                            if (user.Any() && user != null)
                            {
                                List<T_FM_DEPARTMENT_USER> departmentUser = new List<T_FM_DEPARTMENT_USER>();
                                user.ForEach(u =>
                                {
                                    var item = new T_FM_DEPARTMENT_USER()
                                    {
                                        DEPARTMENT_ID = u.DEPARTMENT_ID,
                                        USER_ID = u.ID,
                                        Nav_User = u
                                    };
                                    departmentUser.Add(item);
                                });
                                // Admin is hidden again; users are sorted by APPROVE_ROLE_ID
                                // descending, then by name.
                                main.Nav_DepartmentUser = departmentUser.Where(t => t.Nav_User.CODE != "admin").OrderByDescending(e => e.Nav_User.APPROVE_ROLE_ID).ThenBy(e => e.Nav_User.NAME).ToList();
                            }
                        }
                    }

                }
                return main;
            });
        }
        /// <summary>
        /// 获取部门及所有下级部门ID
        /// </summary>
        /// <param name="departmentId"></param>
        /// <param name="allDepartmentIds"></param>
        private void GetAllDepartmentId(List<Guid> departmentId, ref List<Guid> allDepartmentIds)
        {
            // Walks the tree level by level: adds the current IDs, loads their children by
            // PARENT_ID and recurses until a level has no children; for A with children B and C
            // and B with child D, the result is A, B, C, D.
            var orgId = AppContext.CurrentSession.OrgId;
            allDepartmentIds.AddRange(departmentId);
            var dapartList = GetEntities<T_FM_DEPARTMENT>(t => departmentId.Contains(t.PARENT_ID.Value), new BaseFilter(orgId));
            if (dapartList != null && dapartList.Any())
            {
                var list = dapartList.Select(u => u.ID).ToList();
                GetAllDepartmentId(list, ref allDepartmentIds);
            }
        }

        /// <summary>
        /// 组织机构选人岗位列表分页数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>岗位列表</returns>
        [HttpPost, Route("OrderPagedPost")]
        public PagedActionResult<T_FM_USER_POST> OrderPagedPost([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeGetPagedData<T_FM_USER_POST>(result =>
            {
                // Guid.Empty marks that no department was given, which leads to an empty page.
                Guid DEPARTMENT_ID = Guid.Empty;
                // The DEPARTMENT_ID rule is taken from the top-level rules, or else from the first
                // group's rules, and removed so the post query's filter no longer carries it.
                if (pageFilter.FilterGroup.Rules != null && pageFilter.FilterGroup.Rules.Any())
                {
                    var rules = pageFilter.FilterGroup.Rules;
                    foreach (var item in rules)
                    {
                        if (item.Field == "DEPARTMENT_ID")
                        {
                            // new Guid throws FormatException when the value is not a valid GUID.
                            DEPARTMENT_ID = new Guid(item.Value.ToString());
                            rules.Remove(item);
                            // The loop stops right after Remove, so it doesn't keep enumerating
                            // the changed collection.
                            break;
                        }
                    }
                    pageFilter.FilterGroup.Rules = rules;
                }
                else if (pageFilter.FilterGroup.Groups != null && pageFilter.FilterGroup.Groups.Any())
                {
                    var rules = pageFilter.FilterGroup.Groups.ToList()[0].Rules;
                    foreach (var item in rules)
                    {
                        if (item.Field == "DEPARTMENT_ID")
                        {
                            DEPARTMENT_ID = new Guid(item.Value.ToString());
                            rules.Remove(item);
                            break;
                        }
                    }
                }
                // Chain: department to enabled, non-deleted users with a person, to persons with a
                // post, to non-deleted posts with STATUS 1, paged by the remaining filter.
                if (DEPARTMENT_ID != Guid.Empty)
                {
                    List<Guid> listPersonID = new List<Guid>();
                    var userList = GetEntities<T_FM_USER>(e => e.DEPARTMENT_ID.HasValue && e.DEPARTMENT_ID == DEPARTMENT_ID && e.PERSON_ID.HasValue && e.IS_DELETED == false && e.ENABLE_STATUS == 0, null);
                    if (userList != null && userList.Any())
                    {
                        foreach (var userListItem in userList)
                        {
                            listPersonID.Add(userListItem.PERSON_ID.Value);
                        }
                    }
                    // If any step of the chain finds nothing, this lambda assigns nothing to
                    // result.
                    if (listPersonID != null && listPersonID.Any())
                    {
                        var personList = GetEntities<T_FM_PERSON>(e => e.POST_ID.HasValue && listPersonID.Contains(e.ID), null);
                        if (personList != null && personList.Any())
                        {
                            List<Guid> listPostID = new List<Guid>();
                            foreach (var personListItem in personList)
                            {
                                listPostID.Add(personListItem.POST_ID.Value);
                            }
                            if (listPostID.Any())
                            {
                                var data = GetOrderPageEntities<T_FM_USER_POST>(e => e.IS_DELETED == false && e.STATUS == 1 && listPostID.Contains(e.ID), pageFilter);
                                result.Data = data.Data;
                                result.TotalCount = data.TotalCount;
                            }
                        }
                    }
                }
                else
                {
                    // No department rule gives an empty page with a zero total.
                    result.Data = new List<T_FM_USER_POST>();
                    result.TotalCount = 0;
                }
            });
        }
        /// <summary>
        /// 选人器前端传OrgId和UserIds获取选择人员
        /// </summary>
        /// <param name="userModel"></param>
        /// <returns></returns>
        [HttpPost, Route("GetSelectUsers")]
        public JsonActionResult<List<UserModel>> GetSelectUsers([FromBody] SelectUsersModel userModel)
        {
            return SafeExecute(() =>
            {
                // Starts from enabled users; the OR part starts false, so each Or below adds one
                // matching set.
                Expression<Func<T_FM_USER, bool>> predicate = t => t.ENABLE_STATUS == 0;
                Expression<Func<T_FM_USER, bool>> orPredicate = t => false;
                // A null model, or one with no user IDs and no department IDs, gives an empty list
                // without a query.
                if (userModel == null || (!userModel.UserIds.Any() && !userModel.DepartmentIds.Any()))
                {
                    return new List<UserModel>();
                }
                if (userModel.UserIds.Any())
                {
                    // Guid.Parse throws FormatException on a malformed ID.
                    var userIds = userModel.UserIds.Select(i => Guid.Parse(i));
                    orPredicate = orPredicate.Or(item => userIds.Contains(item.ID));
                }
                if (userModel.DepartmentIds.Any())
                {
                    var departmentIds = userModel.DepartmentIds.Select(i => Guid.Parse(i));
                    // Users with no department are compared as Guid.Empty, so they match only if
                    // Guid.Empty itself is sent.
                    orPredicate = orPredicate.Or(item => departmentIds.Contains(item.DEPARTMENT_ID ?? Guid.Empty));
                }
                // The final condition is enabled AND (listed user OR in a listed department); for
                // example users U1 plus department D return U1 and D's enabled users.
                predicate = predicate.And(orPredicate);
                // The org comes from the request body, not the session.
                BaseFilter baseFilter = new BaseFilter(Guid.Parse(userModel.OrgId));
                // Only ID and NAME are loaded, exactly the two fields mapped into UserModel.
                baseFilter.SelectField = new string[] { "ID", "NAME" };
                var list = GetEntities<T_FM_USER>(predicate, baseFilter);
                return list.Select(u => new UserModel() { UserId = u.ID.ToString(), UserName = u.NAME }).ToList();
            });
        }
    }
}
