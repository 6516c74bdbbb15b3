/*
 * Saves an edited role and brings its stored permissions into line with the posted CheckKeys and
 * DepartmentCheckedKeys. The current menu, permission-form, button and column rows of the role are
 * loaded and compared with the posted keys, giving lists of rows to add and rows to delete.
 * Permission rows are resolved before the button and column rows that point at them, so each child
 * can carry the right ROLE_MENU_PERMISSION_ID. The role update, the deletes and the inserts are
 * then all queued inside one UnifiedCommit call, and the role's department rows are fully
 * replaced.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Web;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;


namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    public partial class RoleController : AuthorizeApiController<T_FM_ROLE>
    {
        /// <summary>
        /// 角色修改
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_ROLE role)
        {
            // The whole update runs inside SafeExecute; every failure below is signalled by
            // throwing, and true is returned only after UnifiedCommit has come back.
            return SafeExecute<bool>(() =>
            {
                Guid? orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId;
                // The stored role is looked up only to stop a change of PLATFORM_TYPE; when no
                // stored role is found, the check is skipped and the posted entity is used as it
                // is.
                var roleItenm = GetEntity<T_FM_ROLE>(role.ID.ToString());
                if (roleItenm != null)
                {
                    if (roleItenm.PLATFORM_TYPE != role.PLATFORM_TYPE)
                        throw new Exception("平台类型无法更改，若需要请重新创建平台类型角色！");
                }

                // These are the stored rows of the role, scoped by the ORG_ID taken from the
                // posted body; they are the baseline that the posted keys are compared against.
                List<T_FM_ROLE_MENU_PERM> permlist = GetEntities<T_FM_ROLE_MENU_PERM>(x => x.ROLE_ID == role.ID, new BaseFilter(role.ORG_ID)).ToList();
                List<T_FM_ROLE_MENU_PERM_BTN> btnlist = GetEntities<T_FM_ROLE_MENU_PERM_BTN>(x => x.ROLE_ID == role.ID, new BaseFilter(role.ORG_ID)).ToList();
                List<T_FM_ROLE_MENU_PERM_COL> collist = GetEntities<T_FM_ROLE_MENU_PERM_COL>(x => x.ROLE_ID == role.ID, new BaseFilter(role.ORG_ID)).ToList();

                // The Info lists record every key the request keeps, so that stored rows missing
                // from them can be deleted later; the save lists hold only rows not yet stored.
                List<PermInfo> plist = new List<PermInfo>();
                List<T_FM_ROLE_MENU_PERM> savePerms = new List<T_FM_ROLE_MENU_PERM>();
                List<Guid> deletePerms = new List<Guid>();

                List<ColInfo> clist = new List<ColInfo>();
                List<Guid> deleteColumns = new List<Guid>();
                List<T_FM_ROLE_MENU_PERM_COL> saveColumns = new List<T_FM_ROLE_MENU_PERM_COL>();


                List<BtnInfo> blist = new List<BtnInfo>();
                List<Guid> deleteBtns = new List<Guid>();
                List<T_FM_ROLE_MENU_PERM> saveMenus = new List<T_FM_ROLE_MENU_PERM>();
                List<T_FM_ROLE_MENU_PERM_BTN> saveBtns = new List<T_FM_ROLE_MENU_PERM_BTN>();

                List<T_FM_ROLE_DEPARTMENT> roleDepartments = new List<T_FM_ROLE_DEPARTMENT>();
                // Each department row is built from the nested keys, and OrgId must parse as a
                // Guid or the constructor throws before anything is written.
                foreach (OrgRuleDeptCheck item in role.DepartmentCheckedKeys)
                {
                    foreach (var dep in item.departmentCheckedKeys)
                    {
                        roleDepartments.Add(new T_FM_ROLE_DEPARTMENT { ROLE_ID = role.ID, DEPARTMENT_ID = dep, ORG_ID = new Guid(item.OrgId) });
                    }
                }

                //功能模块按钮字段权限
                if (role.CheckKeys.Count > 0)
                {
                    // Maps each "menu_perm" key to the ID that its button and column rows must use
                    // as ROLE_MENU_PERMISSION_ID: a new ID for a new permission row, or the ID of
                    // the stored row.
                    Dictionary<string, string> menuPermValInfos = new Dictionary<string, string>();
                    Guid newguid;
                    // Sorting by length puts the 36-character menu keys first, then the
                    // 73-character "menu_perm" keys, then four-segment keys of at least 111
                    // characters, so a parent key is in menuPermValInfos before any child looks it
                    // up; a child whose "menu_perm" key is not posted makes the dictionary lookup
                    // throw.
                    foreach (var checkKey in role.CheckKeys.OrderBy(x => x.Length))//菜单权限_表格字段id_按钮模块id
                    {
                        var permisionCodetem = checkKey;

                        //根节点
                        switch (permisionCodetem.Split('_').Count())
                        {
                            //菜单节点
                            case 1:
                                // A single segment is a bare menu. A row is queued only if no
                                // stored row has that MENU_ID at all, so an existing permission
                                // row of the same menu also counts as present.
                                plist.Add(new PermInfo { MENUID = permisionCodetem });
                                //处理现有的T_FM_ROLE_MENU_PERM
                                if (permlist != null)
                                {
                                    if (!permlist.Any(x => x.MENU_ID == new Guid(permisionCodetem)))
                                        saveMenus.Add(new T_FM_ROLE_MENU_PERM { ORG_ID = role.ORG_ID, ROLE_ID = role.ID, MENU_ID = new Guid(permisionCodetem) });
                                }
                                else//新增
                                    saveMenus.Add(new T_FM_ROLE_MENU_PERM { ORG_ID = role.ORG_ID, ROLE_ID = role.ID, MENU_ID = new Guid(permisionCodetem) });

                                break;
                            // 权限节点
                            case 2:
                                plist.Add(new PermInfo { MENUID = permisionCodetem.Split('_')[0], ID = permisionCodetem.Split('_')[1] });

                                //处理现有的T_FM_ROLE_MENU_PERM
                                //新增
                                newguid = Guid.NewGuid();
                                // A fresh Guid is made on every pass, but only the first one for a
                                // given key is kept, so repeated keys all map to one ID.
                                if (!menuPermValInfos.ContainsKey(permisionCodetem))
                                {
                                    menuPermValInfos.Add(permisionCodetem, newguid.ToString());
                                }
                                // When a matching row is already stored, no insert is queued and
                                // the dictionary entry is pointed at that row's ID, so new
                                // children link to the stored permission.
                                if (permlist != null)
                                {
                                    //修改
                                    if (!permlist.Any(x => x.MENU_ID == new Guid(permisionCodetem.Split('_')[0]) && x.PERMISSION_FORM_ID == new Guid(permisionCodetem.Split('_')[1])))
                                        savePerms.Add(new T_FM_ROLE_MENU_PERM { ID = newguid, ORG_ID = role.ORG_ID, ROLE_ID = role.ID, PERMISSION_FORM_ID = new Guid(permisionCodetem.Split('_')[1]), MENU_ID = new Guid(permisionCodetem.Split('_')[0]), IS_PERMISSION = true });
                                    else
                                        menuPermValInfos[permisionCodetem] = permlist.FirstOrDefault(x => x.MENU_ID == new Guid(permisionCodetem.Split('_')[0]) && x.PERMISSION_FORM_ID == new Guid(permisionCodetem.Split('_')[1])).ID.ToString();
                                }
                                else//新增
                                    savePerms.Add(new T_FM_ROLE_MENU_PERM { ID = newguid, ORG_ID = role.ORG_ID, ROLE_ID = role.ID, PERMISSION_FORM_ID = new Guid(permisionCodetem.Split('_')[1]), MENU_ID = new Guid(permisionCodetem.Split('_')[0]), IS_PERMISSION = true });
                                break;
                            //按钮和字段节点
                            case 4:
                                // Four segments read menu_perm_item_kind: kind "BTN" is a button,
                                // and any other kind is a column. Keys with three or more than
                                // four segments match no case and are ignored.
                                if (permisionCodetem.Split('_')[3] == "BTN")
                                {
                                    blist.Add(new BtnInfo { MENUID = permisionCodetem.Split('_')[0], PERMID = permisionCodetem.Split('_')[1], ID = permisionCodetem.Split('_')[2] });
                                    //处理现有的T_FM_ROLE_MENU_PERM_BTN
                                    if (btnlist.Count > 0)
                                    {
                                        // Presence is judged by menu and button only, so a button
                                        // already stored under the same menu is not added again,
                                        // even when the posted permission segment differs.
                                        if (!btnlist.Any(x => x.MENU_ID == new Guid(permisionCodetem.Split('_')[0]) && x.BTN_ID == new Guid(permisionCodetem.Split('_')[2])))
                                            saveBtns.Add(new T_FM_ROLE_MENU_PERM_BTN { ROLE_MENU_PERMISSION_ID = new Guid(menuPermValInfos[permisionCodetem.Split('_')[0] + "_" + permisionCodetem.Split('_')[1]]), ORG_ID = role.ORG_ID, ROLE_ID = role.ID, MENU_ID = new Guid(permisionCodetem.Split('_')[0]), BTN_ID = new Guid(permisionCodetem.Split('_')[2]) });
                                    }
                                    else//新增
                                        saveBtns.Add(new T_FM_ROLE_MENU_PERM_BTN { ROLE_MENU_PERMISSION_ID = new Guid(menuPermValInfos[permisionCodetem.Split('_')[0] + "_" + permisionCodetem.Split('_')[1]]), ORG_ID = role.ORG_ID, ROLE_ID = role.ID, MENU_ID = new Guid(permisionCodetem.Split('_')[0]), BTN_ID = new Guid(permisionCodetem.Split('_')[2]) });
                                }
                                else
                                {
                                    clist.Add(new ColInfo { MENUID = permisionCodetem.Split('_')[0], PERMID = permisionCodetem.Split('_')[1], ID = permisionCodetem.Split('_')[2] });
                                    //处理现有的T_FM_ROLE_MENU_PERM_COL
                                    if (collist.Count > 0)
                                    {
                                        // Columns follow the same rule as buttons: a stored column
                                        // with the same menu and column ID stops the insert,
                                        // whatever its permission segment.
                                        if (!collist.Any(x => x.MENU_ID == new Guid(permisionCodetem.Split('_')[0]) && x.COLUMN_ID == new Guid(permisionCodetem.Split('_')[2])))
                                            saveColumns.Add(new T_FM_ROLE_MENU_PERM_COL { ROLE_MENU_PERMISSION_ID = new Guid(menuPermValInfos[permisionCodetem.Split('_')[0] + "_" + permisionCodetem.Split('_')[1]]), ORG_ID = role.ORG_ID, ROLE_ID = role.ID, MENU_ID = new Guid(permisionCodetem.Split('_')[0]), COLUMN_ID = new Guid(permisionCodetem.Split('_')[2]) });
                                    }
                                    else//新增
                                    {
                                        saveColumns.Add(new T_FM_ROLE_MENU_PERM_COL { ROLE_MENU_PERMISSION_ID = new Guid(menuPermValInfos[permisionCodetem.Split('_')[0] + "_" + permisionCodetem.Split('_')[1]]), ORG_ID = role.ORG_ID, ROLE_ID = role.ID, MENU_ID = new Guid(permisionCodetem.Split('_')[0]), COLUMN_ID = new Guid(permisionCodetem.Split('_')[2]) });
                                    }
                                }
                                break;
                        }
                    }
                    //权限
                    foreach (var item in permlist)
                    {
                        // Menu-only rows survive because both sides are null: a bare-menu key has
                        // a null ID, and a null PERMISSION_FORM_ID gives null here. The comparison
                        // is between strings, so a form ID is matched only in the lowercase,
                        // hyphenated form that Guid.ToString writes.
                        if (!plist.Any(x => new Guid(x.MENUID) == item.MENU_ID && x.ID == item.PERMISSION_FORM_ID?.ToString()))
                        {
                            deletePerms.Add(item.ID);
                        }
                    }
                    //字段
                    foreach (var col in collist)
                    {
                        // A stored column is kept when any posted four-segment key names the same
                        // menu and column; otherwise its ID is queued for deletion.
                        if (!clist.Any(x => new Guid(x.MENUID) == col.MENU_ID && new Guid(x.ID) == col.COLUMN_ID))
                        {
                            deleteColumns.Add(col.ID);
                        }
                    }
                    //按钮
                    foreach (var btn in btnlist)
                    {
                        if (!blist.Any(x => new Guid(x.MENUID) == btn.MENU_ID && new Guid(x.ID) == btn.BTN_ID))
                        {
                            deleteBtns.Add(btn.ID);
                        }
                    }

                    // Column and button rows are removed before the permission rows they point to
                    // through ROLE_MENU_PERMISSION_ID, and new permission rows are added before
                    // the children that use their IDs.
                    UnifiedCommit(() =>
                    {
                        UpdateEntityNoCommit(role);
                        BantchDeleteEntityNoCommit<T_FM_ROLE_MENU_PERM_COL>((IEnumerable<Guid>)deleteColumns);
                        BantchDeleteEntityNoCommit<T_FM_ROLE_MENU_PERM_BTN>((IEnumerable<Guid>)deleteBtns);
                        BantchDeleteEntityNoCommit<T_FM_ROLE_MENU_PERM>((IEnumerable<Guid>)deletePerms);
                        // Menu-only rows have no ID set and go through BantchSaveEntityNoCommit,
                        // while the permission rows carry the IDs already handed to their
                        // children.
                        if (saveMenus != null && saveMenus.Any())
                            BantchSaveEntityNoCommit((IEnumerable<T_FM_ROLE_MENU_PERM>)saveMenus);
                        if (savePerms != null && savePerms.Any())
                            BantchAddEntityNoCommit((IEnumerable<T_FM_ROLE_MENU_PERM>)savePerms);
                        if (saveColumns != null && saveColumns.Any())
                            BantchAddEntityNoCommit((IEnumerable<T_FM_ROLE_MENU_PERM_COL>)saveColumns);
                        if (saveBtns != null && saveBtns.Any())
                            BantchAddEntityNoCommit((IEnumerable<T_FM_ROLE_MENU_PERM_BTN>)saveBtns);


                        /// 角色数据权限
                        DeleteEntityNoCommit<T_FM_ROLE_DEPARTMENT>(x => x.ROLE_ID == role.ID);
                        // Department rows are replaced wholesale: every stored row of the role is
                        // deleted just above, so an empty DepartmentCheckedKeys leaves the role
                        // with none.
                        if (roleDepartments.Any())
                            BantchAddEntityNoCommit<T_FM_ROLE_DEPARTMENT>(roleDepartments);
                    }
                    );
                }
                else
                {
                    // With no CheckKeys posted, every stored permission, button and column row of
                    // the role is deleted, while the role itself is still updated and its
                    // departments still replaced.
                    if (permlist.Count > 0)
                    {
                        deletePerms.AddRange(permlist.Select(x=>x.ID).ToList());
                    }
                    if (btnlist.Count > 0)
                    {
                        deleteBtns.AddRange(btnlist.Select(x=>x.ID).ToList());
                    }
                    if (collist.Count > 0)
                    {
                        deleteColumns.AddRange(collist.Select(x => x.ID).ToList());
                    }
                    UnifiedCommit(() =>
                    {
                        UpdateEntityNoCommit(role);
                        BantchDeleteEntityNoCommit<T_FM_ROLE_MENU_PERM_COL>((IEnumerable<Guid>)deleteColumns);
                        BantchDeleteEntityNoCommit<T_FM_ROLE_MENU_PERM_BTN>((IEnumerable<Guid>)deleteBtns);
                        BantchDeleteEntityNoCommit<T_FM_ROLE_MENU_PERM>((IEnumerable<Guid>)deletePerms);

                        /// 角色数据权限
                        DeleteEntityNoCommit<T_FM_ROLE_DEPARTMENT>(x => x.ROLE_ID == role.ID);
                        if (roleDepartments.Any())
                            BantchAddEntityNoCommit<T_FM_ROLE_DEPARTMENT>(roleDepartments);
                    }
                    );
                }

                // True only means that UnifiedCommit returned without throwing; no counts of added
                // or deleted rows are reported.
                return true;
            });
        }
    }
}
