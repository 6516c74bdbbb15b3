namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 审批人类型
    /// </summary>
    public enum APPROVEUSERTYPE
    {
        /// <summary>
        /// 指定审批人
        /// </summary>
        APPROVE_USER = 0,

        /// <summary>
        /// 审批人及姓名
        /// </summary>
        APPROVE_USER_ID_AND_USERNAME = 1,
    }
}
