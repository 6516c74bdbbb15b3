using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 标准化创建类型（GetFileCode 的编号：0 ZD、1 ZRZ、2 GWGC、3 YJYA）
    /// </summary>
    public enum SCType
    {
        [Description("制度")]
        System = 0,
        [Description("责任制")]
        Responsibility = 1,
        [Description("岗位安全操作规程和指导书")]
        OperatingProcedure = 2,
        [Description("应急预案")]
        EmergencyPlan = 3,
    }
}
