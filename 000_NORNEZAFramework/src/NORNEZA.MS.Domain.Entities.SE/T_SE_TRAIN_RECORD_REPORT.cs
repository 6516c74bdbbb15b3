using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAIN_RECORD_REPORT
    /// </summary>
    public class T_SE_TRAIN_RECORD_REPORT : MesEntityBase
    {

        /// <summary>
        /// 单位
        /// </summary>
        public string UNIT { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 级别
        /// </summary>
        public string LEVEL { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public string DEPARTMENT_NAME { get; set; }

        /// <summary>
        /// 班组
        /// </summary>
        public string CLASS_NAME { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime START_TIME { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime END_TIME { get; set; }

        /// <summary>
        /// 培训类别
        /// </summary>
        public string TRAIN_TYPE { get; set; }

        /// <summary>
        /// 课时
        /// </summary>
        public int TRAIN_HOUR { get; set; }

        /// <summary>
        /// 培训形式
        /// </summary>
        public string TRAIN_MODEL { get; set; }

        /// <summary>
        /// 考核分数
        /// </summary>
        public int TRAIN_SCORE { get; set; }
    }
}
