using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_FORM_RELATION
    /// </summary>
    public class T_PF_FORM_RELATION : MesEntityBase
    {
    }
}
