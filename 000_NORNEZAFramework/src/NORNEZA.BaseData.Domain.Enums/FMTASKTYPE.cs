using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 待办类型
    /// </summary>
    public enum FMTASKTYPE
    {
        [Description("默认")]
        Default = 0,
    }
}
