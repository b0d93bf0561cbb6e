// Stand-in for Plugin.Geolocator: the device's position is read from the console as "latitude,longitude".
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using StandIn;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position ?? throw new ArgumentNullException(nameof(position));
        }

        public Position Position { get; }
    }

    public enum GeolocationError
    {
        PositionUnavailable,
        Unauthorized
    }

    public class PositionErrorEventArgs : EventArgs
    {
        public PositionErrorEventArgs(GeolocationError error)
        {
            Error = error;
        }

        public GeolocationError Error { get; }
    }

    public interface IGeolocator
    {
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new ConsoleGeolocator();
    }

    /// <summary>
    /// Asks the console for "latitude,longitude" (decimal degrees, '.' as decimal point). An empty
    /// answer means no position could be had: null, as the caller gets when none arrives in time.
    /// </summary>
    sealed class ConsoleGeolocator : IGeolocator
    {
        /// <summary>
        /// This stub ignores timeout, token and includeHeading, and waits for as long as the
        /// console takes to answer. Plugin.Geolocator gives up once the timeout has passed and
        /// stops when the token is cancelled.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            while (true) {
                var answer = StandInConsole.Ask("Location: latitude,longitude (empty: none):")?.Trim();
                if (string.IsNullOrEmpty(answer))
                    return Task.FromResult<Position>(null);
                var parts = answer.Split(',');
                if (parts.Length == 2
                    && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude)
                    && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude)
                    && Math.Abs(latitude) <= 90 && Math.Abs(longitude) <= 180)
                    return Task.FromResult(new Position(latitude, longitude));
                StandInConsole.WriteLine($"Not a position: {answer}");
            }
        }
    }
}
