using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_BSSAFECHECKTYPE_YEAR】
    /// </summary>
    public class T_BI_BSSAFECHECKTYPE_YEAR : MesEntityBase
    {
    }
}
