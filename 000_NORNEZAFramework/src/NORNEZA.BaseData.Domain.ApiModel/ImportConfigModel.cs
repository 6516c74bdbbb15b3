using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 导入配置：配置及其明细（含字段映射）
    /// </summary>
    public class ImportConfigModel
    {
        /// <summary>
        /// 导入配置
        /// </summary>
        public T_FM_IMPORT_CONFIG ImportConfig { get; set; }

        /// <summary>
        /// 明细（按顺序），各带字段映射
        /// </summary>
        public List<T_FM_IMPORT_CONFIG_DETAIL> Details { get; set; } = new List<T_FM_IMPORT_CONFIG_DETAIL>();
    }
}
