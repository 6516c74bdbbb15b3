/*
 * Lists the queryable scalar fields of an entity type and of its navigation paths, and creates
 * form configuration from entity types or copies it from another organization.
 * GetEntityFieldsByQueryFormId resolves a table name from the form when none is given, then relies
 * on GetEntityFieldsByTableName, which reflects over EfDbContext.EntityTypes. InitFormConfigByName
 * either hands matching forms to IPFFormService.CopyFormsToOrg or queues new form, table, column
 * and edit rows that are saved in one commit.
 */
using System.Reflection;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.EX;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;

namespace NORNEZA.BaseData.Services.Services.EX
{
    /// <summary>
    /// 实体操作服务：由实体类型列出可查询的字段
    /// </summary>
    public class EntityOperateService : DomainServiceBase, IEntityOperateService
    {
        private readonly ICommonService commonService;
        private readonly IPFFormService formService;

        public EntityOperateService(ICommonService commonService, IPFFormService formService)
        {
            this.commonService = commonService;
            this.formService = formService;
        }

        public IEnumerable<EntityFieldByQueryFieldModel> GetEntityFieldsByQueryFormId(Guid formId, string code, string mainTableName, string userId, List<string> expandFields, KeywordFilter filter)
        {
            // A given mainTableName wins. Otherwise the form's TABLE_NAME is used, and a missing
            // form throws.
            if (string.IsNullOrEmpty(mainTableName))
            {
                var form = commonService.GetEntity<T_PF_FORM>(t => t.ID == formId, null);
                if (form == null)
                    throw new BusinessException("无效表单");
                mainTableName = form.TABLE_NAME;
            }
            return GetEntityFieldsByTableName(userId, mainTableName, code, expandFields);
        }

        /// <summary>
        /// 主表的值字段，再加各导航（如 Nav_User 或 Nav_Order.Nav_User）实体的值字段；未知实体报错
        /// </summary>
        public IEnumerable<EntityFieldByQueryFieldModel> GetEntityFieldsByTableName(string userId, string tableName, string code, List<string> expandFields)
        {
            // Matched against the CLR type name, case-sensitively.
            var type = EfDbContext.EntityTypes.FirstOrDefault(t => t.Name == tableName);
            if (type == null)
                throw new BusinessException("无效实体：" + tableName);
            var fields = Fields(type, string.Empty, code).ToList();
            foreach (var path in expandFields ?? new List<string>())
            {
                var navType = type;
                // Each segment is looked up as a property of the previous type. A missing segment
                // makes navType null, and the path is skipped. Example: Nav_Order.Nav_User walks
                // to the Nav_User type, and its fields get a QUERY_NAME such as
                // Nav_Order.Nav_User.NAME.
                foreach (var name in path.Split('.', StringSplitOptions.RemoveEmptyEntries))
                    navType = navType?.GetProperty(name)?.PropertyType;
                // Only types that are themselves entity types are expanded. A collection
                // navigation has a collection type, which is not in EntityTypes, so it adds
                // nothing.
                if (navType != null && EfDbContext.EntityTypes.Contains(navType))
                    fields.AddRange(Fields(navType, path + ".", code));
            }
            return fields;
        }

        private static IEnumerable<EntityFieldByQueryFieldModel> Fields(Type type, string prefix, string code)
        {
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Properties of unlisted types, such as navigations, and properties marked
                // NotMapped are left out.
                var dataType = DataType(property.PropertyType);
                if (dataType == null || property.GetCustomAttribute<System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute>() != null)
                    continue;
                // ENUM_NAME uses the enum type itself even when the property is a nullable enum.
                var valueType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                yield return new EntityFieldByQueryFieldModel
                {
                    FIELD_NAME = property.Name,
                    QUERY_NAME = prefix + property.Name,
                    DATA_TYPE = dataType.Value,
                    ENUM_NAME = valueType.IsEnum ? valueType.Name : null,
                    CODE = code,
                };
            }
        }

