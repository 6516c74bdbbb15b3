using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业指导书附件表
    /// </summary>
    public class T_HM_OPERATION_INSTRUCTION_FILE : MesEntityBase
    {
    }
}
