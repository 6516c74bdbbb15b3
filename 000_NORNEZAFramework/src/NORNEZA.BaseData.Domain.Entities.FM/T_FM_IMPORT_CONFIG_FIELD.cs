/*
 * Maps one column index to a field name inside an import config detail.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【IMPORT_CONFIG_FIELD】
    /// </summary>
    public class T_FM_IMPORT_CONFIG_FIELD : MesEntityBase
    {
        /// <summary>
        /// Required, so each mapping has one owning detail row.
        /// </summary>
        public Guid IMPORT_CONFIG_DETAIL_ID { get; set; }

        /// <summary>
        /// COLUMN_INDEX
        /// </summary>
        public int COLUMN_INDEX { get; set; }

        /// <summary>
        /// FIELD_NAME
        /// </summary>
        public string FIELD_NAME { get; set; }
    }
}
