using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.ApiModel.PF
{
    /// <summary>
    /// 系统编码生成条件
    /// </summary>
    public class SystemCodeFilter : BaseFilter
    {
        /// <summary>
        /// 编码类型
        /// </summary>
        public int CodeType { get; set; }

        /// <summary>
        /// 生成个数
        /// </summary>
        public int Count { get; set; }
    }
}
