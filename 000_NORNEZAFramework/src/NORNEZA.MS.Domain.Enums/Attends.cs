namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 参加方式
    /// </summary>
    public enum Attends
    {
        /// <summary>
        /// 须参加签到
        /// </summary>
        Required = 0,

        /// <summary>
        /// 查阅
        /// </summary>
        Read = 1,
    }
}
