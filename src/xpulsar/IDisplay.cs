/*
 * Exposes display width and height, their pixel counterparts and the status bar height.
 */
namespace xpulsar
{
    public interface IDisplay
    {
        int Height { get; }
        int Width { get; }

        int PixelWidth { get; }

        int PixelHeight { get; }

        int StatusBarHeight { get; }
    }
}
