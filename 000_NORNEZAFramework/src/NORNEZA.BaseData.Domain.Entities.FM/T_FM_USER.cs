using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER
    /// </summary>
    public class T_FM_USER : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Nav_UserSignFiles
        /// </summary>
        public List<T_FM_USER_SIGNFILE> Nav_UserSignFiles { get; set; }
    }
}
