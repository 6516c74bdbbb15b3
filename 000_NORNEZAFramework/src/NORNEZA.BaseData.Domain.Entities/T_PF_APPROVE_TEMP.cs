using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_TEMP】
    /// </summary>
    public class T_PF_APPROVE_TEMP : MesEntityBase
    {
    }
}
