/*
 * Marks a method with a read-only description string, set once through the constructor and read
 * through Description.
 */
namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 动作说明
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ActionDescriptionAttribute : Attribute
    {
        public ActionDescriptionAttribute(string description)
        {
            Description = description;
        }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; }
    }
}
