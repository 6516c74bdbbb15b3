/*
 * Kinds of form configuration, numbered 1 to 21 with no zero, so default(PFFormConfigVersionEnum)
 * matches no member.
 */
namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 表单配置的种类（配置改动时记录其版本）
    /// </summary>
    public enum PFFormConfigVersionEnum
    {
        /// <summary>
        /// The values run without gaps, so a new kind added as 22 leaves existing numbers
        /// unchanged.
        /// </summary>
        FormConfig = 1,
        ListConfig = 2,
        Edit = 3,
        PageEdit = 4,
        PageEditInto = 5,
        PageTablePanel = 6,
        PageTree = 7,
        PageChart = 8,
        PageChartParam = 9,
        MenuPageCustom = 10,
        PFTableEdit = 11,
        EditColumnFillMap = 12,
        EditColumnFillMapDetail = 13,
        SearchC = 14,
        PARAM = 15,
        CT_PF_BTN = 16,
        CT_PF_COLUMN = 17,
        CT_PF_COLUMN_FILTER = 18,
        表存储参数 = 19,
        树形列设置 = 20,
        查询 = 21,
    }
}
