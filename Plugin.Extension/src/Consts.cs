/*
 * Compile-time constants for the plugin: a license module id, a PIN, logging endpoints, release
 * labels and naming strings. Because they are const, any other assembly that uses them must be
 * rebuilt when one changes.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string IikoUserPin = "<IIKO_USER_PIN>";

        public const string SentryDsn = "https://<SENTRY_KEY>@sentry.braleria.example/49";
        public const string ElkUrl = "https://crm4rest.elk.braleria.example";

        public const string ReleaseVersion = "0.5.3";
        public const string ReleaseType = "dev";

        public const string ProjectName = "iiko-ixtano";
        public const string SourceName = "plugin";
        public const string PluginName = "IxtanoPlugin";
    }
}
