using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【固件文件】
    /// </summary>
    public class T_OP_FILE_FIRMWARE : MesEntityBase
    {
    }
}
