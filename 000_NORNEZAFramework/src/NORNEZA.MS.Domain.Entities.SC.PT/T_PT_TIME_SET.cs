using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC.PT
{
    /// <summary>
    /// 时间设置
    /// </summary>
    public class T_PT_TIME_SET : MesEntityBase
    {
        /// <summary>
        /// 设置类型
        /// </summary>
        public BSTIMESETTYPEEnum SET_TYPE { get; set; }

        /// <summary>
        /// 检查频率
        /// </summary>
        public BSPLANCHECKFREQUENCYEnum PLANCHECKFREQUENCY { get; set; }

        /// <summary>
        /// 日
        /// </summary>
        public int DATA { get; set; }

        /// <summary>
        /// 运行时间
        /// </summary>
        public DateTime? RUNSETTIME { get; set; }
    }
}
