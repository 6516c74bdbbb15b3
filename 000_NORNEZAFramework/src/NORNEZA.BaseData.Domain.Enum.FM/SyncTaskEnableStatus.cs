
/*
 * Defines the enable states of a synchronization task, with Enable as zero.
 */
namespace NORNEZA.BaseData.Domain.Enum.FM
{
    /// <summary>
    /// 同步任务启用状态
    /// </summary>
    public enum SyncTaskEnableStatus
    {
        Enable = 0,
    }
}
