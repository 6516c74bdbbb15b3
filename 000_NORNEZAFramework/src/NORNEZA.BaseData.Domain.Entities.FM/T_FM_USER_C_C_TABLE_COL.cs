using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER_C_C_TABLE_COL
    /// </summary>
    public class T_FM_USER_C_C_TABLE_COL : MesEntityBase
    {
        /// <summary>
        /// 列
        /// </summary>
        public Guid COLUMN_ID { get; set; }
    }
}
