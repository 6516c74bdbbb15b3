using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 复训附件
    /// </summary>
    public class T_SE_RENEWAL_TRAIN_FILE : MesEntityBase
    {
    }
}
