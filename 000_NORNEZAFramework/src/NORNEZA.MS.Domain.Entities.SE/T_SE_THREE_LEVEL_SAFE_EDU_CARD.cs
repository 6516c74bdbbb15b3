using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 三级安全教育卡
    /// </summary>
    public class T_SE_THREE_LEVEL_SAFE_EDU_CARD : MesEntityBase
    {
    }
}
