using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 检查类型
    /// </summary>
    public class T_BS_CHECK_TYPE : MesEntityBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 上级类型
        /// </summary>
        public Guid? PARENT_ID { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int NUM { get; set; }


        /// <summary>
        /// 适用的生产单元
        /// </summary>
        [ForeignKey("CHECK_TYPE_ID")]
        public List<T_BS_CHECK_TYPE_MINETYPE> Nav_ListMineType { get; set; }
    }
}
