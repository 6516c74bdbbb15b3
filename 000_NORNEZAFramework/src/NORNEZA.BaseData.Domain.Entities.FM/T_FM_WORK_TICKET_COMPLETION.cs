using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_WORK_TICKET_COMPLETION】
    /// </summary>
    public class T_FM_WORK_TICKET_COMPLETION : MesEntityBase
    {
    }
}
