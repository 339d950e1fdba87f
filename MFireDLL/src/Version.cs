using System;
using System.Reflection;

namespace MFireDLL
{
    public class Version
    {
        /// <summary>
        /// This function returns the library version.
        /// </summary>
        public static string GetVersion()
        {            
            // Only the fourth component of the assembly version is kept; the other three come from
            // VersionInfo.
            string sVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // This throws if the assembly version has fewer than four components.
            sVersion = sVersion.Split('.')[3];                                        

            return string.Format("{0}.{1}.{2}.{3}",
                VersionInfo.iVersionMajor.ToString(),
                VersionInfo.iVersionMinor.ToString(),
                VersionInfo.iVersionRevision.ToString(),
                sVersion);
            
        }
    }
}
