/*
 * Records one table column that a user has hidden. The row hangs under a hidden-table entry named
 * by USER_CUSTOM_CONFIG_H_TAB_ID, and that same key is named in its RedisKey attribute.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_CUSTOM_CONFIG_H_COL】
    /// </summary>
    [RedisKey(nameof(USER_CUSTOM_CONFIG_H_TAB_ID))]
    public class T_FM_USER_CUSTOM_CONFIG_H_COL : MesEntityBase
    {
        /// <summary>
        /// The hidden column, resolved through Nav_Column.
        /// </summary>
        public Guid COLUMN_ID { get; set; }

        /// <summary>
        /// Nullable; Nav_HiddenTable is bound to it explicitly.
        /// </summary>
        public Guid? USER_CUSTOM_CONFIG_H_TAB_ID { get; set; }

        /// <summary>
        /// 隐藏的表格列
        /// </summary>
        public T_PF_COLUMN Nav_Column { get; set; }

        /// <summary>
        /// 隐藏列所属表格
        /// </summary>
        [ForeignKey(nameof(USER_CUSTOM_CONFIG_H_TAB_ID))]
        public T_FM_USER_CUSTOM_CONFIG_H_TAB Nav_HiddenTable { get; set; }
    }
}
