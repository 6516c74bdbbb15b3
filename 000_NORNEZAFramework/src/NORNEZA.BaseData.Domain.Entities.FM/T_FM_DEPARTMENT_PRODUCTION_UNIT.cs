using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 部门生产单元
    /// </summary>
    public class T_FM_DEPARTMENT_PRODUCTION_UNIT : MesEntityBase
    {
        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 生产单元
        /// </summary>
        public Guid? ENUMS_ID { get; set; }

        /// <summary>
        /// 生产单元
        /// </summary>
        public T_FM_ENUMS Nav_Enums { get; set; }
    }
}
