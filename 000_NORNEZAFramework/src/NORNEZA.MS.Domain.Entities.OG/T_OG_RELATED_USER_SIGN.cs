using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 相关方人员签字
    /// </summary>
    public class T_OG_RELATED_USER_SIGN : MesEntityBase
    {
        /// <summary>
        /// 人员
        /// </summary>
        public Guid RELATED_USER_ID { get; set; }
    }
}
