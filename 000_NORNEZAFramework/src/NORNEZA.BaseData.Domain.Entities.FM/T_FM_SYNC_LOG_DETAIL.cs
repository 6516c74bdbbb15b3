using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_SYNC_LOG_DETAIL】
    /// </summary>
    public class T_FM_SYNC_LOG_DETAIL : MesEntityBase
    {
    }
}
