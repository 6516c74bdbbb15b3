namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 人员处理状态
    /// </summary>
    public enum FOUserShiftStatusEnum
    {
        未完成 = 0,
        切换中 = 1,
    }
}
