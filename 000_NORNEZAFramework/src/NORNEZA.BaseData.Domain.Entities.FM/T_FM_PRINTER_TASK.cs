using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【PRINTER_TASK】
    /// </summary>
    public class T_FM_PRINTER_TASK : MesEntityBase
    {
    }
}
