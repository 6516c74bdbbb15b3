using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER_C_C_TABLE_COL
    /// </summary>
    [RedisKey(nameof(USER_C_C_TABLE_ID))]
    public class T_FM_USER_C_C_TABLE_COL : MesEntityBase
    {
        /// <summary>
        /// 列
        /// </summary>
        public Guid COLUMN_ID { get; set; }

        /// <summary>
        /// 用户自定义表格ID
        /// </summary>
        public Guid? USER_C_C_TABLE_ID { get; set; }

        /// <summary>
        /// 用户自定义表格
        /// </summary>
        [ForeignKey(nameof(USER_C_C_TABLE_ID))]
        public T_FM_USER_C_C_TABLE Nav_UserCCTable { get; set; }

        /// <summary>
        /// 表格列
        /// </summary>
        public T_PF_COLUMN Nav_Column { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string LABEL { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }
    }
}
