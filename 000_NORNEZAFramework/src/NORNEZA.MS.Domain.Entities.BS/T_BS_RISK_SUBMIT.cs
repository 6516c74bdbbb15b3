using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 隐患上报
    /// </summary>
    public class T_BS_RISK_SUBMIT : MesEntityBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 检查对象（生产单元）
        /// </summary>
        public BSMineTypeEnum? CHECKOBJECT { get; set; }

        /// <summary>
        /// 检查类型
        /// </summary>
        public Guid? CHECK_TYPE_ID { get; set; }
    }
}
