/*
 * Declares orientation enums and a service that reports the current orientation and reads or sets
 * the allowed ones.
 */
namespace xpulsar.DependencyServices

{
    public enum DeviceOrientation_t { Undefined, Landscape, Portrait};
    /// <summary>
    /// Undefined is last here, so a default SupportedOrientation_t value is Landscape, not
    /// Undefined.
    /// </summary>
    public enum SupportedOrientation_t { Landscape, Portrait, LandscapeAndPortrait, Undefined};

    public interface IDeviceOrientation
    {
        DeviceOrientation_t GetOrientation();
        SupportedOrientation_t GetSupportedOrientations();
        void SetSupportedOrientations(SupportedOrientation_t supportedOrientations);
    }
}
