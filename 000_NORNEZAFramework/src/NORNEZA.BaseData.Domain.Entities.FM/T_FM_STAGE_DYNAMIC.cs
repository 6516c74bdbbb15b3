using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【STAGE_DYNAMIC】
    /// </summary>
    public class T_FM_STAGE_DYNAMIC : MesEntityBase
    {
    }
}
