namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 按名称初始化表单配置的方式
    /// </summary>
    public enum PFInitFormConfigTypeEnum
    {
        /// <summary>
        /// 按实体生成：名称合条件、尚无表单的实体各生成表单、表格及其列、单页编辑及其编辑列
        /// </summary>
        Entity = 0,

        /// <summary>
        /// 从来源组织复制：编号合条件的表单连同其配置复制到目标组织
        /// </summary>
        SrcOrg = 1,
    }
}
