using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.SC;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 三级安全教育内容
    /// </summary>
    public class T_SE_THREE_LEVEL_SAFE_CONTENT : MesEntityBase
    {
    

        /// <summary>
        /// 培训级别
        /// </summary>
        public SEThreeLevelSafeTrainStatus THREE_LEVEL_SAFE_TRAIN_TYPE { get; set; }


        /// <summary>
        /// 培训内容
        /// </summary>
        public string NAME { get; set; }
    }
}
