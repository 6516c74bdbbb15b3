using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAIN_SURVEY_JOIN_DEPARTMENT
    /// </summary>
    public class T_SE_TRAIN_SURVEY_JOIN_DEPARTMENT : MesEntityBase
    {
    

        /// <summary>
        /// 培训需求调查
        /// </summary>
        public Guid SURVEY_ID { get; set; }

        /// <summary>
        /// 培训需求调查
        /// </summary>
        [ForeignKey(nameof(SURVEY_ID))]
        public T_SE_TRAIN_SURVEY Nav_Survey { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        [ForeignKey(nameof(DEPARTMENT_ID))]
        public T_FM_DEPARTMENT Nav_Department { get; set; }
    }
}
