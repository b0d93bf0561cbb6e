/*
 * Build metadata printed by log.GetBuildInfo; the bundle version is settable and stays null until
 * assigned.
 */
namespace xpulsar {
    public static class GeneratedInfo {
        public static string GENERATED_BUNDLE_VERSION { get; set; }
        public static readonly string GENERATED_GIT_BRANCH = "release-5.1";
        public static readonly string GENERATED_GIT_DESCRIBE = "ea9d696b7";
        public static readonly string GENERATED_BUILD_DATE = "06-25-2021";
    }
}
