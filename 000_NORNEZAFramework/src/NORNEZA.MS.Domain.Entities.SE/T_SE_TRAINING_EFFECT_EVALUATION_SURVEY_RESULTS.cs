using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 培训效果评估调查结果
    /// </summary>
    public class T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS : MesEntityBase
    {
    }
}
