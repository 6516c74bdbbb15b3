using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 机构
    /// </summary>
    public class T_OG_AGENCY : TreeEntityBase<T_OG_AGENCY>
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 层级
        /// </summary>
        public FMDepartmentType LEVEL { get; set; }

        /// <summary>
        /// 是否末级
        /// </summary>
        public bool IS_LEAF { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public List<T_OG_AGENCY_USER> Nav_Users { get; set; }
    }
}
