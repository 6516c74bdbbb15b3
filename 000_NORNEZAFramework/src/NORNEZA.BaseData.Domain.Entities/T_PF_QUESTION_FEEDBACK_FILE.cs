using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_QUESTION_FEEDBACK_FILE
    /// </summary>
    public class T_PF_QUESTION_FEEDBACK_FILE : MesEntityBase
    {
    }
}
