namespace NORNEZA.BaseData.Domain.ApiModel.EX
{
    /// <summary>
    /// 实体信息
    /// </summary>
    public class EntityModel
    {
        /// <summary>
        /// 实体名称
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// 模块
        /// </summary>
        public int ModuleType { get; set; }
    }
}
