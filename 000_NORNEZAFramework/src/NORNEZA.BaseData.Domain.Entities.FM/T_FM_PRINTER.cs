using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【PRINTER】
    /// </summary>
    public class T_FM_PRINTER : MesEntityBase
    {
    }
}
