/*
 * Imports Excel sheets into entities as described by an enabled import configuration. Each detail,
 * in NUM order, pairs with the sheet at the same position, names an entity type and lists fields
 * with column indexes. Cells are converted by reflection, and a bad cell is reported and drops its
 * row. With isUpdate, rows are staged per entity type through Save and committed once at the end.
 * DownLoadFile writes a header-only template workbook from the same configuration.
 */
using NORNEZA.Utility;
using System.IO;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 导入服务
    /// </summary>
    public class FMImportService : DomainServiceBase, IFMImportService
    {
        private readonly ICommonService commonService;

        public FMImportService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        /// <summary>
        /// 启用的配置；不存在时报错
        /// </summary>
        public ImportConfigModel GetImportConfig(Guid orgId, string importNO)
        {
            var filter = new BaseFilter(orgId);
            var config = commonService.GetEntity<T_FM_IMPORT_CONFIG>(t => t.CODE == importNO && t.ENABLE_STATUS == (int)EnableStatusEnum.Enable, filter);
            if (config == null)
                throw new BusinessException("导入配置不存在：" + importNO);
            // Details are sorted by NUM because each detail's position decides which sheet it
            // reads in GetImortData.
            var details = commonService.GetEntities<T_FM_IMPORT_CONFIG_DETAIL>(t => t.IMPORT_CONFIG_ID == config.ID, filter, false, nameof(T_FM_IMPORT_CONFIG_DETAIL.Nav_Fields))
                .OrderBy(t => t.NUM).ToList();
            return new ImportConfigModel { ImportConfig = config, Details = details };
        }

        public ImportDataModel GetImortData(Guid orgId, string importNO, string filePath, bool isUpdate, bool delFlag)
        {
            var config = GetImportConfig(orgId, importNO);
            // Maps each sheet index to its detail's start row, e.g. two details with START_ROW 1
            // and 2 give {0: 1, 1: 2}. dataSet.Tables[i] is then read with Details[i].
            var sheets = config.Details.Select((t, i) => (Sheet: i, t.START_ROW)).ToDictionary(t => t.Sheet, t => t.START_ROW);
            var dataSet = FileUtils.ReadExcelByOledb(filePath, sheets);
            var result = new ImportDataModel();
            var data = new List<object>();
            for (var i = 0; i < config.Details.Count; i++)
            {
                var detail = config.Details[i];
                // An unknown entity name throws before the final commit.
                var type = DataHelper.GetTypeByEntityName(detail.ENTITY_NAME)
                    ?? throw new BusinessException("导入的实体不存在：" + detail.ENTITY_NAME);
                var rows = new List<MesEntityBase>();
                var table = dataSet.Tables[i];
                for (var r = 0; r < table.Rows.Count; r++)
                {
                    var entity = (MesEntityBase)Activator.CreateInstance(type);
                    entity.ID = Guid.NewGuid();
                    entity.ORG_ID = orgId;
                    var valid = true;
                    foreach (var field in detail.Nav_Fields ?? new List<T_FM_IMPORT_CONFIG_FIELD>())
                    {
                        var property = type.GetProperty(field.FIELD_NAME ?? string.Empty);
                        // Unknown properties, column indexes beyond the sheet width and empty
                        // cells are skipped, so the property keeps its default value.
                        var text = field.COLUMN_INDEX < table.Columns.Count ? table.Rows[r][field.COLUMN_INDEX]?.ToString() : null;
                        if (property == null || string.IsNullOrEmpty(text))
                            continue;
                        try
                        {
                            // Nullable properties convert to their underlying type. Guid and enum
                            // targets get their own parsers because Convert.ChangeType does not
                            // convert a string to either.
                            var target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            property.SetValue(entity, target == typeof(Guid) ? Guid.Parse(text) : target.IsEnum ? Enum.Parse(target, text) : Convert.ChangeType(text, target));
                        }
                        catch (Exception)
                        {
                            valid = false;
                            // The reported row adds START_ROW and 1 to the table row index, e.g.
                            // table row 0 with START_ROW 1 is reported as row 2. Other fields of
                            // the row are still checked, so one row can add several messages.
                            result.MessageList.Add($"{table.TableName}第{r + detail.START_ROW + 1}行{field.FIELD_NAME}格式不正确：{text}");
                        }
                    }
                    if (valid)
                        rows.Add(entity);
                }
                // Save is a private generic method, so it is found by reflection and closed over
                // the runtime entity type in order to cast the rows.
                if (isUpdate)
                    GetType().GetMethod(nameof(Save), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .MakeGenericMethod(type).Invoke(this, new object[] { orgId, rows, delFlag });
                // Valid rows are returned whether or not they were saved.
                data.AddRange(rows);
            }
            if (isUpdate)
                commonService.Commit();
            result.Data = data;
            return result;
        }

        /// <summary>
        /// 暂存导入的行；delFlag 时先软删除组织中该实体的原有数据
        /// </summary>
        private void Save<T>(Guid orgId, List<MesEntityBase> rows, bool delFlag) where T : MesEntityBase, new()
        {
            // With delFlag, every existing row of T in the organization is deleted first, in the
            // same pending commit as the new rows.
            if (delFlag)
                commonService.DeleteEntityNoCommit<T>(commonService.GetEntities<T>(null, new BaseFilter(orgId), false).Select(t => t.ID).ToList(), false);
            foreach (var row in rows)
                commonService.AddEntityNoCommit((T)row);
        }

        /// <summary>
        /// config must have OrgId as a GUID string and Keyword as the import code. Each detail gets
        /// a sheet named by ENTITY_NAME (or Sheet plus NUM), with FIELD_NAME headers at each
        /// COLUMN_INDEX in row 0. An existing file at the path is overwritten, and the path
        /// relative to the base directory is returned with forward slashes.
        /// </summary>
        public dynamic DownLoadFile(dynamic config)
        {
            var json = Newtonsoft.Json.Linq.JObject.FromObject(config);
            var orgId = Guid.Parse((string)json["OrgId"]);
            var code = (string)json["Keyword"];
            var model = GetImportConfig(orgId, code);
            var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            foreach (var detail in model.Details)
            {
                var sheet = workbook.CreateSheet(detail.ENTITY_NAME ?? ("Sheet" + detail.NUM));
                var header = sheet.CreateRow(0);
                foreach (var field in detail.Nav_Fields ?? new List<T_FM_IMPORT_CONFIG_FIELD>())
                    header.CreateCell(field.COLUMN_INDEX).SetCellValue(field.FIELD_NAME);
            }
            var relative = Path.Combine("files", "import-templates", code + ".xlsx");
            var path = Path.Combine(AppContext.BaseDirectory, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                workbook.Write(stream);
            return relative.Replace('\\', '/');
        }
    }
}
