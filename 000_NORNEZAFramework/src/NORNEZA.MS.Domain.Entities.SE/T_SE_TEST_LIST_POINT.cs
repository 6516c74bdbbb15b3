using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 考试明细知识点
    /// </summary>
    public class T_SE_TEST_LIST_POINT : MesEntityBase
    {

        /// <summary>
        /// 试题
        /// </summary>
        public Guid? TEST_ID { get; set; }

        /// <summary>
        /// 知识点
        /// </summary>
        public Guid? POINT_ID { get; set; }

        /// <summary>
        /// 知识点
        /// </summary>
        public T_SE_TEST_ENUM_POINT Nav_Point { get; set; }
    }
}
