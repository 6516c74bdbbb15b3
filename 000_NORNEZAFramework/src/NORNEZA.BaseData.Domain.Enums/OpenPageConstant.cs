namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 通知打开的表单编码
    /// </summary>
    public static class OpenPageConstant
    {
        /// <summary>
        /// 职业危害辨识记录（驳回后由记录人重新填写）
        /// </summary>
        public const string HM100RESULTEPAGE = "HM099";
    }
}
