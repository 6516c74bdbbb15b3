
/*
 * Units for a sync period, with explicit values 0 to 2.
 */
namespace NORNEZA.BaseData.Domain.Enum.FM
{
    /// <summary>
    /// 同步周期单位
    /// </summary>
    public enum SyncTaskUnit
    {
        Seconds = 0,

        Minutes = 1,

        Hours = 2,
    }
}
