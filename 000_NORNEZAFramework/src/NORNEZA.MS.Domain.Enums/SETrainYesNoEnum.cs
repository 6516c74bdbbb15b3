namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 是否
    /// </summary>
    public enum SETrainYesNoEnum
    {
        /// <summary>
        /// 否
        /// </summary>
        NO = 0,
    }
}
