namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// SearchModel
    /// </summary>
    public class SearchModel
    {
        /// <summary>
        /// Nav_Form
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.T_PF_FORM Nav_Form { get; set; }

        /// <summary>
        /// Nav_FormQuery
        /// </summary>
        public List<NORNEZA.BaseData.Domain.Entities.T_PF_FORM_QUERY> Nav_FormQuery { get; set; }
    }
}
