/*
 * External connection setting identified by CODE and NAME, with its parameters stored as name and
 * value detail rows.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【EXT_CONN_CONFIG】
    /// </summary>
    public class T_FM_EXT_CONN_CONFIG : MesEntityBase
    {
        /// <summary>
        /// Detail rows are matched on their nullable EXT_CONN_CONFIG_ID column.
        /// </summary>
        [ForeignKey(nameof(T_FM_EXT_CONN_CONFIG_DETAIL.EXT_CONN_CONFIG_ID))]
        public List<T_FM_EXT_CONN_CONFIG_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }
    }
}
