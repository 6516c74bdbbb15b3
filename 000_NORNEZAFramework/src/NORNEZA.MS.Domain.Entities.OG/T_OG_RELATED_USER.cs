using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 【T_OG_RELATED_USER】
    /// </summary>
    public class T_OG_RELATED_USER : MesEntityBase
    {
    }
}
