/*
 * Serves metadata and messaging endpoints under api/PF/Extend. The enum actions pass a name to
 * DataHelper and return what it finds. The entity actions use reflection to list entity classes
 * from NORNEZA.dll and NORNEZA.Infrastructure.Core.dll and the properties of one entity, then
 * filter and page those lists in memory. EntityField reuses GetTableField to expand navigation
 * properties one level per request, carrying a dotted path prefix down the tree. The messaging
 * actions pick connected websocket clients by user id and pass them to IFMNotificatoinService.
 * Each action runs its body through SafeExecute or SafeGetPagedData from CommonApiController.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using NORNEZA.BaseData.Domain.ApiModel.EX;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Enums;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Api.Filter;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.FM;
using Newtonsoft.Json;

namespace NORNEZA.PF.WebApi.Controllers.Api.EX
{
    /// <summary>
    /// 扩展 控制器
    /// </summary>
    [Route("api/PF/Extend")]
    public class ExtendController : CommonApiController
    {
        #region 枚举

        /// <summary>
        /// 枚举值获取枚举类型名称
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("Enum")]
        public JsonActionResult<string> Enum(string name)
        {
            // Passes the caller's name straight to DataHelper; no check is made here for a null or
            // empty name.
            return SafeExecute<string>(() =>
            {
                return DataHelper.EnumToString(name);
            });
        }

        /// <summary>
        /// 根据枚举名称获取枚举key value
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("GetEnum")]
        public JsonActionResult<object> GetEnum(string name)
        {
            return SafeExecute<object>(() =>
            {
                return DataHelper.GetEnum(name);
            });
        }


        /// <summary>
        /// 获取所有的枚举
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("GetAllEnum")]
        public JsonActionResult<IEnumerable<EnumInfo>> GetAllEnum()
        {
            return SafeExecute<IEnumerable<EnumInfo>>(() =>
            {
                return DataHelper.GetAllEnums();
            });
        }
        #endregion

        #region 实体信息

        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("EntityOrderPaged")]
        public PagedActionResult<EntityModel> EntityOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {

            // The lambda fills ret in place. Returning early leaves ret without data.
            return SafeGetPagedData<EntityModel>(ret =>
            {

                // Resolved once per request and used inside the loop to look up each entity's
                // module type.
                var pfFormService = ServiceLocator.Instance.GetService<IPFFormService>();

                //按版本优先级来获取文件List（实体与框架编译在同一个库 NORNEZA.dll 中）
                string[] files = System.IO.Directory.GetFiles(AppContext.BaseDirectory, "NORNEZA.dll");
                // The search pattern is a literal file name and the search covers only the base
                // directory, so each array holds at most one path.
                var files1 = System.IO.Directory.GetFiles(AppContext.BaseDirectory, "NORNEZA.Infrastructure.Core.dll");
                if (files == null)
                {
                    files = files1;
                }
                else if (files1 != null)
                {
                    var files2 = files.ToList();
                    files2.AddRange(files1);
                    files = files2.ToArray();
                }
                // Stops when neither assembly file exists in the base directory.
                if (files?.Any() != true) return;



                var datas = new List<EntityModel>();
                foreach (var file in files)
                {
                    // LoadFrom loads the assembly from disk; types from it are then examined
                    // through ExportedTypes, which lists only publicly visible types.
                    var assembly = System.Reflection.Assembly.LoadFrom(file);
                    if (assembly == null)
                    {
                        continue;
                    }
                    var types = assembly.ExportedTypes;
                    foreach (var type in types)
                    {
                        var baseType = type.BaseType;
                        // Only direct subclasses match. A class that derives from a subclass of
                        // MesEntityBase is not listed.
                        if (baseType == typeof(MesEntityBase) || (baseType == typeof(MesTreeEntityBase)))
                        {
                            var model = new EntityModel();
                            var entityName = type.Name;
                            model.EntityName = entityName;
                            model.Label = type.Name;

                            // Passing false ignores inherited attributes. The first
                            // DescriptionAttribute replaces the default label, which is the class
                            // name.
                            var descriptionAttributes = type.GetCustomAttributes(typeof(DescriptionAttribute), false);
                            //判断备注是否存在
                            if (descriptionAttributes != null && descriptionAttributes.Any())
                            {
                                var attr = descriptionAttributes[0] as DescriptionAttribute;
                                model.Label = attr.Description;
                            }
                            // The module type comes from the form service by entity name and is
                            // stored as its integer value.
                            model.ModuleType = (int)pfFormService.GetModelTypeByName(entityName);
                            datas.Add(model);
                        }
                    }
                }

                // Starting from an always-true predicate lets the client's FilterGroup be combined
                // with And even when the group adds no conditions.
                Expression<Func<EntityModel, bool>> filters = t => true;
                filters = filters.And(FilterHelper.GetExpression<EntityModel>(pageFilter.FilterGroup));

                // Filtering happens in memory after every entity type has been collected, then
                // results are sorted by EntityName so paging is stable.
                var results = datas.Where(filters.Compile()).OrderBy(t => t.EntityName).ToList();
                // TotalCount is taken before paging. For example, 45 matches with Start 20 and
                // Limit 10 give TotalCount 45 and items 21 to 30.
                ret.TotalCount = results.Count();
                ret.Data = results.Skip(pageFilter.Start).Take(pageFilter.Limit).ToArray();

            });

        }

        /// <summary>
        /// 获取表字段列表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("EntityFieldOrderPaged")]
        public PagedActionResult<EntityFieldModel> EntityFieldOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {

            return SafeGetPagedData<EntityFieldModel>(ret =>
            {


                // Keyword carries the entity name; an empty or unknown name yields an empty list
                // and TotalCount 0.
                var results = GetTableField(pageFilter);
                ret.TotalCount = results.Count();
                ret.Data = results.Skip(pageFilter.Start).Take(pageFilter.Limit).ToArray();

            });

        }

        /// <summary>
        /// Lists the public properties of the entity named by Keyword, applies FilterGroup in
        /// memory, and sorts by Field. A non-empty parentName prefixes both ID and NavField, so
        /// nested nodes carry their full path.
        /// </summary>
        private List<EntityFieldModel> GetTableField(KeywordPageFilter pageFilter, string parentName = "")
        {

            var datas = new List<EntityFieldModel>();
            if (string.IsNullOrEmpty(pageFilter.Keyword)) return datas;
            // DataHelper maps the name to a type; if no type matches, the method returns an empty
            // list.
            var entityType = DataHelper.GetTypeByEntityName(pageFilter.Keyword);
            if (entityType == null) return datas;

            var properties = entityType.GetProperties();
            foreach (var propery in properties)
            {
                var perpertyType = propery.PropertyType;
                var model = new EntityFieldModel();
                // ID joins property and type name. For a property Customer of type Person under
                // parentName "Order", ID becomes "Order.Customer.Person" and NavField becomes
                // "Order.Customer".
                model.ID = $"{propery.Name}.{perpertyType.Name}";
                model.Field = propery.Name;
                model.NavField = propery.Name;
                if (!string.IsNullOrEmpty(parentName))
                {
                    model.ID = $"{parentName}.{model.ID}";
                    model.NavField = $"{parentName}.{model.NavField}";
                }
                model.FieldTypeName = perpertyType.Name;
                model.Label = model.Field;
                var descriptionAttributes = propery.GetCustomAttributes(typeof(DescriptionAttribute), false);
                //判断备注是否存在
                if (descriptionAttributes != null && descriptionAttributes.Any())
                {
                    var attr = descriptionAttributes[0] as DescriptionAttribute;
                    model.Label = attr.Description;
                }
                // FieldType is 1 when the name starts with VIR_ or VIRTUAL_ (any case), or when it
                // contains a lowercase letter. A name such as "CODE" passes this test unchanged
                // and keeps its default.
                if (model.Field.StartsWith("VIR_", StringComparison.OrdinalIgnoreCase) || model.Field.StartsWith("VIRTUAL_", StringComparison.OrdinalIgnoreCase)
                    || model.Field.ToUpper() != model.Field)
                    model.FieldType = 1;
                //获取枚举类型
                if (perpertyType.IsGenericType)
                {
                    // Only the first generic argument is used, both for the display name and for
                    // the entity check.
                    var itemType = perpertyType.GetGenericArguments();
                    Type itemt = null;
                    if (itemType != null && itemType.Any())
                        itemt = itemType[0];

                    var typeDefinition = perpertyType.GetGenericTypeDefinition();
                    // Generic definition names end in a backtick and arity, so "List`1" becomes
                    // "List" and "Nullable`1" becomes "Nullable". Nullable<Int32> is shown as
                    // "Int32 ?" and List<Person> as "List<Person>".
                    var typeName = typeDefinition.Name.Substring(0, typeDefinition.Name.Length - 2);
                    if (typeName.Contains("Nullable"))
                        model.FieldTypeName = itemt.Name + " ?";
                    else
                        model.FieldTypeName = typeName + "<" + itemt.Name + ">";

                    // A collection of a class that derives directly from an entity base is marked
                    // FieldType 2, which overrides the 1 set above.
                    if (itemt.IsClass)
                    {
                        var itemBaseType = itemt.BaseType;
                        if (itemBaseType == typeof(MesEntityBase) || (itemBaseType == typeof(MesTreeEntityBase)))
                        {
                            model.FieldEntityName = itemt.Name;
                            model.FieldType = 2;
                        }
                    }


                }
                else if (perpertyType.IsClass)
                {

                    var basetype = perpertyType.BaseType;
                    if (basetype == typeof(MesEntityBase) || (basetype == typeof(MesTreeEntityBase)))
                    {
                        model.FieldEntityName = perpertyType.Name;
                        model.FieldType = 2;
                    }
                }
                // FieldInfo is built from segments that each end with ";". For an enum attribute
                // with EnumName "X" plus a unique attribute, the result is "枚举:X;字段唯一".
                var txt = new StringBuilder();
                var desAttr = propery.GetCustomAttributes(typeof(EnumNameAttribute), false);
                if (desAttr != null && desAttr.Any())
                {
                    var attr = desAttr[0] as EnumNameAttribute;
                    txt.Append("枚举:" + attr.EnumName);
                    txt.Append(";");
                }
                desAttr = propery.GetCustomAttributes(typeof(CUniqueAttribute), false);
                if (desAttr != null && desAttr.Any())
                {
                    txt.Append($"字段唯一");
                    txt.Append(";");
                }
                desAttr = propery.GetCustomAttributes(typeof(CodeRuleAttribute), false);
                if (desAttr != null && desAttr.Any())
                {
                    var attr = desAttr[0] as CodeRuleAttribute;
                    if (attr.CodeRuleTypes != null && attr.CodeRuleTypes.Any())
                    {
                        txt.Append($"编码类型:");

                        foreach (var crtype in attr.CodeRuleTypes)
                            txt.Append($"{System.Enum.GetName(typeof(PFCodeRuleType), crtype)}({crtype}),");

                        txt.Append(";");

                    }


                }
                if (txt.Length > 0)
                {
                    // Dropping one character removes the final ";" appended after the last
                    // segment.
                    txt.Length--;
                    model.FieldInfo = txt.ToString();
                }

                datas.Add(model);
            }

            //获取符合条件的数据
            Expression<Func<EntityFieldModel, bool>> filters = t => true;
            filters = filters.And(FilterHelper.GetExpression<EntityFieldModel>(pageFilter.FilterGroup));

            // Runs the client's filter against the built models, so rules can target any
            // EntityFieldModel member, including FieldType and Label.
            var results = datas.Where(filters.Compile()).OrderBy(t => t.Field).ToList();

            return results;
        }
        /// <summary>
        /// 获取树形表字段列表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("TreeEntityField")]
        public PagedActionResult<EntityFieldModel> TreeEntityField([FromBody] KeywordPageFilter pageFilter)
        {

            // Returns two fixed pseudo-fields for tree entities, Level and IsLeaf, labelled in
            // Chinese. Their IDs are new GUIDs on every call, so they differ between requests.
            return SafeGetPagedData<EntityFieldModel>(result =>
            {
                var datas = new List<EntityFieldModel>();
                var dic = new Dictionary<string, string>();
                dic.Add("层级", "Level");
                dic.Add("是否叶子", "IsLeaf");
                foreach (var key in dic.Keys)
                {
                    var entityFieldModel = new EntityFieldModel()
                    {
                        NavField = dic[key],
                        Label = key,
                        FIELD_TYPE = 0,
                        ID = Guid.NewGuid().ToString(),
                    };

                    datas.Add(entityFieldModel);
                }

                // Paging is applied to the two entries; TotalCount stays at the unpaged count of
                // 2.
                result.Data = datas.Skip(pageFilter.Start).Take(pageFilter.Limit).ToList();
                result.TotalCount = datas.Count;

            });
        }

        /// <summary>
        /// 获取节点
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("EntityField")]
        public JsonActionResult<IEnumerable<TreeNode<EntityFieldModel>>> EntityField([FromBody] KeywordPageFilter pageFilter)
        {

            // Loads one level of a field tree per call. The first call has no PARENT_ID rule and
            // Keyword names a form. Later calls send a PARENT_ID rule holding a dotted path whose
            // last segment is the entity type to expand.
            return SafeExecute<IEnumerable<TreeNode<EntityFieldModel>>>(() =>
            {

                var datas = new List<TreeNode<EntityFieldModel>>();

                if (string.IsNullOrEmpty(pageFilter.Keyword)) return datas;
                string parentName = "";
                var parentIdFilter = pageFilter.FilterGroup.Rules.FirstOrDefault(x => x.Field == "PARENT_ID");
                if (parentIdFilter == null)
                {
                    // The form is read through GetEntityByRedis with the caller's organization id.
                    // A missing form raises error "020015", and a form without TABLE_NAME raises
                    // "020016".
                    var formEntity = GetEntityByRedis<T_PF_FORM>(pageFilter.Keyword, pageFilter.GetOrgId());
                    if (formEntity == null) ThrowError("020015");
                    if (string.IsNullOrEmpty(formEntity.TABLE_NAME)) ThrowError("020016");

                    // From here on, Keyword holds the table name, which GetTableField treats as
                    // the entity name.
                    pageFilter.Keyword = formEntity.TABLE_NAME;

                }
                else
                {
                    // For a value such as "Customer.Person", Keyword becomes "Person" and
                    // parentName becomes "Customer". The child fields then get IDs like
                    // "Customer.Name.String" and NavFields like "Customer.Name".
                    var navField = parentIdFilter.Value.ToString().Split('.');
                    pageFilter.Keyword = navField[navField.Length - 1];

                    parentName = String.Join<string>('.', navField.Take(navField.Length-1));
                    parentName = parentName.Trim('.');
                    //清掉PARENT的Rule
                    pageFilter.FilterGroup.Rules.Clear();
                }

                var results = GetTableField(pageFilter, parentName);
                
                foreach (var item in results)
                {

                    item.FIELD_TYPE = 1;
                    var node = new TreeNode<EntityFieldModel>();
                    node.Node = item;
                    node.IsLeaf = true;
                    node.Level = 0;

                    // Virtual fields and entity or entity-collection fields are left expandable;
                    // other fields are leaves.
                    if (item.FieldType == 2 || item.FieldType == 1)
                    {
                        node.IsLeaf = false;
                    }
                    datas.Add(node);
                }


                return datas;

            });

        }
        #endregion

        #region 消息发送

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("SendInfo")]
        public JsonActionResult<bool> SendInfo([FromBody] SendNotificationModel model)
        {

            return SafeExecute<bool>(() =>
            {
                List<WebSocketClientInfo> list = null;
                // With no UserId, list stays null and the service receives null instead of a
                // client list.
                if (model.UserId != null)
                {
                    // A user may have several open connections; all of them are passed on.
                    list = WebSocketServiceHelper.ClintInfos.Where(t => t.UserId == model.UserId).ToList();
                }

                // The service is resolved through ServiceLocator at call time instead of being
                // injected.
                var notificationService = ServiceLocator.Instance.GetService<IFMNotificatoinService>();
                notificationService.SendNotification(model,list);

                return true;

            });
        }

        /// <summary>
        /// Sends an alarm notification to the connected clients of every user in UserIds.
        /// </summary>
        [HttpPost]
        [Route("SendAlarmInfo")]
        public JsonActionResult<bool> SendAlarmInfo([FromBody] SendNotificationModel model)
        {

            return SafeExecute<bool>(() =>
            {
                List<WebSocketClientInfo> list = null;
                if (model.UserIds.Count > 0)
                {
                    // A client without a UserId is compared as Guid.Empty, so it matches only if
                    // UserIds contains Guid.Empty. The result is then de-duplicated by UserId.
                    list = WebSocketServiceHelper.ClintInfos.Where(t => model.UserIds.Contains( t.UserId.HasValue?t.UserId.Value:Guid.Empty)).Distinct(x => x.UserId).ToList();
                }

                var notificationService = ServiceLocator.Instance.GetService<IFMNotificatoinService>();
                // When UserIds is empty, list stays null and is passed to the service as null.
                notificationService.SendAlarmNotification(model, list);

                return true;

            });
        }
        #endregion

    }
}
