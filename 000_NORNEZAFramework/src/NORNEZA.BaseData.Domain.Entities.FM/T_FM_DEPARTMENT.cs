using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT】
    /// 部门
    /// </summary>
    public class T_FM_DEPARTMENT : MesEntityBase
    {

        /// <summary>
        /// DEPARTMENT_TYPE
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }

        /// <summary>
        /// PARENT_ID
        /// </summary>
        public Guid? PARENT_ID { get; set; }
    }
}
