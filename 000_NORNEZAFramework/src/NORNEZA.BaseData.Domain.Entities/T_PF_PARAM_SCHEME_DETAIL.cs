using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PARAM_SCHEME_DETAIL
    /// </summary>
    public class T_PF_PARAM_SCHEME_DETAIL : MesEntityBase
    {
    }
}
