using System.Threading.Tasks;

namespace Evsator.Native.Rfid
{
    /// <summary>
    /// Provides a contract for the different passive readers the library supports to implement.
    /// </summary>
    public interface IPassiveReader
    {
        /// <summary>
        /// Initializes the reader.
        /// </summary>
        /// <param name="configuredReaderName">The name of the configured reader.</param>
        /// <returns>Task</returns>
        Task InitializeAsync(string configuredReaderName);

        /// <summary>
        /// Disconnects and cleans up the connected reader.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Sets the rfid tags for the filter to be used.
        /// </summary>
        /// <param name="rfidTags">The tags to set to the reader.</param>
        void SetTagFilter(string[] rfidTags);

        /// <summary>
        /// Clears the current tag filter.
        /// </summary>
        void ClearRfidTagFilter();
    }
}
