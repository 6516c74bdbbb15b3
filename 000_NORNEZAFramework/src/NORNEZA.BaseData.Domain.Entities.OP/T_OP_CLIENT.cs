using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【客户端信息】
    /// </summary>
    public class T_OP_CLIENT : MesEntityBase
    {
    }
}
