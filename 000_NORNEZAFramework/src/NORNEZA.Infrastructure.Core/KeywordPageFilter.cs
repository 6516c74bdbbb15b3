namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 分页查询条件
    /// </summary>
    public class KeywordPageFilter : BasePageFilter
    {
    

        /// <summary>
        /// 查询值
        /// </summary>
        public string SearchValue { get; set; }

        /// <summary>
        /// 查询参数
        /// </summary>
        public string QueryParam { get; set; }

        /// <summary>
        /// 菜单参数
        /// </summary>
        public string MenuParameter { get; set; }
    }
}
