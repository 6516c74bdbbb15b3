using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 【T_SE_TRAIN_NOTIFY】
    /// </summary>
    public class T_SE_TRAIN_NOTIFY : MesEntityBase
    {
    }
}
