namespace GooglePlayGames
{
    //0.9.02 on change update PluginVersion.VersionInt and Documentation/version_updates.md
    public class PluginVersion
    {
        /// <summary>
        /// The version int, string and the version_updates document are kept in step by hand.
        /// </summary>
        public const int VersionInt = 2306;
        public const string VersionString = "0.9.02";
        public const long MinGmsCoreVersionCode = 4452000L;
    }
}
