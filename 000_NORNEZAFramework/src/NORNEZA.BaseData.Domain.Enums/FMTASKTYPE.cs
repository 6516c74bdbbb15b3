namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 任务类型
    /// </summary>
    public enum FMTASKTYPE
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 0,

        /// <summary>
        /// 业务操作任务
        /// </summary>
        BizOperationTask = 1,

        /// <summary>
        /// 流程服务任务
        /// </summary>
        PF_251_SERVICE_TASK = 2,
    }
}
