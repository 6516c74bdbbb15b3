/*
 * Entity that declares nothing beyond MesEntityBase's members.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_USER_PRODUCTION_UNIT_SET : MesEntityBase
    {
    }
}
