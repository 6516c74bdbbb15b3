namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 查询条件：组织、过滤组、导航、排序
    /// </summary>
    public class BaseFilter
    {
        public BaseFilter()
        {
        }

        public BaseFilter(Guid? orgId)
        {
            OrgId = orgId;
        }

        public BaseFilter(Guid? orgId, FilterOrgTypeEnum orgType)
        {
            OrgId = orgId;
            OrgType = orgType;
        }

        /// <summary>
        /// 组织，查询只返回该组织的数据
        /// </summary>
        public Guid? OrgId { get; set; }

        /// <summary>
        /// 忽略组织条件（组织过滤方式为 IgnoreRule 时亦然）
        /// </summary>
        public bool IgnoreOrgRule { get => ignoreOrgRule || OrgType == FilterOrgTypeEnum.IgnoreRule; set => ignoreOrgRule = value; }

        private bool ignoreOrgRule;

        /// <summary>
        /// 忽略数据权限
        /// </summary>
        public bool IgnoreDataRule { get; set; }

        /// <summary>
        /// 需要的字段（返回完整实体时包含它们）
        /// </summary>
        public IList<string> SelectField { get; set; } = new List<string>();

        /// <summary>
        /// 过滤组
        /// </summary>
        public FilterGroup FilterGroup { get; set; } = new FilterGroup();

        /// <summary>
        /// 加载的导航路径
        /// </summary>
        public ICollection<string> Include { get; set; } = new List<string>();

        /// <summary>
        /// 排序字段
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// 排序方向
        /// </summary>
        public DbOrder Order { get; set; }

        /// <summary>
        /// 多字段排序，在 Sort 之后
        /// </summary>
        public List<DataOrder> Orders { get; set; } = new List<DataOrder>();

        /// <summary>
        /// 是否指定租户库
        /// </summary>
        public bool IsSpecifyDb { get; set; }

        /// <summary>
        /// 指定的租户
        /// </summary>
        public string SpecifyTenant { get; set; }


        /// <summary>
        /// 树的层级，-1 为全部
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 树查询是否带出父节点
        /// </summary>
        public bool IsParentData { get; set; }

        /// <summary>
        /// 组织；未给出时为会话的组织，都没有时为空 Guid
        /// </summary>
        public Guid GetOrgId()
        {
            return OrgId ?? NORNEZA.Infrastructure.Api.AppContext.CurrentSession?.OrgId ?? Guid.Empty;
        }


        /// <summary>
        /// 组织过滤方式
        /// </summary>
        public FilterOrgTypeEnum OrgType { get; set; }
    }
}
