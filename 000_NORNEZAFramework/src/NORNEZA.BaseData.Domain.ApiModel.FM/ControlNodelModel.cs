
/*
 * One cascader option: a string value paired with the label shown.
 */
namespace NORNEZA.BaseData.Domain.ApiModel.FM
{
    /// <summary>
    /// 级联选项
    /// </summary>
    public class ControlNodelModel
    {
        public string Value { get; set; }

        public string Label { get; set; }
    }
}
