using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_RISK_AREA
    /// </summary>
    public class T_HM_RISK_AREA : TreeEntityBase<T_HM_RISK_AREA>
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Nav_Department
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }
    }
}
