/*
 * One tag read sent to the page: identifier, signal strength, tag kind.
 */
namespace Evsator.Native.Rfid
{
    public class TagReadMessageData
    {
        public string Id { get; set; }
        public double Rssi { get; set; }
        public TagType TagType { get; set; }
    }
}
