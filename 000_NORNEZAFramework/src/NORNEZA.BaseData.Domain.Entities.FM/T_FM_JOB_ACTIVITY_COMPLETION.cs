using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_JOB_ACTIVITY_COMPLETION : MesEntityBase
    {
        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }



        /// <summary>
        /// 车间
        /// </summary>
        public Guid? SHOP_DEPARTMENT_ID { get; set; }



        /// <summary>
        /// 班组
        /// </summary>
        public Guid? TEAM_ID { get; set; }



        /// <summary>
        /// 班组名称
        /// </summary>
        public string TEAM_NAME { get; set; }



        /// <summary>
        /// 表单名称
        /// </summary>
        public string FORM_NAME { get; set; }



        /// <summary>
        /// 车间名称
        /// </summary>
        public string SHOP_DEPARTMENT_NAME { get; set; }



        /// <summary>
        /// 总数
        /// </summary>
        public int TOTAL_COUNT { get; set; }



        /// <summary>
        /// 完成数
        /// </summary>
        public int FINISH_COUNT { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public DateTime MONTH { get; set; }
    }
}
