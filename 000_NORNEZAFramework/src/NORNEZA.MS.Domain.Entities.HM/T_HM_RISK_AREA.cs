using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 风险区
    /// </summary>
    public class T_HM_RISK_AREA : TreeEntityBase<T_HM_RISK_AREA>
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }
    }
}
