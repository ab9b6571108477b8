/*
 * Reports the version of the entry assembly, falling back to the executing assembly when
 * GetEntryAssembly returns null.
 */
using System;
using System.Reflection;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 程序（FenneNia.exe）的版本号
    /// </summary>
    public static class AssemblyInfoUtil
    {
        public static Version Version
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return assembly.GetName().Version;
            }
        }
    }
}
