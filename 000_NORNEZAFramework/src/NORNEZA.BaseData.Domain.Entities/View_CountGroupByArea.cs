using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 按区域统计的检查
    /// </summary>
    public class View_CountGroupByArea : MesEntityBase
    {
        /// <summary>
        /// 检查
        /// </summary>
        public Guid CHECK_ID { get; set; }
    }
}
