using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 相关方合同附件
    /// </summary>
    public class T_OG_RELATED_AGREEMENT_FILE : MesEntityBase
    {
        /// <summary>
        /// 合同
        /// </summary>
        public Guid RELATED_AGREEMENT_ID { get; set; }
    }
}
