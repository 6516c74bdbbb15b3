namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 流程模板类型
    /// </summary>
    public enum WorkflowTemplateTypeEnum
    {
        /// <summary>
        /// 审批流定义
        /// </summary>
        APPROVE_DEF = 0,
    }
}
