using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_BSCHECKTYPE】
    /// </summary>
    public class T_BI_BSCHECKTYPE : MesEntityBase
    {
    }
}
