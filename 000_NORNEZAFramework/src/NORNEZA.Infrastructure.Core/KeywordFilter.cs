namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 带关键字的查询条件
    /// </summary>
    public class KeywordFilter : BaseFilter
    {
        /// <summary>
        /// 关键字，匹配编号或名称
        /// </summary>
        public string Keyword { get; set; }

        /// <summary>
        /// 参数1
        /// </summary>
        public string Parameter1 { get; set; }

        /// <summary>
        /// 参数2
        /// </summary>
        public string Parameter2 { get; set; }



        /// <summary>
        /// 附加参数3
        /// </summary>
        public string Parameter3 { get; set; }



        /// <summary>
        /// 附加参数4
        /// </summary>
        public string Parameter4 { get; set; }



        /// <summary>
        /// 附加参数5
        /// </summary>
        public string Parameter5 { get; set; }



        /// <summary>
        /// 附加参数6
        /// </summary>
        public string Parameter6 { get; set; }



        /// <summary>
        /// 参数10
        /// </summary>
        public string Parameter10 { get; set; }



        /// <summary>
        /// 参数11
        /// </summary>
        public string Parameter11 { get; set; }


        /// 附加参数7
        /// </summary>
        public string Parameter7 { get; set; }



        /// <summary>
        /// 附加参数8
        /// </summary>
        public string Parameter8 { get; set; }



        /// <summary>
        /// 附加参数9
        /// </summary>
        public string Parameter9 { get; set; }



        /// <summary>
        /// 另外要查看的组织
        /// </summary>
        public List<Guid> OrgRule { get; set; } = new List<Guid>();


        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime TimeStart { get; set; }


        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime TimeEnd { get; set; }

        /// <summary>
        /// 本条件自身的谓词（关键字），取数时按实体生成
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public KeywordPredicate Predicate => new KeywordPredicate(this);

        /// <summary>
        /// 本条件（组织、过滤组、排序、分页）
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public BaseFilter BaseFilter => this;
    }
}
