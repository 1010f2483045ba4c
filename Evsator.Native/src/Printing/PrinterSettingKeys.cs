/*
 * Names the user setting key under which the printer address is stored.
 */
namespace Evsator.Native.Printing
{
    public class PrinterSettingKeys
    {
        public const string Address = "printerMacAddress";
    }
}
