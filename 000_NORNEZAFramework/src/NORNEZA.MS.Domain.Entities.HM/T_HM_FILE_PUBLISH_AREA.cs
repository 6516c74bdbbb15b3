using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_FILE_PUBLISH_AREA
    /// </summary>
    public class T_HM_FILE_PUBLISH_AREA : MesEntityBase
    {
        /// <summary>
        /// FILE_PUBLISH_ID
        /// </summary>
        public Guid? FILE_PUBLISH_ID { get; set; }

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
