/*
 * Entity that adds no members to the shared entity base.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_HIDDEN_DANGER_RECTIFICATION : MesEntityBase
    {
    }
}
