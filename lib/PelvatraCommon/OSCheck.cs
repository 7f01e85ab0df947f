using System;

namespace PelvatraCommon
{
    public static class OSCheck
    {
        /// <summary>
        /// On Windows: Windows Server 2016, Windows 10 (1607) or later, that is version 10.0 build
        /// 14393 or later. Elsewhere (Mono) the rule does not apply.
        /// </summary>
        public static bool TestOS()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
                return true;
            return os.Version >= new Version(10, 0, 14393);
        }
    }
}
