using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_HOME_BSRISKREASON】
    /// </summary>
    public class T_BI_HOME_BSRISKREASON : MesEntityBase
    {
    }
}
