using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【RFID卡】
    /// </summary>
    public class T_OP_RFID_CARD : MesEntityBase
    {
    }
}
