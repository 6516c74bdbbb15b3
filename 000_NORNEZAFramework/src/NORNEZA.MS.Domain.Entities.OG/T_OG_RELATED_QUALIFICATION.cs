using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 相关方资质
    /// </summary>
    public class T_OG_RELATED_QUALIFICATION : MesEntityBase
    {
        /// <summary>
        /// 相关方
        /// </summary>
        public Guid RELATED_ID { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public List<T_OG_RELATED_QUALIFICATION_DETAIL> Nav_Details { get; set; }
    }
}
