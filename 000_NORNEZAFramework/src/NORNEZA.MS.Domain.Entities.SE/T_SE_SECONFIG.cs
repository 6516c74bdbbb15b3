using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_SECONFIG
    /// </summary>
    public class T_SE_SECONFIG : MesEntityBase
    {
    

        /// <summary>
        /// 单选题数
        /// </summary>
        public int S_TEST_COUNT { get; set; }

        /// <summary>
        /// 多选题数
        /// </summary>
        public int M_TEST_COUNT { get; set; }

        /// <summary>
        /// 判断题数
        /// </summary>
        public int C_TEST_COUNT { get; set; }

        /// <summary>
        /// 单选题分值
        /// </summary>
        public int S_TEST_SCORE { get; set; }

        /// <summary>
        /// 多选题分值
        /// </summary>
        public int M_TEST_SCORE { get; set; }

        /// <summary>
        /// 判断题分值
        /// </summary>
        public int C_TEST_SCORE { get; set; }

        /// <summary>
        /// 部门培训计划截止时间
        /// </summary>
        public DateTime? DEP_TRAIN_PLAN_END_TIME { get; set; }
    }
}
