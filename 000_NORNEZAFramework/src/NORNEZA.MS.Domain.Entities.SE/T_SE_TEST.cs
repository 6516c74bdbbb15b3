using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TEST
    /// </summary>
    public class T_SE_TEST : MesEntityBase
    {

        /// <summary>
        /// 试题类型
        /// </summary>
        public SETestTypeEnum TYPE { get; set; }

        /// <summary>
        /// 答案
        /// </summary>
        public int ANSWER { get; set; }

        /// <summary>
        /// 培训名称
        /// </summary>
        public string TRAINNAME { get; set; }

        /// <summary>
        /// 知识点
        /// </summary>
        public List<T_SE_TEST_LIST_POINT> Nav_Points { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public List<T_SE_TEST_LIST_POST> Nav_Posts { get; set; }
    }
}
