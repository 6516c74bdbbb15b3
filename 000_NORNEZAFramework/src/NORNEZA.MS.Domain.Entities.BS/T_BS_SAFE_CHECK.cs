using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// T_BS_SAFE_CHECK
    /// </summary>
    public class T_BS_SAFE_CHECK : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// CREACTTYPE
        /// </summary>
        public CREACTTYPEEnum CREACTTYPE { get; set; }

        /// <summary>
        /// DEPARTMENTID
        /// </summary>
        public Guid? DEPARTMENTID { get; set; }

        /// <summary>
        /// RISKSTATE
        /// </summary>
        public int RISKSTATE { get; set; }

        /// <summary>
        /// STATUCHECK
        /// </summary>
        public int STATUCHECK { get; set; }

        /// <summary>
        /// STATUSPLAN
        /// </summary>
        public int STATUSPLAN { get; set; }

        /// <summary>
        /// USERID_DOPLAN
        /// </summary>
        public Guid? USERID_DOPLAN { get; set; }

        /// <summary>
        /// APPROVE_CHECKAUDIT_ID
        /// </summary>
        public Guid? APPROVE_CHECKAUDIT_ID { get; set; }


        /// <summary>
        /// APPROVE_ID
        /// </summary>
        public Guid? APPROVE_ID { get; set; }

        /// <summary>
        /// 检查状态
        /// </summary>
        public STATECHECK STATECHECK { get; set; }

        /// <summary>
        /// 检查人员
        /// </summary>
        public string CheckUsers { get; set; }

        /// <summary>
        /// 检查时间
        /// </summary>
        public DateTime? CHECKTIME { get; set; }

        /// <summary>
        /// 检查类型
        /// </summary>
        public Guid? CHECK_TYPE_ID { get; set; }


        /// <summary>
        /// 检查对象（生产单元 BSMineTypeEnum 的值）
        /// </summary>
        public int? CHECKOBJECT { get; set; }


        /// <summary>
        /// 检查类型层级
        /// </summary>
        public Guid? CHECK_TYPE_LEVEL_ID { get; set; }


        /// <summary>
        /// 检查类型层级
        /// </summary>
        [ForeignKey("CHECK_TYPE_LEVEL_ID")]
        public T_BS_CHECK_TYPE_LEVEL Nav_CheckTypeLevel { get; set; }
    }
}
