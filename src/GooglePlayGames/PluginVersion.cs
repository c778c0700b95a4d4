namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// Version information
    /// </summary>
    public class PluginVersion
    {
        public const string VersionKeyCPP = "00911";
        public const string VersionKeyU5 = "00915";
        public const int VersionInt = 2325;
        public const string VersionString = "0.9.15";


        /// <summary>
        /// VersionKey follows the U5 key, not the CPP key, although both are kept.
        /// </summary>
        public const string VersionKey = VersionKeyU5;
        public const int MinGmsCoreVersionCode = 0; // minimum expected version of GmsCore (for game services)
    }
}
