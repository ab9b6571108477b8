/*
 * The client's own version, as the login view and the update check show and send it.
 */
using System;
using System.Reflection;

namespace FenneNia.Client.Properties
{
    public static class AssemblyInfoUtil
    {
        /// <summary>
        /// 当前程序集版本
        /// </summary>
        public static Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }
    }
}
