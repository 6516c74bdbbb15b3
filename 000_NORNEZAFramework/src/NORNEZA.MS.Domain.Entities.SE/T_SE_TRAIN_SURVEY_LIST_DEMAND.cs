using System.Collections.Generic;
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
    /// T_SE_TRAIN_SURVEY_LIST_DEMAND
    /// </summary>
    public class T_SE_TRAIN_SURVEY_LIST_DEMAND : MesEntityBase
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
        /// 人员
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        [ForeignKey(nameof(USER_ID))]
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 已提交
        /// </summary>
        public int OK { get; set; }

        /// <summary>
        /// 其他需求
        /// </summary>
        public string OTHER { get; set; }

        /// <summary>
        /// 发布方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// 需求条目
        /// </summary>
        public List<T_SE_TRAIN_SURVEY_DEMAND_ITEM> Nav_Items { get; set; }
    }
}
