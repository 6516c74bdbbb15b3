/*
 * One entry in an import configuration that names a target entity, a start row and an order
 * number, and owns its column-to-field mappings.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【IMPORT_CONFIG_DETAIL】
    /// </summary>
    public class T_FM_IMPORT_CONFIG_DETAIL : MesEntityBase
    {
        /// <summary>
        /// Field rows join on IMPORT_CONFIG_DETAIL_ID, which is non-nullable, so every mapping
        /// belongs to one detail.
        /// </summary>
        [ForeignKey(nameof(T_FM_IMPORT_CONFIG_FIELD.IMPORT_CONFIG_DETAIL_ID))]
        public List<T_FM_IMPORT_CONFIG_FIELD> Nav_Fields { get; set; }

        public Guid? IMPORT_CONFIG_ID { get; set; }

        public int NUM { get; set; }

        /// <summary>
        /// ENTITY_NAME
        /// </summary>
        public string ENTITY_NAME { get; set; }

        /// <summary>
        /// START_ROW
        /// </summary>
        public int START_ROW { get; set; }
    }
}
