using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_CODE_RULE_RUN_LOG
    /// </summary>
    public class T_PF_CODE_RULE_RUN_LOG : MesEntityBase
    {
    }
}
