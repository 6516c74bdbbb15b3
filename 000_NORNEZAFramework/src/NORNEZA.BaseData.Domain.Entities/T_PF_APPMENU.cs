using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_APPMENU
    /// </summary>
    public class T_PF_APPMENU : TreeEntityBase<T_PF_APPMENU>
    {
    }
}
