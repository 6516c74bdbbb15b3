using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_EDIT_COLUMN_FILL_MAP
    /// </summary>
    public class T_PF_EDIT_COLUMN_FILL_MAP : MesEntityBase
    {
    }
}
