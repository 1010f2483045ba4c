/*
 * Holds one location fix to send: latitude, longitude and error always; altitude, bearing and
 * speed are nullable and can be absent.
 */
namespace Evsator.Native.Location
{
    public interface ILocationMessage
    {
        double? Altitude { get; set; }
        double? Bearing { get; set; }
        double Error { get; set; }
        double Latitude { get; set; }
        double Longitude { get; set; }
        double? Speed { get; set; }

        void Send();
    }
}
