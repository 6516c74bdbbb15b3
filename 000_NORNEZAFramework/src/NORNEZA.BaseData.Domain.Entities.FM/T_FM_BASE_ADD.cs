using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【企业地址】
    /// </summary>
    public class T_FM_BASE_ADD : MesEntityBase
    {
    }
}
