/*
 * User-setting keys that hold the configured Bluetooth reader's type, MAC address and display
 * name.
 */
namespace Evsator.Native.Rfid
{
    public static class TagReaderSettingKeys
    {
        public static readonly string Type = "tagReaderType";
        public static readonly string MacAddress = "tagReaderMacAddress";
        public static readonly string DisplayName = "tagReaderName";
    }
}
