using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_MT_PLAN_SET
    /// </summary>
    public class T_SC_MT_PLAN_SET : MesEntityBase
    {
    

        /// <summary>
        /// 频率
        /// </summary>
        public BSPLANCHECKFREQUENCYEnum PLANCHECKFREQUENCY { get; set; }

        /// <summary>
        /// 触发星期
        /// </summary>
        public int? WEEKDATA { get; set; }

        /// <summary>
        /// 触发日
        /// </summary>
        public int? DATA { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public List<T_SC_MT_PLAN_SET_DEPARTMENT> Nav_ListSetDepartment { get; set; }
    }
}
