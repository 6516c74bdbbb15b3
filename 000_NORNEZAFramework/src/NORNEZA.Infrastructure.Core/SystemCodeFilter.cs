namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 取系统编码的条件：编码类型、个数、组织
    /// </summary>
    public class SystemCodeFilter
    {
        /// <summary>
        /// 编码类型
        /// </summary>
        public int CodeType { get; set; }

        /// <summary>
        /// 取编码的个数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 组织
        /// </summary>
        public Guid? OrgId { get; set; }
    }
}
