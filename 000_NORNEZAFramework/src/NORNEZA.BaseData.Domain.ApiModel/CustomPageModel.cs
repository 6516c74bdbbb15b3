namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// CustomPageModel
    /// </summary>
    public class CustomPageModel
    {
        /// <summary>
        /// Nav_Form
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.T_PF_FORM Nav_Form { get; set; }

        /// <summary>
        /// Nav_PageCustom
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.T_PF_PAGE_CUSTOM Nav_PageCustom { get; set; }
    }
}
