using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_MESSAGE_TEMPLATE】
    /// </summary>
    public class T_FM_MESSAGE_TEMPLATE : MesEntityBase
    {
    }
}
