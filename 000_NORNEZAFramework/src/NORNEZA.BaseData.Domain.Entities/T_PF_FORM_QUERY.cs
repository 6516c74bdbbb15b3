using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FORM_QUERY
    /// </summary>
    public class T_PF_FORM_QUERY : MesEntityBase
    {
    }
}
