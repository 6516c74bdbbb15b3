/*
 * Looks a type up by name across every assembly loaded in the current AppDomain.
 */
namespace NORNEZA.Utility
{
    /// <summary>
    /// 反射辅助
    /// </summary>
    public static class ReflectHelper
    {
        /// <summary>
        /// 在当前应用域已加载的程序集中按名称（类名或全名）找类型；无则为 null
        /// </summary>
        public static Type FindTypeInCurrentDomain(this string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException ex)
                {
                    // Assemblies that only partly load still offer the types that did load.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                // Simple-name matches count only for classes, and full names win only within one
                // assembly, so an earlier assembly's class hit beats a later exact full name.
                var type = types.FirstOrDefault(t => t.FullName == typeName) ?? types.FirstOrDefault(t => t.Name == typeName && t.IsClass);
                if (type != null)
                    return type;
            }
            return null;
        }
    }
}
