using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 安全调查知识点
    /// </summary>
    public class T_SE_SAFE_SURVEY_LIST_POINT : MesEntityBase
    {

        /// <summary>
        /// 问卷
        /// </summary>
        public Guid? SAFE_SURVEY_ID { get; set; }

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
