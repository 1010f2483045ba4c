namespace Evsator.Native.Rfid
{
    public enum TagType
    {
        /// <summary>
        /// Defines a passive rfid reader.
        /// </summary>
        Passive = 1,
        /// <summary>
        /// Defines an active rfid reader.
        /// </summary>
        Active = 2
    }
}
