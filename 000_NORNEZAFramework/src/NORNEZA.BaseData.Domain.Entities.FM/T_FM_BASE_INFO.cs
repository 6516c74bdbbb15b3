using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【企业基本信息】
    /// </summary>
    public class T_FM_BASE_INFO : MesEntityBase
    {
    }
}
