using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_DEPARTMENT_COMPLETION : MesEntityBase
    {
        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }



        /// <summary>
        /// 部门名称
        /// </summary>
        public string DEPARTMENT_NAME { get; set; }



        /// <summary>
        /// 车间
        /// </summary>
        public Guid? SHOP_DEPARTMENT_ID { get; set; }



        /// <summary>
        /// 车间名称
        /// </summary>
        public string SHOP_DEPARTMENT_NAME { get; set; }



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
        /// 生产单元
        /// </summary>
        public int? MINE_TYPE { get; set; }



        /// <summary>
        /// 月份
        /// </summary>
        public DateTime MONTH { get; set; }



        /// <summary>
        /// 月份
        /// </summary>
        public string MONTHStr { get; set; }



        /// <summary>
        /// 完成率
        /// </summary>
        public double CALC { get; set; }



        /// <summary>
        /// 总数
        /// </summary>
        public int TOTAL_COUNT { get; set; }



        /// <summary>
        /// 完成数
        /// </summary>
        public int FINISH_COUNT { get; set; }



        /// <summary>
        /// 按时完成数
        /// </summary>
        public int ONTIME_COUNT { get; set; }



        /// <summary>
        /// 完成率
        /// </summary>
        public double FINISH_RATE { get; set; }



        /// <summary>
        /// 按时完成率
        /// </summary>
        public double NORMAL_FINISH_RATE { get; set; }



        /// <summary>
        /// 排名
        /// </summary>
        public int NUM { get; set; }



        /// <summary>
        /// 倒序排名
        /// </summary>
        public int OBTUSENUM { get; set; }



        /// <summary>
        /// 待办数
        /// </summary>
        public int WAITTING_COUNT { get; set; }



        /// <summary>
        /// 超期完成数
        /// </summary>
        public int OVER_FINISH_COUNT { get; set; }
    }
}
