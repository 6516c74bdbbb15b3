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

        /// <summary>
        /// 全公司
        /// </summary>
        [Description("全公司")]
        CompanyWorks = 0,


        /// <summary>
        /// 露天矿
        /// </summary>
        [Description("露天矿")]
        OpenPitMine = 10,


        /// <summary>
        /// 选矿厂
        /// </summary>
        [Description("选矿厂")]
        ConcentratorSystem = 20,


        /// <summary>
        /// 尾矿库
        /// </summary>
        [Description("尾矿库")]
        TailingsSystem = 30,
    }
}
