using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 相关方合同
    /// </summary>
    public class T_OG_RELATED_AGREEMENT : MesEntityBase
    {
        /// <summary>
        /// 相关方
        /// </summary>
        public Guid RELATED_ID { get; set; }

        /// <summary>
        /// 合同开始时间
        /// </summary>
        public DateTime? TIME { get; set; }

        /// <summary>
        /// 合同结束时间
        /// </summary>
        public DateTime? END_TIME { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_OG_RELATED_AGREEMENT_FILE> Nav_Files { get; set; }
    }
}