        private static int? DataType(Type type)
        {
            // Nullable types are unwrapped, so int? and int get the same code. Any type not listed
            // returns null and is not a queryable field.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum) return 3;
            if (type == typeof(string)) return 0;
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)) return 1;
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)) return 2;
            if (type == typeof(DateTime)) return 4;
            if (type == typeof(bool)) return 5;
            if (type == typeof(Guid)) return 6;
            return null;
        }

        #region 按名称初始化表单配置

        /// <summary>
        /// 目标组织为 destOrgId，无则为 orgId。名称条件：contains、notContains 为逗号分隔的片段，
        /// 名称须含 contains 的某一片段（为空时不限）且不含 notContains 的任一片段。
        /// Entity：名称合条件、目标组织中尚无同编号表单的实体各生成表单、表格及其列（withEdit 时还有单页编辑及其编辑列）；
        /// SrcOrg：来源组织（srcOrgId，无则编号为 srcOrgCode 的组织）中编号合条件的表单连同配置复制到目标组织
        /// </summary>
        public void InitFormConfigByName(Guid orgId, string srcOrgCode, Guid? srcOrgId, PFInitFormConfigTypeEnum initType, Guid? destOrgId, string contains, string notContains, bool withEdit)
        {
            var targetOrgId = destOrgId ?? orgId;
            // Example: contains T_FM,T_PF with notContains LOG accepts T_FM_USER but rejects
            // T_FM_LOG and T_OP_TASK. The test is case-sensitive.
            var includes = (contains ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
            var excludes = (notContains ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
            bool Matches(string name) => (!includes.Any() || includes.Any(name.Contains)) && !excludes.Any(name.Contains);

            if (initType == PFInitFormConfigTypeEnum.SrcOrg)
            {
                // An explicit srcOrgId wins over srcOrgCode. The code lookup ignores organization
                // rules.
                var srcId = srcOrgId ?? commonService.GetEntity<T_FM_ORGANIZATION>(t => t.CODE == srcOrgCode, new BaseFilter { IgnoreOrgRule = true })?.ID
                    ?? throw new BusinessException("来源组织不存在：" + srcOrgCode);
                // Forms without a CODE never match. Nothing is copied when no form matches.
                var formIds = commonService.GetEntities<T_PF_FORM>(null, new BaseFilter(srcId), false).Where(t => t.CODE != null && Matches(t.CODE)).Select(t => t.ID).ToList();
                if (formIds.Any())
                    formService.CopyFormsToOrg(srcId, formIds, targetOrgId);
                return;
            }

            // Entity types whose name is already a form CODE in the target organization are
            // skipped, so a rerun adds forms only for new entities.
            var existing = new HashSet<string>(commonService.GetEntities<T_PF_FORM>(null, new BaseFilter(targetOrgId), false).Select(t => t.CODE));
            // Entity types are ordered by name, so forms are created in a stable order.
            foreach (var type in EfDbContext.EntityTypes.Where(t => Matches(t.Name) && !existing.Contains(t.Name)).OrderBy(t => t.Name))
            {
                // The label is the DescriptionAttribute text, or the type name when the attribute
                // is absent.
                var label = (Attribute.GetCustomAttribute(type, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute)?.Description ?? type.Name;
                var fields = DataHelper.EntityFieldList(type.Name);
                var form = new T_PF_FORM { ID = Guid.NewGuid(), ORG_ID = targetOrgId, CODE = type.Name, NAME = label, TABLE_NAME = type.Name };
                commonService.AddEntityNoCommit(form);
                var table = new T_PF_PAGE_TABLE { ID = Guid.NewGuid(), ORG_ID = targetOrgId, PAGE_FORM_ID = form.ID, CODE = type.Name, LABEL_NAME = label, DATA_TABLE = type.Name, TABLE_NAME = type.Name };
                commonService.AddEntityNoCommit(table);
                // NUM counts from 1 in field order for the table page and restarts at 1 for the
                // edit page.
                var num = 0;
                foreach (var item in fields)
                    commonService.AddEntityNoCommit(new T_PF_COLUMN { ORG_ID = targetOrgId, PAGE_TABLE_ID = table.ID, FIELD_NAME = item.FileName, LABEL = item.Description, ENUM = item.EnumName, IS_DEFAULT = item.IsDefault, TABLE_NAME = type.Name, NUM = ++num });
                if (!withEdit)
                    continue;
                var edit = new T_PF_PAGE_EDIT { ID = Guid.NewGuid(), ORG_ID = targetOrgId, PAGE_FORM_ID = form.ID, CODE = type.Name, EDIT_NAME = type.Name, LABEL_NAME = label };
                commonService.AddEntityNoCommit(edit);
                num = 0;
                // The table-column, editable and default flags on edit columns all follow the
                // field's IsDefault.
                foreach (var item in fields)
                    commonService.AddEntityNoCommit(new T_PF_EDIT_COLUMN
                    {
                        ORG_ID = targetOrgId, PAGE_EDIT_ID = edit.ID, FIELD_NAME = item.FileName, LABEL = item.Description, ENUM = item.EnumName,
                        IS_CUSTOM = item.IsCustom, IS_DEFAULT = item.IsDefault, IS_TABLE_COLUMN = item.IsDefault, EDITABLE = item.IsDefault,
                        REQUIRED = item.IsRequired, CONTROL_TYPE = item.ControlType, IS_COPY = item.IsCopy, TYPE_NAME = item.TypeName, NUM = ++num,
                    });
            }
            // All rows queued for every entity are saved in this single commit.
            commonService.Commit();
        }

        #endregion
    }
}
