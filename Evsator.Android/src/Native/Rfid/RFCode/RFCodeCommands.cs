/*
 * Holds the text commands ActiveReader writes to the reader, each ended by a carriage return, the
 * same terminator MessageProcessor uses to split the reader's replies.
 */
namespace Evsator.Native.Rfid.RFCode
{
    public static class RFCodeCommands
    {
        public static readonly string SetDefaultGroupCode = @"G,LOCATE,04,0,0,0" + "\r";
        public static readonly string SetSsiModeToReturnSingleStrongestRadioValue = @"S,1" + "\r";
        public static readonly string SetReducedDetectionRange = @"R,5" + "\r";
        public static readonly string SetReaderToTagDetectionMode = @"M,433" + "\r";
        public static readonly string SetReaderToStandByMode = @"M,0" + "\r";
    }
}
