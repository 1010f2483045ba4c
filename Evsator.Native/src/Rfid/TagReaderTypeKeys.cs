/*
 * Reader type values; the code here treats anything other than "passive" as active.
 */
namespace Evsator.Native.Rfid
{
    public static class TagReaderTypeKeys
    {
        public static readonly string Passive = "passive";
        public static readonly string Active = "active";
    }
}
