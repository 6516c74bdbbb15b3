/*
 * Builds SQL scripts from entity rows and form configuration, runs SQL text on the tenant
 * database, and copies form configuration between organizations. FormConfig collects a form set
 * level by level: forms, then their pages, then page details. Both the script methods and the copy
 * methods start from that list and feed it to GetSqlByObject or CopyToOrgs. Copies get IDs from
 * MapId, which depends only on the source ID and the target organization, so repeating a copy
 * yields the same IDs. Database access goes through the current unit of work cast to EfDbContext.
 */
using System.Data;
using System.Globalization;
using System.Linq.Expressions;
using System.Security.Cryptography;
using Microsoft.EntityFrameworkCore;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 表单服务
    /// </summary>
    public class PFFormService : DomainServiceBase, IPFFormService
    {
        /// <summary>
        /// 模块，按编号顺序
        /// </summary>
        private static readonly string[] Modules = { "PF", "FM", "OP", "LG", "FO", "HM", "SC", "BI", "BS", "SE", "PE", "BD" };

        /// <summary>
        /// 表单的页面（按 PAGE_FORM_ID 属于表单）
        /// </summary>
        private static readonly Type[] PageTypes = { typeof(T_PF_PAGE_EDIT), typeof(T_PF_PAGE_TABLE), typeof(T_PF_PAGE_TREE), typeof(T_PF_PAGE_CHART), typeof(T_PF_PAGE_CUSTOM), typeof(T_PF_FORM_QUERY), typeof(T_PF_QUERY) };

        /// <summary>
        /// 页面的明细：类型及指向页面（或上一级明细）的字段，按层次的顺序
        /// </summary>
        private static readonly (Type Type, string Field)[] DetailTypes =
        {
            (typeof(T_PF_COLUMN), nameof(T_PF_COLUMN.PAGE_TABLE_ID)),
            (typeof(T_PF_EDIT_COLUMN), nameof(T_PF_EDIT_COLUMN.PAGE_EDIT_ID)),
            (typeof(T_PF_TREE_COLUMN), nameof(T_PF_TREE_COLUMN.PAGE_TREE_ID)),
            (typeof(T_PF_BTN), nameof(T_PF_BTN.PAGE_ID)),
            (typeof(T_PF_PAGE_EDIT_PANEL), nameof(T_PF_PAGE_EDIT_PANEL.PAGE_EDIT_ID)),
            (typeof(T_PF_PAGE_TABLE_PANEL), nameof(T_PF_PAGE_TABLE_PANEL.PAGE_TABLE_ID)),
            (typeof(T_PF_TABLE_PARAMS), nameof(T_PF_TABLE_PARAMS.PAGE_TABLE_ID)),
            (typeof(T_PF_EDIT_COLUMN_FILTER), nameof(T_PF_EDIT_COLUMN_FILTER.PAGE_EDIT_ID)),
            (typeof(T_PF_EDIT_COLUMN_FILL_MAP), nameof(T_PF_EDIT_COLUMN_FILL_MAP.PAGE_EDIT_ID)),
            (typeof(T_PF_COLUMN_FILTER), nameof(T_PF_COLUMN_FILTER.COLUMN_ID)),
            (typeof(T_PF_EDIT_COLUMN_FILL_MAP_D), nameof(T_PF_EDIT_COLUMN_FILL_MAP_D.EDIT_COLUMN_FILL_MAP_ID)),
        };

        /// <summary>
        /// 组织初始化时随表单一起复制的配置
        /// </summary>
        private static readonly Type[] OrgConfigTypes = { typeof(T_PF_MENU), typeof(T_PF_APPMENU), typeof(T_PF_CODE_RULE) };

        /// <summary>
        /// Resolved from the service locator on each use. The cast throws if the registered unit of
        /// work is not an EfDbContext.
        /// </summary>
        private static EfDbContext Context => (EfDbContext)ServiceLocator.Instance.GetService<IUnitOfWork>();

        public int GetModelTypeByName(string entityName)
        {
            // The module code is the second underscore-separated part. For T_FM_USER the parts are
            // T, FM and USER; FM is at index 1 in Modules, so the result is 2. Names with fewer
            // than three parts give 0, and an unknown module also gives 0 because IndexOf returns
            // -1.
            var parts = (entityName ?? string.Empty).Split('_');
            return parts.Length > 2 ? Array.IndexOf(Modules, parts[1]) + 1 : 0;
        }

        /// <summary>
        /// Redis 中各种配置的版本号：键 FormConfigVersion_种类，值为改动次数；客户端据此判断缓存的配置是否过期
        /// </summary>
        public void CreateFormConfigVersion(PFFormConfigVersionEnum configType, string ids)
        {
            // Increments the counter for this kind. The key depends only on configType.
            CsRedisManager.GetClient().IncrBy("FormConfigVersion_" + configType);
        }

        #region 执行语法

        /// <summary>
        /// 在当前租户库上执行语法：返回结果的列与行，及影响的行数
        /// </summary>
        public ExecuteSqlResult ExcuteSqlAndGetResult(string sql)
        {
            var connection = Context.Database.GetDbConnection();
            // The connection is opened here only if it is not already open, and the finally block
            // closes only a connection opened here, so a connection that was already open stays
            // open.
            var opened = connection.State != ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                using var command = connection.CreateCommand();
                command.CommandText = sql;
                using var reader = command.ExecuteReader();
                var result = new ExecuteSqlResult();
                // Only the first result set is read. Database nulls become null in each row.
                for (var i = 0; i < reader.FieldCount; i++)
                    result.Columns.Add(reader.GetName(i));
                while (reader.Read())
                {
                    var row = new List<object>();
                    for (var i = 0; i < reader.FieldCount; i++)
                        row.Add(reader.IsDBNull(i) ? null : reader.GetValue(i));
                    result.Rows.Add(row);
                }
                // RecordsAffected is read after closing, once the provider has finished the whole
                // command.
                reader.Close();
                result.RecordsAffected = reader.RecordsAffected;
                return result;
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        #endregion

        #region 生成语法

        /// <summary>
        /// 实体（按名称）在组织中的所有数据的语法
        /// </summary>
        public List<string> GetSqlByEntity(DataBaseType dbType, Guid orgId, string entityName, string dstOrgId, int sqlType)
        {
            var type = DataHelper.GetTypeByEntityName(entityName);
            if (type == null)
                throw new BusinessException("无效实体：" + entityName);
            var sqls = new List<string>();
            // Every row of the entity in orgId becomes one script entry through GetSqlByObject.
            Rows(type, orgId).ForEach(t => GetSqlByObject(dbType, t, sqls, dstOrgId, sqlType));
            return sqls;
        }

        /// <summary>
        /// 表单（formIds 为空时为组织的所有表单）及其页面、列、按钮、面板、查询等配置的语法；
        /// time 有值时只取其后新增或修改的配置。configVersion、configLevel 由调用方传入，配置按 time 选取
        /// </summary>
        public List<string> GetSqlsByFormId(Guid orgId, List<Guid> formIds, string dstOrgId, decimal? configVersion, DataBaseType dbType, int sqlType, DateTime? time, bool isDataBackUp, int configLevel)
        {
            var sqls = new List<string>();
            // Rows keep FormConfig's order (forms, then pages, then details), so a script run top
            // to bottom writes parents before the rows that point at them.
            FormConfig(orgId, formIds).Where(t => Changed(t, time)).ToList().ForEach(t => GetSqlByObject(dbType, t, sqls, dstOrgId, sqlType));
            return sqls;
        }

        /// <summary>
        /// 一行数据的语法加入 sqls：sqlType 为 SQL 时为插入语句；为 TEXT 时为“存在则更新，否则插入”的两条语句。
        /// dstOrgId 有值时 ORG_ID 取该值。值写成字面量（脚本供导出与在其他库执行）
        /// </summary>
        public void GetSqlByObject(DataBaseType dbType, object entity, List<string> sqls, string dstOrgId, int sqlType)
        {
            if (entity == null)
                return;
            // Properties come from the EF model, so column names follow the mapping. Shadow
            // properties without a CLR property are skipped.
            var entityType = Context.Model.FindEntityType(entity.GetType()) ?? throw new BusinessException("无效实体：" + entity.GetType().Name);
            var table = Quote(dbType, entityType.GetTableName());
            var columns = new List<string>();
            var values = new List<string>();
            string idValue = null;
            foreach (var property in entityType.GetProperties().Where(p => p.PropertyInfo != null))
            {
                var value = property.PropertyInfo.GetValue(entity);
                // Only ORG_ID is replaced here; other IDs keep their source values. dstOrgId must
                // be a valid GUID string, or the Guid constructor throws.
                if (property.Name == nameof(MesEntityBase.ORG_ID) && !string.IsNullOrEmpty(dstOrgId))
                    value = new Guid(dstOrgId);
                var literal = Literal(dbType, value);
                if (property.Name == nameof(MesEntityBase.ID))
                    idValue = literal;
                columns.Add(Quote(dbType, property.GetColumnName()));
                values.Add(literal);
            }
            var insert = "INSERT INTO " + table + " (" + string.Join(",", columns) + ")";
            // Any sqlType other than TEXT yields a plain INSERT.
            if (sqlType != (int)PFSqlTypeEnum.TEXT)
            {
                sqls.Add(insert + " VALUES (" + string.Join(",", values) + ");");
                return;
            }
            var id = Quote(dbType, "ID");
            // The SET list drops the column whose quoted name equals the quoted ID.
            var sets = columns.Select((c, i) => c + "=" + values[i]).Where((c, i) => columns[i] != id);
            // On SqlServer, a row with ID x and column A gives UPDATE [T] SET [A]='a' WHERE
            // [ID]='x';INSERT INTO [T] ([ID],[A]) SELECT 'x','a' WHERE NOT EXISTS (SELECT 1 FROM
            // [T] WHERE [ID]='x'); so only one of the two statements changes data. Oracle gets
            // FROM dual because its SELECT must name a table.
            sqls.Add("UPDATE " + table + " SET " + string.Join(",", sets) + " WHERE " + id + "=" + idValue + ";"
                + insert + " SELECT " + string.Join(",", values) + (dbType == DataBaseType.Oracle ? " FROM dual" : string.Empty)
                + " WHERE NOT EXISTS (SELECT 1 FROM " + table + " WHERE " + id + "=" + idValue + ");");
        }

        private static string Quote(DataBaseType dbType, string name)
        {
            // SQL Server gets brackets, MySQL gets backticks, and every other database type gets
            // double quotes.
            switch (dbType)
            {
                case DataBaseType.SqlServer: return "[" + name + "]";
                case DataBaseType.MySql: return "`" + name + "`";
                default: return "\"" + name + "\"";
            }
        }

        private static string Literal(DataBaseType dbType, object value)
        {
            // Case order matters. Guid and Enum both implement IFormattable, so they must match
            // before the IFormattable case; otherwise a Guid would be written unquoted and an enum
            // as its name.
            switch (value)
            {
                case null: return "NULL";
                // Single quotes are doubled, so it's becomes 'it''s'.
                case string s: return "'" + s.Replace("'", "''") + "'";
                case Guid g: return "'" + g.ToString() + "'";
                case bool b: return dbType == DataBaseType.PostgreSQL ? (b ? "true" : "false") : (b ? "1" : "0");
                // Milliseconds and the invariant culture keep the text the same on any server
                // culture. Oracle gets a TIMESTAMP literal prefix.
                case DateTime d: return (dbType == DataBaseType.Oracle ? "TIMESTAMP " : string.Empty) + "'" + d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case Enum e: return Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture);
                case byte[] bytes:
                    var hex = Convert.ToHexString(bytes);
                    switch (dbType)
                    {
                        case DataBaseType.SqlServer: return "0x" + hex;
                        case DataBaseType.Oracle: return "hextoraw('" + hex + "')";
                        case DataBaseType.PostgreSQL: return "'\\x" + hex + "'::bytea";
                        default: return "X'" + hex + "'";
                    }
                // Numbers use the invariant culture, so 1.5 is written with a dot even where the
                // current culture uses a comma.
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }

        #endregion

        #region 组织间复制

        /// <summary>
        /// 以编号为 srcOrgCode（为空时为 appCode）的组织的配置初始化 dstOrgId（逗号分隔）的各组织
        /// </summary>
        public void InitOrgBySrcOrg(string appCode, string srcOrgCode, string dstOrgId)
        {
            // srcOrgCode wins when given. The organization lookup ignores organization rules.
            var code = string.IsNullOrEmpty(srcOrgCode) ? appCode : srcOrgCode;
            var srcOrg = CommonService.GetEntity<T_FM_ORGANIZATION>(t => t.CODE == code, new BaseFilter { IgnoreOrgRule = true })
                ?? throw new BusinessException("来源组织不存在：" + code);
            // Empty parts are dropped. Every other part must be a valid GUID, or the Guid
            // constructor throws.
            var destOrgIds = (dstOrgId ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
            if (!destOrgIds.Any())
                throw new BusinessException("目标组织列表不允许为空");
            // A null configVersion copies every row.
            InitOrgByOrg(srcOrg.ID, destOrgIds, null);
        }

        /// <summary>
        /// 把来源组织的表单配置、菜单与编码规则复制到各目标组织（configVersion 有值时只复制其后新增或修改的）
        /// </summary>
        public void InitOrgByOrg(Guid srcOrgId, List<Guid> destOrgIds, DateTime? configVersion)
        {
            var rows = FormConfig(srcOrgId, null);
            // Menus, app menus and code rules of the source organization join the form rows. Any
            // of their Guid fields holding IDs of rows in this list are remapped too.
            foreach (var type in OrgConfigTypes)
                rows.AddRange(Rows(type, srcOrgId));
            CopyToOrgs(rows, destOrgIds, configVersion);
        }

        /// <summary>
        /// 把来源组织在 configVersion 之后新增或修改的表单配置同步到各目标组织
        /// </summary>
        public void SynchFormConfigByOrg(Guid srcOrgId, List<Guid> destOrgIds, DateTime? configVersion)
        {
            CopyToOrgs(FormConfig(srcOrgId, null), destOrgIds, configVersion);
        }

        /// <summary>
        /// 复制表单（及其配置）到组织：目标组织中的主键由来源主键与组织算出，再次复制时更新同一行
        /// </summary>
        public void CopyFormsToOrg(Guid srcOrgId, List<Guid> formIds, Guid destOrgId)
        {
            CopyToOrgs(FormConfig(srcOrgId, formIds), new List<Guid> { destOrgId }, null);
        }

        /// <summary>
        /// 逐个目标组织写入 rows 的副本：主键与指向 rows 中的行的字段换成该组织中的主键，ORG_ID 为该组织
        /// </summary>
        private void CopyToOrgs(List<MesEntityBase> rows, List<Guid> destOrgIds, DateTime? since)
        {
            // srcIds covers every row, not only changed ones, so a changed row pointing at an
            // unchanged row still gets the target organization's ID.
            var srcIds = new HashSet<Guid>(rows.Select(t => t.ID));
            var changed = rows.Where(t => Changed(t, since)).ToList();
            // Finds the generic UpdateEntityNoCommit<T>(T) so that it can be closed over each
            // row's runtime type below.
            var save = typeof(ICommonService).GetMethod(nameof(ICommonService.UpdateEntityNoCommit), new[] { Type.MakeGenericMethodParameter(0) });
            foreach (var destOrgId in destOrgIds ?? new List<Guid>())
            {
                // A target that already owns a changed row is taken to be the source organization
                // and is refused.
                if (changed.Any(t => t.ORG_ID == destOrgId))
                    throw new BusinessException("目标组织不能是来源组织");
                foreach (var row in changed)
                {
                    var type = row.GetType();
                    var copy = (MesEntityBase)Activator.CreateInstance(type);
                    // Every writable mapped property is copied. Guid values found in srcIds,
                    // meaning the ID and references to other listed rows, are replaced by MapId. A
                    // nullable Guid with a value boxes as Guid, so nullable references are
                    // remapped as well.
                    foreach (var property in Context.Model.FindEntityType(type).GetProperties().Select(p => p.PropertyInfo).Where(p => p != null && p.CanWrite))
                    {
                        var value = property.GetValue(row);
                        if (value is Guid id && srcIds.Contains(id))
                            value = MapId(id, destOrgId);
                        property.SetValue(copy, value);
                    }
                    // ORG_ID is set after the property loop, so it always ends up as the target
                    // organization.
                    copy.ORG_ID = destOrgId;
                    save.MakeGenericMethod(type).Invoke(CommonService, new object[] { copy });
                }
            }
            // There is one commit after all target organizations.
            CommonService.Commit();
        }

        /// <summary>
        /// 来源主键在目标组织中的主键
        /// </summary>
        private static Guid MapId(Guid srcId, Guid destOrgId)
        {
            // The source ID bytes followed by the target organization bytes (32 bytes) hash to 16
            // bytes, exactly one Guid. The same pair always gives the same ID, and different
            // organizations get different IDs barring a hash collision.
            var bytes = MD5.HashData(srcId.ToByteArray().Concat(destOrgId.ToByteArray()).ToArray());
            return new Guid(bytes);
        }

        #endregion

        #region 配置数据

        /// <summary>
        /// 组织的表单（formIds 为空时为所有表单）及其页面与页面的明细
        /// </summary>
        private List<MesEntityBase> FormConfig(Guid orgId, List<Guid> formIds)
        {
            // A null or empty formIds means all forms of the organization. The filter runs in
            // memory after the forms are loaded.
            var forms = CommonService.GetEntities<T_PF_FORM>(t => true, new BaseFilter(orgId), false)
                .Where(t => formIds == null || !formIds.Any() || formIds.Contains(t.ID)).ToList();
            var result = new List<MesEntityBase>(forms);
            var parentIds = new HashSet<Guid>(forms.Select(t => t.ID));
            foreach (var type in PageTypes)
                result.AddRange(Rows(type, orgId).Where(t => GuidValue(t, "PAGE_FORM_ID") is Guid id && parentIds.Contains(id)));
            foreach (var (type, field) in DetailTypes)
            {
                // ids is rebuilt for each detail type, so a level can point at rows added by an
                // earlier level. T_PF_COLUMN_FILTER finds its T_PF_COLUMN rows, and
                // T_PF_EDIT_COLUMN_FILL_MAP_D its fill maps, only because they come later in
                // DetailTypes. Since ids mixes every type, a match on any collected ID counts.
                var ids = new HashSet<Guid>(result.Select(t => t.ID));
                result.AddRange(Rows(type, orgId).Where(t => GuidValue(t, field) is Guid id && ids.Contains(id)));
            }
            return result;
        }

        private List<MesEntityBase> Rows(Type type, Guid orgId)
        {
            // Calls the generic GetEntities for a type known only at runtime, with a null
            // predicate and the organization's filter, then casts each result to MesEntityBase.
            var method = typeof(ICommonService).GetMethod(nameof(ICommonService.GetEntities)).MakeGenericMethod(type);
            var filter = new BaseFilter(orgId);
            var entities = (IEnumerable<object>)method.Invoke(CommonService, new object[] { null, filter, false, new string[0] });
            return entities.Cast<MesEntityBase>().ToList();
        }

        /// <summary>
        /// Null when the property is missing or not a Guid, which keeps the row out of FormConfig.
        /// </summary>
        private static Guid? GuidValue(object entity, string field) => entity.GetType().GetProperty(field)?.GetValue(entity) as Guid?;

        /// <summary>
        /// With no since, every row counts. Otherwise MODIFY_TIME, or CREATE_TIME when MODIFY_TIME
        /// is null, must be at or after since.
        /// </summary>
        private static bool Changed(MesEntityBase entity, DateTime? since) => !since.HasValue || (entity.MODIFY_TIME ?? entity.CREATE_TIME) >= since;

        #endregion
    }
}
