using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC.SC
{
    /// <summary>
    /// 标准制定
    /// </summary>
    public class T_SC_STANDARD_CREATE : MesEntityBase
    {
    }
}
