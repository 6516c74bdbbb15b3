using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【编码规则流水日志】
    /// </summary>
    public class T_PF_CODE_RULE_SERIAL_LOG : MesEntityBase
    {
    }
}
