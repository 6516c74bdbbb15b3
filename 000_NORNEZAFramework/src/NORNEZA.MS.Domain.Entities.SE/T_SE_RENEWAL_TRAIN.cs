using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 【T_SE_RENEWAL_TRAIN】
    /// </summary>
    public class T_SE_RENEWAL_TRAIN : MesEntityBase
    {
    }
}
