using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER_C_C_EDIT_COL
    /// </summary>
    public class T_FM_USER_C_C_EDIT_COL : MesEntityBase
    {
        /// <summary>
        /// EDIT_COLUMN_ID
        /// </summary>
        public Guid EDIT_COLUMN_ID { get; set; }
    }
}
