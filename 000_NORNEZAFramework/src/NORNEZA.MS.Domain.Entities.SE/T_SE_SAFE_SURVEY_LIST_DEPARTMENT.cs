using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 安全调查部门
    /// </summary>
    public class T_SE_SAFE_SURVEY_LIST_DEPARTMENT : MesEntityBase
    {

        /// <summary>
        /// 问卷
        /// </summary>
        public Guid? SAFE_SURVEY_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }
    }
}
