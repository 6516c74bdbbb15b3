namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 签到状态
    /// </summary>
    public enum Signins
    {
        /// <summary>
        /// 未签到
        /// </summary>
        UN_SignIn = 0,

        /// <summary>
        /// 已签到
        /// </summary>
        sign_In = 1,
    }
}
