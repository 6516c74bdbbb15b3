using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_SYNC_LOG】
    /// </summary>
    public class T_FM_SYNC_LOG : MesEntityBase
    {
    }
}
