using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 机构人员
    /// </summary>
    public class T_OG_AGENCY_USER : MesEntityBase
    {
        /// <summary>
        /// 机构
        /// </summary>
        public Guid AGENCY_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}
