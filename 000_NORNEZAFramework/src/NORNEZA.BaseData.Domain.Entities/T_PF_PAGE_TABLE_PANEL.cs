using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_TABLE_PANEL
    /// </summary>
    public class T_PF_PAGE_TABLE_PANEL : MesEntityBase
    {
    }
}
