using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【通知】
    /// </summary>
    public class T_FM_NOTICE : MesEntityBase
    {
    }
}
