/*
 * Exposes HTTP endpoints for page-edit configurations: listing and fetching them, saving and
 * deleting them with their dependent rows, assembling the full edit-page model for a form, and
 * reading and saving each user's hidden and customised edit columns. Writes and deletes that touch
 * several tables are batched inside UnifiedCommit, and the add, save and delete endpoints also
 * call IPFFormService.CreateFormConfigVersion. GetEditPageConfigInfo builds its model by calling
 * DoGetEditPageInfo on the chosen top-level page edit, then walking its child page edits
 * recursively. The two user-custom-config endpoints share one Redis key format: the read caches
 * under it and the save deletes it, so the next read rebuilds from stored data.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.PF.WebApi;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.IServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Services;
using NORNEZA.BaseData;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// Every action routes under api/PF/PageEdit, and the class passes T_PF_PAGE_EDIT to its
    /// AuthorizeApiController base.
    /// </summary>
    [Route("api/PF/PageEdit")]
    [RootOrg]
    public class PageEditController : AuthorizeApiController<T_PF_PAGE_EDIT>
    {
        /// <summary>
        /// Returns the page edits matching the keyword filter through the base WitEntities helper,
        /// with no extra predicate.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_EDIT>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// Same query as Entities, but runs the base GetOrderEntities helper inside SafeExecute so
        /// the result follows the filter's sort settings.
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_EDIT>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return SafeExecute<IEnumerable<T_PF_PAGE_EDIT>>(() => GetOrderEntities(null, filter), 0);
        }

        /// <summary>
        /// Paged list of page edits from the base WitPaged helper, with no extra predicate.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PAGE_EDIT> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// Paged list that follows the filter's sort order, through the base WitOrderPaged helper.
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PAGE_EDIT> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 保存单页配置实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_PAGE_EDIT entity)
        {
            // The stored record is read first only to tell an existing page edit from a new one,
            // because column generation happens only for new ones.
            return SafeExecute(() =>
            {
                T_PF_PAGE_EDIT pageEdit = GetEntity<T_PF_PAGE_EDIT>(i => i.ID == entity.ID);
                // Stays empty for existing page edits, so the batch add inside the commit is
                // skipped for them.
                List<T_PF_EDIT_COLUMN> editColumns = new List<T_PF_EDIT_COLUMN>();
                if (pageEdit == null)
                {
                    // With no EDIT_NAME there is nothing to reflect over, so a new page edit is
                    // saved without columns.
                    if (!string.IsNullOrEmpty(entity.EDIT_NAME))
                    {
                        // One T_PF_EDIT_COLUMN is produced per field descriptor that DataHelper
                        // returns for the named entity type.
                        var FieldNames = DataHelper.EntityFieldList(entity.EDIT_NAME);//字段描述来自于Description特性
                        foreach (var item in FieldNames)
                        {
                            T_PF_EDIT_COLUMN column = new T_PF_EDIT_COLUMN();
                            column.ORG_ID = entity.ORG_ID;
                            column.IS_CUSTOM = item.IsCustom;
                            column.IS_DEFAULT = item.IsDefault;
                            // A field's IsDefault flag drives three settings at once: IS_DEFAULT,
                            // IS_TABLE_COLUMN and EDITABLE. A default field therefore starts as a
                            // table column that can be edited.
                            column.IS_TABLE_COLUMN = item.IsDefault;
                            column.EDITABLE = item.IsDefault;
                            column.FIELD_NAME = item.FileName;
                            column.LABEL = item.Description;//编辑列的页面显示文字
                            column.ENUM = item.EnumName;//类型枚举名称
                            column.REQUIRED = item.IsRequired;
                            // Each generated column points at the incoming entity's ID and gets a
                            // fresh GUID of its own.
                            column.PAGE_EDIT_ID = entity.ID;
                            column.ID = Guid.NewGuid();
                            column.CONTROL_TYPE = item.ControlType;
                            column.IS_COPY = item.IsCopy;
                            column.TYPE_NAME = item.TypeName;
                            editColumns.Add(column);
                        }
                    }
                }
                // The page edit and its generated columns are staged together and committed as one
                // unit. The incoming entity goes through UpdateEntityNoCommit whether or not a
                // stored record was found.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (editColumns.Count > 0)
                    {
                        BantchAddEntityNoCommit(editColumns);
                    }
                });
                // The form config version is created only after the commit returns, so it runs
                // once the page edit and its columns have been written.
                IPFFormService ipfFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                ipfFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.PageEditInto, entity.ID.ToString());
                return true;
            });
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Unlike Update, the config version is created before the rows are removed. The same
            // id string is then parsed with new Guid, which throws on a malformed value.
            return SafeExecute(() =>
            {
                IPFFormService ipfFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                ipfFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.PageEditInto, id);
                List<Guid> ids = new List<Guid>();
                ids.Add(new Guid(id));
                DoDelete(ids);
                return true;
            });
        }

        /// <summary>
        /// 执行删除实体
        /// </summary>
        /// <param name="ids"></param>
        private void DoDelete(List<Guid> ids)
        {
            // Dependent rows are removed before the page edit itself: edit columns, panels, the
            // user hidden and custom columns (reached through their parent's PAGE_EDIT_ID), and
            // then the user edit configs that those columns hang from.
            DeleteEntity<T_PF_EDIT_COLUMN>(t => ids.Contains(t.PAGE_EDIT_ID));
            DeleteEntity<T_PF_PAGE_EDIT_PANEL>(t => ids.Contains(t.PAGE_EDIT_ID));
            DeleteEntity<T_FM_USER_C_C_EDIT_H_COL>(t => ids.Contains(t.Nav_UserCCEdit.PAGE_EDIT_ID));
            DeleteEntity<T_FM_USER_C_C_EDIT_COL>(t => ids.Contains(t.Nav_UserCCEdit.PAGE_EDIT_ID));
            DeleteEntity<T_FM_USER_C_C_EDIT>(t => ids.Contains(t.PAGE_EDIT_ID));
            // The page edit rows go last, after everything that references them by PAGE_EDIT_ID.
            DeleteEntity<T_PF_PAGE_EDIT>(t => ids.Contains(t.ID));
        }

        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                // The raw comma-separated string is passed to CreateFormConfigVersion unchanged,
                // before any splitting or parsing.
                IPFFormService ipfFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                ipfFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.PageEditInto, ids);
                // Empty segments are dropped, so "a,,b" yields two GUIDs. A null or empty string
                // gives a null list, and no rows are deleted.
                List<Guid> idList = string.IsNullOrEmpty(ids) ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (idList != null && idList.Count > 0)
                    DoDelete(idList);
                return true;
            });
        }

        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PAGE_EDIT> Get([FromBody]KeywordFilter filter)
        {
            // Single page edit chosen by the keyword filter through the base WitEntity helper.
            return WitEntity(null, filter);
        }

        /// <summary>
        /// 获取单页编辑关联信息
        /// </summary>
        /// <param name="formId"></param>
        /// <param name="parentId"></param>
        private void DoGetEditPageInfoByParentId(Guid formId, Guid parentId, EditPageDetailModel parentPageDetailModel, EditPageModel editPageModel, Guid orgId)
        {
            // Children are read for the given org only and ordered by NUM ascending, so siblings
            // keep their configured order.
            BaseFilter baseFilter = new BaseFilter();
            baseFilter.Sort = "NUM";
            baseFilter.Order = DbOrder.ASC;
            baseFilter.OrgType = FilterOrgTypeEnum.CurrOrg;
            baseFilter.OrgId = orgId;
            List<T_PF_PAGE_EDIT> subPageEdits = GetOrderEntities<T_PF_PAGE_EDIT>(t => t.PAGE_FORM_ID == formId && t.PARENT_ID == parentId, baseFilter).ToList();
            // A page edit with no children is a leaf, and the recursion stops here.
            if (subPageEdits.Count > 0)
            {
                // Top-level calls pass a null parent, so HasChildren is only set on detail models
                // that already exist.
                if (parentPageDetailModel != null)
                    parentPageDetailModel.HasChildren = true;
                subPageEdits.ForEach(t =>
                {
                    EditPageDetailModel pageDetailModel = DoGetEditPageInfo(t);
                    pageDetailModel.Nav_ParentPageDetailModel = parentPageDetailModel;
                    if (parentPageDetailModel != null)
                    {
                        parentPageDetailModel.Nav_SubPageEdits.Add(pageDetailModel);
                        // The child starts from its parent's dotted navigation path before its own
                        // property is appended.
                        pageDetailModel.NavFields = parentPageDetailModel.NavFields;
                    }
                    if (!string.IsNullOrEmpty(pageDetailModel.NavFields)) pageDetailModel.NavFields += ".";
                    // Builds the dotted navigation path. For example, a parent path "Nav_A" and a
                    // child NAV_PROPERTY "Nav_B" give "Nav_A.Nav_B", while a direct child of the
                    // root has no parent path and gets just "Nav_B".
                    pageDetailModel.NavFields += t.NAV_PROPERTY;
                    // Recursion comes before the flat-list add, so editPageModel.Nav_SubPageEdits
                    // gets each node's descendants ahead of the node itself. Every node is also
                    // nested under its parent's Nav_SubPageEdits.
                    DoGetEditPageInfoByParentId(formId, t.ID, pageDetailModel, editPageModel, orgId);
                    editPageModel.Nav_SubPageEdits.Add(pageDetailModel);
                });
            }
        }

        /// <summary>
        /// 获取单页编辑配置信息
        /// </summary>
        /// <param name="pageEdit"></param>
        /// <returns></returns>
        private EditPageDetailModel DoGetEditPageInfo(T_PF_PAGE_EDIT pageEdit)
        {
            // Gathers everything the client needs to render one page edit: its columns with
            // filters and fill maps, buttons, panels, and any columns added by an enabled
            // parameter scheme.
            EditPageDetailModel pageDetailModel = new EditPageDetailModel();
            BaseFilter baseFilter = new BaseFilter();
            baseFilter.Sort = "NUM";
            baseFilter.Order = DbOrder.ASC;
            baseFilter.OrgType = FilterOrgTypeEnum.CurrOrg;
            baseFilter.OrgId = pageEdit.ORG_ID;
            // Only non-custom columns are loaded, read from the Redis-backed store under the page
            // edit's ID and ordered by NUM.
            List<T_PF_EDIT_COLUMN> columns = GetEntitiesByRedis<T_PF_EDIT_COLUMN>(t => t.IS_CUSTOM == false, baseFilter, pageEdit.ID.ToString()).ToList();
            List<T_PF_EDIT_COLUMN_FILL_MAP> fillMaps = new List<T_PF_EDIT_COLUMN_FILL_MAP>();
            List<T_PF_EDIT_COLUMN_FILTER> filters = GetEntitiesByRedis<T_PF_EDIT_COLUMN_FILTER>(null, new BaseFilter(pageEdit.ORG_ID), pageEdit.ID.ToString());
            List<T_PF_EDIT_COLUMN_FILL_MAP> fillMapsList = GetEntitiesByRedis<T_PF_EDIT_COLUMN_FILL_MAP>(null, new BaseFilter(pageEdit.ORG_ID), pageEdit.ID.ToString());

            // Filters and fill maps are attached to columns only when there are columns and at
            // least one of the two lists has entries. Otherwise Nav_Filters and Nav_FillMaps are
            // left untouched.
            if (columns.Any() && (filters.Any() || fillMapsList.Any()))
            {
                foreach (T_PF_EDIT_COLUMN col in columns)
                {
                    col.Nav_Filters = filters.Where(i => i.EDIT_COLUMN_ID == col.ID).ToList();
                    col.Nav_FillMaps = fillMapsList.Where(i => i.EDIT_COLUMN_ID == col.ID).ToList();
                }
            }
            // Fill-map details are loaded for every fill map, one lookup per map keyed by the
            // map's own ID, even when no column was linked to it.
            foreach (var item in fillMapsList)
            {
                item.Nav_Details = GetEntitiesByRedis<T_PF_EDIT_COLUMN_FILL_MAP_D>(null, new BaseFilter(pageEdit.ORG_ID), item.ID.ToString());
            }
            baseFilter = new BaseFilter(pageEdit.ORG_ID);
            // This filter, with IgnoreDataRule set, is used for the button lookup and again for
            // every parameter-scheme lookup below.
            baseFilter.IgnoreDataRule = true;
            List<T_PF_BTN> pageBtns = GetEntitiesByRedis<T_PF_BTN>(null, baseFilter, pageEdit.ID.ToString());
            // Buttons and panels come back unsorted from the store and are ordered by NUM here.
            pageBtns = pageBtns.OrderBy(t => t.NUM).ToList();
            List<T_PF_PAGE_EDIT_PANEL> pageEditPanels = GetEntitiesByRedis<T_PF_PAGE_EDIT_PANEL>(null, new BaseFilter(pageEdit.ORG_ID), pageEdit.ID.ToString());
            pageEditPanels = pageEditPanels.OrderBy(t => t.NUM).ToList();
            pageDetailModel.Nav_EditPanels = pageEditPanels;
            if (pageEdit.PARAM_SCHEME_ID != null)
            {
                List<T_PF_PARAM_SCHEME> paramSchemes = GetEntitiesByRedis<T_PF_PARAM_SCHEME>(baseFilter);
                // Only a scheme with ENABLE_STATUS 0 is used. If the ID matches a scheme with any
                // other status, paramScheme stays null and no parameter columns are added.
                T_PF_PARAM_SCHEME paramScheme = paramSchemes.FirstOrDefault(t => t.ID == pageEdit.PARAM_SCHEME_ID && t.ENABLE_STATUS == 0);
                List<T_PF_PARAM_SCHEME_DETAIL> paramSchemeDetails = GetEntitiesByRedis<T_PF_PARAM_SCHEME_DETAIL>(baseFilter);
                // A null scheme empties the detail list, so the item-linking loop below does
                // nothing.
                paramSchemeDetails = paramSchemeDetails.Where(i => paramScheme != null && i.PARAM_SCHEME_ID == paramScheme.ID).ToList();
                List<T_PF_PARAM_ITEM> paramItems = GetEntitiesByRedis<T_PF_PARAM_ITEM>(baseFilter);
                foreach (T_PF_PARAM_SCHEME_DETAIL schemeDetail in paramSchemeDetails)
                {
                    schemeDetail.Nav_ParamItem = paramItems.FirstOrDefault(i => i.ID == schemeDetail.PARAM_ITEM_ID);
                }

                // Parameter columns are built from the scheme's Nav_Details collection and require
                // it to be non-null and non-empty.
                if (paramScheme != null && paramScheme.Nav_Details != null && paramScheme.Nav_Details.Any())
                {
                    T_PF_PAGE_EDIT_PANEL panel = null;
                    // When the scheme asks for a panel, a synthetic panel labelled "实体参数" is
                    // appended with NUM 10000.
                    if (paramScheme.IS_PANEL_SHOW == true)
                    {
                        panel = new T_PF_PAGE_EDIT_PANEL
                        {
                            ORG_ID = pageEdit.ORG_ID,
                            PAGE_EDIT_ID = pageEdit.ID,
                            LABEL = "实体参数",
                            IS_DISPLAY = true,
                            NUM = 10000
                        };
                        pageDetailModel.Nav_EditPanels.Add(panel);
                    }
                    List<T_PF_PARAM_SCHEME_DETAIL> paramSchemeDetailList = paramScheme.Nav_Details.OrderBy(t => t.NUM).ToList();
                    foreach (var item in paramSchemeDetailList)
                    {
                        // A detail is skipped if it has no linked item, if the detail or its item
                        // is hidden, or if the item is disabled.
                        if (item.Nav_ParamItem == null || item.IS_SHOW == false || item.Nav_ParamItem.IS_SHOW == false || item.Nav_ParamItem.ENABLE_STATUS == EnableStatusEnum.Disabled)
                            continue;
                        // Synthetic columns take the detail's ID and a FIELD_NAME under
                        // "Nav_SysParams.". REQUIRED is on if the detail or the item requires it,
                        // and EDITABLE only if both allow it.
                        T_PF_EDIT_COLUMN column = new T_PF_EDIT_COLUMN()
                        {
                            ID = item.ID,
                            ORG_ID = pageEdit.ORG_ID,
                            PAGE_EDIT_ID = pageEdit.ID,
                            FIELD_NAME = "Nav_SysParams." + item.Nav_ParamItem.FIELD_NAME,
                            REQUIRED = item.REQUIRED || item.Nav_ParamItem.REQUIRED,
                            EDITABLE = item.EDITABLE && item.Nav_ParamItem.EDITABLE,
                            CASE = item.Nav_ParamItem.CASE,
                            DEFAULT_VALUE = item.Nav_ParamItem.DEFAULT_VALUE,
                            PROMPT_INFO = item.Nav_ParamItem.PROMPT_INFO,
                            CODE_RULE_TYPE = item.Nav_ParamItem.CODE_RULE_TYPE,
                            LABEL = item.Nav_ParamItem.LABEL,
                            CONTROL_TYPE = item.Nav_ParamItem.EDIT_CONTROL_TYPE,
                            ENUM = item.Nav_ParamItem.ENUM,
                            NUM = 10000 + (item.NUM > 0 ? item.NUM : item.Nav_ParamItem.NUM),
                            WIDTH = item.Nav_ParamItem.WIDTH
                        };
                        // Columns point at the synthetic panel only when one was created above.
                        if (panel != null)
                            column.PAGE_EDIT_PANEL_ID = panel.ID;
                        // The synthetic columns are appended after the stored columns and are
                        // never saved by this method.
                        columns.Add(column);
                    }
                }
            }
            pageDetailModel.Nav_PageEdit = pageEdit;
            pageDetailModel.Nav_Btns = pageBtns;
            pageDetailModel.Nav_Columns = columns;
            return pageDetailModel;
        }

        /// <summary>
        /// 获取单页编辑配置信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetEditPageConfigInfo")]
        public JsonActionResult<EditPageModel> GetEditPageConfigInfo([FromBody]KeywordFilter filter)
        {
            return SafeExecute<EditPageModel>(() =>
            {
                // The cache key joins the form code and org id, for example Keyword "F01" with org
                // g gives "PAGE_EDIT_F01_g".
                string redisKey = string.Format("PAGE_EDIT_{0}_{1}", filter.Keyword, filter.GetOrgId());
                bool redisFlag = true;
                string redisFlagStr = ConfigurationManager.AppSettings["RedisFormConfig"];
                // Caching is on unless the RedisFormConfig setting says otherwise. A value that is
                // not a boolean makes bool.Parse throw.
                if (!string.IsNullOrEmpty(redisFlagStr)) redisFlag = bool.Parse(redisFlagStr);
                // The cache is read only when Parameter1 carries no page-edit code. A
                // code-specific request always rebuilds.
                if (redisFlag && string.IsNullOrEmpty(filter.Parameter1))
                {
                    if (CsRedisManager.KeyExists(redisKey))
                        return CsRedisManager.StringGet<EditPageModel>(redisKey);
                }
                string code = filter.Parameter1;
                filter.OrgType = FilterOrgTypeEnum.CurrOrg;
                // The form is found by code. If none exists the method returns null and nothing is
                // cached.
                T_PF_FORM form = GetEntity<T_PF_FORM>(t => t.CODE == filter.Keyword, new BaseFilter(filter.OrgId));
                if (form == null)
                    return null;
                EditPageModel editPageModel = new EditPageModel();
                editPageModel.Nav_Form = form;
                // Only top-level page edits (PARENT_ID null) are candidates for the root of the
                // model.
                List<T_PF_PAGE_EDIT> pageEdits = GetEntitiesByRedis<T_PF_PAGE_EDIT>(i => i.PARENT_ID == null, new BaseFilter(filter.GetOrgId()), form.ID.ToString());
                if (!string.IsNullOrEmpty(code))
                    pageEdits = pageEdits.Where(i => i.CODE == code).ToList();
                // With no code the first top-level page edit is used. With a code, it is the first
                // whose CODE matches, or none.
                T_PF_PAGE_EDIT pageEdit = pageEdits.FirstOrDefault();
                if (pageEdit != null)
                {
                    EditPageDetailModel pageDetailModel = DoGetEditPageInfo(pageEdit);
                    editPageModel.Nav_PageEdit = pageDetailModel;
                    DoGetEditPageInfoByParentId(form.ID, pageEdit.ID, null, editPageModel, filter.GetOrgId());
                }
                // Only results built without a code are written to the cache, matching the read
                // condition above. A model that holds just the form, with no page edit, is cached
                // too.
                if (string.IsNullOrEmpty(code))
                    CsRedisManager.StringSet(redisKey, editPageModel);
                return editPageModel;
            });
        }

        [HttpPost]
        [Route("GetUserCustomConfigInfo")]
        public JsonActionResult<EditUserCustomInfoModel> GetUserCustomConfigInfo([FromBody]KeywordFilter filter)
        {
            return SafeExecute<EditUserCustomInfoModel>(() =>
            {
                // Keyword carries the page-edit ID and Parameter1 the user ID. If either fails to
                // parse as a GUID, null is returned before any cache or data access.
                Guid? pageEditId = filter.Keyword.ToGuid();
                Guid? UserId = filter.Parameter1.ToGuid();
                if (!pageEditId.HasValue || !UserId.HasValue) return null;
                // The two GUID strings are concatenated with no separator, giving
                // "USER_CUSTOM_CONFIG_{pageEdit}{user}_{org}". SaveUserCustomConfigInfo deletes a
                // key built the same way.
                string redisFlagKey = string.Format("USER_CUSTOM_CONFIG_{0}_{1}", pageEditId.ToString() + UserId.ToString(), filter.GetOrgId());
                bool redisFlag = true;
                string redisFlagStr = ConfigurationManager.AppSettings["RedisFormConfig"];
                if (!string.IsNullOrEmpty(redisFlagStr)) redisFlag = bool.Parse(redisFlagStr);
                // The setting gates only the cache read. The result is written back further down
                // in every case.
                if (redisFlag)
                {
                    if (CsRedisManager.KeyExists(redisFlagKey))
                        return CsRedisManager.GetClient().Get<EditUserCustomInfoModel>(redisFlagKey);
                }
                EditUserCustomInfoModel userCustomInfoModel = new EditUserCustomInfoModel();
                BaseFilter configFilter = new BaseFilter(filter.GetOrgId());
                // Only the first custom config stored for the user is used. Without one, an empty
                // model is cached and returned.
                List<T_FM_USER_CUSTOM_CONFIG> configs = GetEntitiesByRedis<T_FM_USER_CUSTOM_CONFIG>(null, configFilter, UserId.ToString());
                T_FM_USER_CUSTOM_CONFIG customConfig = configs.FirstOrDefault();
                if (customConfig != null)
                {
                    // The user's config for this specific page edit is looked up under the
                    // page-edit key and narrowed to this user's config.
                    List<T_FM_USER_C_C_EDIT> userCCEdits = GetEntitiesByRedis<T_FM_USER_C_C_EDIT>(t => t.USER_CUSTOM_CONFIG_ID == customConfig.ID, configFilter, pageEditId.ToString());
                    T_FM_USER_C_C_EDIT userCCEdit = userCCEdits.FirstOrDefault();
                    if (userCCEdit != null)
                    {
                        List<T_FM_USER_C_C_EDIT_H_COL> hiddenList = GetEntitiesByRedis<T_FM_USER_C_C_EDIT_H_COL>(null, configFilter, userCCEdit.ID.ToString());
                        // All edit columns of the page edit are loaded once, and hidden and custom
                        // entries are joined to them in memory by EDIT_COLUMN_ID. An entry whose
                        // column no longer exists gets a null Nav_EditColumn.
                        List<T_PF_EDIT_COLUMN> editColumns = GetEntitiesByRedis<T_PF_EDIT_COLUMN>(null, configFilter, pageEditId.ToString());
                        foreach (var item in hiddenList)
                        {
                            item.Nav_EditColumn = editColumns.FirstOrDefault(i => i.ID == item.EDIT_COLUMN_ID);
                        }
                        userCustomInfoModel.Nav_CustomHiddenEditCols = hiddenList;

                        filter.Sort = "NUM";
                        List<T_FM_USER_C_C_EDIT_COL> customCols = GetEntitiesByRedis<T_FM_USER_C_C_EDIT_COL>(null, configFilter, userCCEdit.ID.ToString());
                        foreach (var item in customCols)
                        {
                            item.Nav_EditColumn = editColumns.FirstOrDefault(i => i.ID == item.EDIT_COLUMN_ID);
                        }
                        userCustomInfoModel.Nav_CustomCols = customCols;
                    }
                }
                // Written regardless of the RedisFormConfig setting, and it overwrites any
                // existing entry.
                CsRedisManager.GetClient().Set(redisFlagKey, userCustomInfoModel);
                return userCustomInfoModel;
            });
        }

        /// <summary>
        /// 保存用户自定义配置信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("SaveUserCustomConfigInfo")]
        public JsonActionResult<bool> SaveUserCustomConfigInfo([FromBody] SaveEditUserCustomInfoModel model)
        {
            return SafeExecute<bool>(() =>
            {
                // A missing body returns false without touching storage.
                if (model == null) return false;
                // The user's config and the per-page-edit config are created on demand with
                // AddEntity, before the column diff runs and outside the UnifiedCommit below.
                T_FM_USER_CUSTOM_CONFIG customConfig = GetEntity<T_FM_USER_CUSTOM_CONFIG>(t => t.USER_ID == model.UserId);
                if (customConfig == null)
                {
                    customConfig = new T_FM_USER_CUSTOM_CONFIG();
                    customConfig.ORG_ID = model.OrgId;
                    customConfig.USER_ID = model.UserId;
                    AddEntity<T_FM_USER_CUSTOM_CONFIG>(customConfig);
                }
                List<Guid> deleteCustomHEditColIds = new List<Guid>();
                List<T_FM_USER_C_C_EDIT_H_COL> addHCols = new List<T_FM_USER_C_C_EDIT_H_COL>();
                List<Guid> deleteCustomEditColIds = new List<Guid>();
                List<T_FM_USER_C_C_EDIT_COL> saveCustomCols = new List<T_FM_USER_C_C_EDIT_COL>();
                T_FM_USER_C_C_EDIT customEdit = GetEntity<T_FM_USER_C_C_EDIT>(t => t.USER_CUSTOM_CONFIG_ID == customConfig.ID && t.PAGE_EDIT_ID == model.PageEditId);
                if (customEdit == null)
                {
                    customEdit = new T_FM_USER_C_C_EDIT();
                    customEdit.ORG_ID = model.OrgId;
                    customEdit.PAGE_EDIT_ID = model.PageEditId;
                    customEdit.USER_CUSTOM_CONFIG_ID = customConfig.ID;
                    AddEntity<T_FM_USER_C_C_EDIT>(customEdit);
                }
                //保存用户隐藏的列，对比传过来的Ids和当前已经保存的id信息，传过来的id没有，但数据库中已经保存了，就删除，剩下的就增加
                List<T_FM_USER_C_C_EDIT_H_COL> userCCEditHiddenCols = GetEntitiesByRedis<T_FM_USER_C_C_EDIT_H_COL>(null, new BaseFilter(model.OrgId), customEdit.ID.ToString()).ToList();
                ICollection<string> saveHiddenCols = model.HiddenEditColumnIds;
                if (userCCEditHiddenCols != null && userCCEditHiddenCols.Any())
                {
                    foreach (var hiddenCol in userCCEditHiddenCols)
                    {
                        // A stored row whose column ID is absent from the request is marked for
                        // deletion. A null request list deletes all of them. For example, stored
                        // {A,B} and incoming {B,C} delete the A row.
                        if (saveHiddenCols == null || !saveHiddenCols.Contains(hiddenCol.EDIT_COLUMN_ID.ToString()))
                            deleteCustomHEditColIds.Add(hiddenCol.ID);
                    }
                }
                if (saveHiddenCols != null && saveHiddenCols.Any())
                {
                    foreach (string item in saveHiddenCols)
                    {
                        // Incoming IDs not yet stored become new rows: C in the example above. The
                        // string match is exact, so IDs must arrive in the lowercase hyphenated
                        // form that Guid.ToString produces, and new Guid throws on a malformed
                        // one.
                        if (userCCEditHiddenCols == null || !userCCEditHiddenCols.Any(t => t.EDIT_COLUMN_ID.ToString() == item))
                        {
                            T_FM_USER_C_C_EDIT_H_COL userCustomCol = new T_FM_USER_C_C_EDIT_H_COL();
                            userCustomCol.ORG_ID = model.OrgId;
                            userCustomCol.USER_C_C_EDIT_ID = customEdit.ID;
                            userCustomCol.EDIT_COLUMN_ID = new Guid(item);
                            addHCols.Add(userCustomCol);
                        }
                    }
                }
                //保存用户的编辑列-start
                List<T_FM_USER_C_C_EDIT_COL> userCustomCols = GetEntities<T_FM_USER_C_C_EDIT_COL>(t => t.USER_C_C_EDIT_ID == customEdit.ID, new BaseFilter()).ToList();
                ICollection<T_FM_USER_C_C_EDIT_COL> saveEditCols = model.EditColumns;
                if (userCustomCols != null && userCustomCols.Any())
                {
                    foreach (T_FM_USER_C_C_EDIT_COL item in userCustomCols)
                    {
                        // Stored and incoming columns are matched by EDIT_COLUMN_ID. A stored
                        // column with no match is deleted, and a matched one takes the incoming
                        // LABEL and NUM and is saved again.
                        T_FM_USER_C_C_EDIT_COL saveEditCol = saveEditCols == null ? null : saveEditCols.FirstOrDefault(t => t.EDIT_COLUMN_ID == item.EDIT_COLUMN_ID);
                        if (saveEditCol == null)
                            deleteCustomEditColIds.Add(item.ID);
                        else
                        {
                            item.LABEL = saveEditCol.LABEL;
                            item.NUM = saveEditCol.NUM;
                            saveCustomCols.Add(item);
                        }
                    }
                }
                if (saveEditCols != null && saveEditCols.Any())
                {
                    foreach (T_FM_USER_C_C_EDIT_COL item in saveEditCols)
                    {
                        if (userCustomCols == null || !userCustomCols.Any(t => t.EDIT_COLUMN_ID == item.EDIT_COLUMN_ID))
                        {
                            T_FM_USER_C_C_EDIT_COL userCustomCol = new T_FM_USER_C_C_EDIT_COL();
                            // A new custom column copies the incoming object's values, then has
                            // its org and parent config overwritten so it always belongs to this
                            // user's page-edit config.
                            CopyUtils.CopyObject(userCustomCol, item);
                            userCustomCol.ORG_ID = model.OrgId;
                            userCustomCol.USER_C_C_EDIT_ID = customEdit.ID;
                            saveCustomCols.Add(userCustomCol);
                        }
                    }
                }
                //保存用户的编辑列-end
                UnifiedCommit(() =>
                {
                    if (addHCols.Any())
                        BantchAddEntityNoCommit<T_FM_USER_C_C_EDIT_H_COL>(addHCols);
                    if (saveCustomCols.Any())
                        BantchSaveEntityNoCommit<T_FM_USER_C_C_EDIT_COL>(saveCustomCols);
                    if (deleteCustomHEditColIds.Any())
                        DeleteEntityNoCommit<T_FM_USER_C_C_EDIT_H_COL>(t => deleteCustomHEditColIds.Contains(t.ID));
                    if (deleteCustomEditColIds.Any())
                        DeleteEntityNoCommit<T_FM_USER_C_C_EDIT_COL>(t => deleteCustomEditColIds.Contains(t.ID));
                });
                // Must be built exactly like the key in GetUserCustomConfigInfo. Deleting it
                // forces the next read to rebuild, but it only matches when model.OrgId equals the
                // org id that the read endpoint used.
                string redisFlagKey = string.Format("USER_CUSTOM_CONFIG_{0}_{1}", model.PageEditId.ToString() + model.UserId.ToString(), model.OrgId);
                CsRedisManager.KeyDelete(redisFlagKey);
                return true;
            });
        }
    }
}
