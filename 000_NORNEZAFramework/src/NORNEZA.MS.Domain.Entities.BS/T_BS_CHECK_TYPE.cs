using NORNEZA.Infrastructure.Core;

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
    }
}
