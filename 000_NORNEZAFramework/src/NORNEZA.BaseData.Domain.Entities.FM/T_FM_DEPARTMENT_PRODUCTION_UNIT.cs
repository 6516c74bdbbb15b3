/*
 * Link row between a department and an enum entry, collected into the department's
 * Nav_ProdutionUnit list.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【DEPARTMENT_PRODUCTION_UNIT】
    /// </summary>
    public class T_FM_DEPARTMENT_PRODUCTION_UNIT : MesEntityBase
    {
        public Guid? DEPARTMENT_ID { get; set; }

        public Guid? ENUMS_ID { get; set; }

        public T_FM_ENUMS Nav_Enums { get; set; }
    }
}
