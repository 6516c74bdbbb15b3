namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 交接班人员签到状态
    /// </summary>
    public enum T_UserShiftStatus
    {
        /// <summary>
        /// 未签到
        /// </summary>
        未签到 = 0,

        /// <summary>
        /// 已经签到
        /// </summary>
        已经签到 = 1,
    }
}
