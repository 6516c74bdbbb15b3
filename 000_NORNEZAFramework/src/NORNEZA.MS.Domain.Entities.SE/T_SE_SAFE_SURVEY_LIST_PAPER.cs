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
    /// T_SE_SAFE_SURVEY_LIST_PAPER
    /// </summary>
    public class T_SE_SAFE_SURVEY_LIST_PAPER : MesEntityBase
    {

        /// <summary>
        /// 问卷
        /// </summary>
        public Guid SAFE_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }

        /// <summary>
        /// 试题
        /// </summary>
        public Guid? TEST_ID { get; set; }

        /// <summary>
        /// 试题
        /// </summary>
        public T_SE_TEST Nav_Test { get; set; }

        /// <summary>
        /// 答案
        /// </summary>
        public int ANSWER { get; set; }

        /// <summary>
        /// 得分
        /// </summary>
        public int SCORE { get; set; }
    }
}
