namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 当班/交接班记录状态
    /// </summary>
    public enum T_ChangeShiftRecordStatus
    {
        /// <summary>
        /// 草稿
        /// </summary>
        草稿 = 0,

        /// <summary>
        /// 等待班组人员签到
        /// </summary>
        等待指定的用户签到 = 1,

        /// <summary>
        /// 情况异常，等待班长审核
        /// </summary>
        等待指定的人员填写 = 2,

        /// <summary>
        /// 正常完成
        /// </summary>
        正常完成 = 3,

        /// <summary>
        /// 被驳回
        /// </summary>
        被驳回 = 9,
    }
}
