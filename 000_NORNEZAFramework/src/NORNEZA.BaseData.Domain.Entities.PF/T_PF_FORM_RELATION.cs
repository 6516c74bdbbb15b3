/*
 * Entity that links a page form to a code, with SRC_ID recording the template row it was copied
 * from.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_FORM_RELATION
    /// </summary>
    public class T_PF_FORM_RELATION : MesEntityBase
    {
        public Guid? PAGE_FORM_ID { get; set; }



        public string CODE { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
