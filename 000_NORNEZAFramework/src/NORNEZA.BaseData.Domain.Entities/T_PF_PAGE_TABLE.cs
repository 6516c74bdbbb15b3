using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_TABLE
    /// </summary>
    public class T_PF_PAGE_TABLE : TreeEntityBase<T_PF_PAGE_TABLE>
    {
    }
}
