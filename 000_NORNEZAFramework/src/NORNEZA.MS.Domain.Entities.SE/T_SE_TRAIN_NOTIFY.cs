using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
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
