/*
 * Controls an active RFID reader: connects by MAC address, starts filtered tag reads, stops them
 * and disconnects.
 */
namespace Evsator.Native.Rfid
{
    public interface IActiveReader
    {
        void Connect(string macAddress);
        void Disconnect();
        void StartTagReads(string[] rfidTagFilters);
        void StopTagReads();
    }
}
