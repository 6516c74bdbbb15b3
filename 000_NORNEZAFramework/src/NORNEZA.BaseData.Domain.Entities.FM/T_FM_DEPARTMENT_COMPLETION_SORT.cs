using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_DEPARTMENT_COMPLETION_SORT : MesEntityBase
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
        /// 班组
        /// </summary>
        public Guid? TEAM_ID { get; set; }



        /// <summary>
        /// 班组名称
        /// </summary>
        public string TEAM_NAME { get; set; }



        /// <summary>
        /// 排名
        /// </summary>
        public int NUM { get; set; }



        /// <summary>
        /// 完成率：未赋值时为班组完成数 / 班组任务总数（总数为 0 时为 0）
        /// </summary>
        public double CALC { get => calcSet ?? (TEAM_TOTAL_COUNT == 0 ? 0 : (double)TEAM_FINISH_COUNT / TEAM_TOTAL_COUNT); set => calcSet = value; }
        private double? calcSet;



        /// <summary>
        /// 许可作业完成率：未赋值时为岗位完成数 / 岗位任务总数（总数为 0 时为 0）
        /// </summary>
        public double CALC_LICENSE { get => calcLicenseSet ?? (POST_TOTAL_COUNT == 0 ? 0 : (double)POST_FINISH_COUNT / POST_TOTAL_COUNT); set => calcLicenseSet = value; }
        private double? calcLicenseSet;



        /// <summary>
        /// 班组任务总数
        /// </summary>
        public int TEAM_TOTAL_COUNT { get; set; }



        /// <summary>
        /// 班组完成数
        /// </summary>
        public int TEAM_FINISH_COUNT { get; set; }



        /// <summary>
        /// 班组按时完成数
        /// </summary>
        public int TEAM_ONTIME_FINISH_COUNT { get; set; }



        /// <summary>
        /// 岗位任务总数
        /// </summary>
        public int POST_TOTAL_COUNT { get; set; }



        /// <summary>
        /// 岗位完成数
        /// </summary>
        public int POST_FINISH_COUNT { get; set; }



        /// <summary>
        /// 岗位按时完成数
        /// </summary>
        public int POST_ONTIME_FINISH_COUNT { get; set; }



        /// <summary>
        /// 交接班总数
        /// </summary>
        public int HANDOVER_TOTAL_COUNT { get; set; }



        /// <summary>
        /// 交接班完成数
        /// </summary>
        public int HANDOVER_FINISH_COUNT { get; set; }



        /// <summary>
        /// 交接班按时完成数
        /// </summary>
        public int HANDOVER_ONTIME_FINISH_COUNT { get; set; }
    }
}
