using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 考试明细岗位
    /// </summary>
    public class T_SE_TEST_LIST_POST : MesEntityBase
    {

        /// <summary>
        /// 试题
        /// </summary>
        public Guid? TEST_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public Guid? POST_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public T_FM_USER_POST Nav_Post { get; set; }
    }
}
