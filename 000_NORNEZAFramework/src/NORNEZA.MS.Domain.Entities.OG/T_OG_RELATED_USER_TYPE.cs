using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 相关方人员类型
    /// </summary>
    public class T_OG_RELATED_USER_TYPE : MesEntityBase
    {
    }
}
