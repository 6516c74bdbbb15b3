using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 标准化创建类型
    /// </summary>
    public enum SCType
    {
        [Description("制度")]
        System = 1,
        [Description("制度创建")]
        Rule = 1,
        [Description("责任制")]
        Duty = 2,
        [Description("责任制创建")]
        Responsibility = 2,
        [Description("岗位安全操作规程和指导书")]
        JobGuide = 3,
        [Description("岗位安全操作规程和指导书")]
        OperatingProcedure = 3,
        [Description("应急预案")]
        Emergencyplan = 4,
        [Description("应急预案修订记录")]
        EmergencyPlan = 4,
    }
}
