using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 生产单元
    /// </summary>
    public enum FMProductionUnit
    {
        [Description("大通区")]
        datongqu = 1,
    }
}
