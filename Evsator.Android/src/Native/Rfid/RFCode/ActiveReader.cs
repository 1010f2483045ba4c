/*
 * Drives an active RFID reader over a Bluetooth socket. StartTagReads writes the setup commands,
 * hands the tag filters to the message processor and starts a background loop that reads the
 * socket and passes each chunk to that processor. StopTagReads clears the shared
 * ShouldListenForMessages flag, empties the filters and puts the reader on standby. Connect must
 * have opened the socket before either is called, since both fetch its streams.
 */
using System.IO;
using System.Text;
using Evsator.Native.Bluetooth;
using Evsator.Native;

namespace Evsator.Native.Rfid.RFCode
{
    [Component(typeof(IActiveReader), Lifetime = ComponentLifetime.SingleInstance)]
    public class ActiveReader : IActiveReader
    {
        /// <summary>
        /// Shared between the caller's thread and the background loop: start sets it, and stop, end
        /// of stream or a read error clear it.
        /// </summary>
        internal bool ShouldListenForMessages;
        private readonly IBluetoothSocketService _bluetoothSocketService;
        private readonly ITaskRunner _taskRunner;
        private readonly IMessageProcessor _messageProcessor;
        private readonly IConsoleLogger _consoleLogger;

        public ActiveReader(IBluetoothSocketService bluetoothSocketService,
            ITaskRunner taskRunner,
            IMessageProcessor messageProcessor,
            IConsoleLogger consoleLogger)
        {
            _bluetoothSocketService = bluetoothSocketService;
            _taskRunner = taskRunner;
            _messageProcessor = messageProcessor;
            _consoleLogger = consoleLogger;
        }

        public void Connect(string macAddress)
        {
            _bluetoothSocketService.CreateConnectedSocketToPairedDevice(macAddress);
        }

        public void Disconnect()
        {
            _bluetoothSocketService.CloseConnectedSocket();
        }

        public void StartTagReads(string[] rfidTagFilters)
        {
            var outputStream = _bluetoothSocketService.GetSocketOutputStream();

            if (outputStream.CanWrite)
            {
                // Sent in this fixed order, each as one UTF-8 write.
                SendCommandToReader(outputStream, RFCodeCommands.SetSsiModeToReturnSingleStrongestRadioValue);
                SendCommandToReader(outputStream, RFCodeCommands.SetReducedDetectionRange);
                SendCommandToReader(outputStream, RFCodeCommands.SetDefaultGroupCode);
                SendCommandToReader(outputStream, RFCodeCommands.SetReaderToTagDetectionMode);

                // Filters are set before listening starts, so the first chunks are matched against
                // them.
                _messageProcessor.SetRfidTagFilters(rfidTagFilters);

                var inputStream = _bluetoothSocketService.GetSocketInputStream();

                ShouldListenForMessages = true;
                _taskRunner.RunInBackground(ListenForReaderMessages, inputStream);
            }
            else
            {
                _consoleLogger.Log("Unable to start tag reads. Please verify reader is turned on and connected via Bluetooth.");
            }

        }

        public void StopTagReads()
        {
            ShouldListenForMessages = false;

            // An empty filter list leaves the processor no patterns, so any text still arriving
            // yields no tag messages.
            _messageProcessor.SetRfidTagFilters(new string[0]);

            var outputStream = _bluetoothSocketService.GetSocketOutputStream();

            if (outputStream.CanWrite)
            {
                SendCommandToReader(outputStream, RFCodeCommands.SetReaderToStandByMode);
            }
        }

        private static void SendCommandToReader(Stream outputStream, string command)
        {
            var bytes = Encoding.UTF8.GetBytes(command);
            outputStream.Write(bytes, 0, bytes.Length);
        }

        internal void ListenForReaderMessages(Stream inputStream)
        {
            // The buffer holds 4096 bytes, and the flag is checked only between fills, so a stop
            // takes effect after the current fill ends.
            var buffer = new byte[4096];
            var bytesRead = 0;

            while (inputStream.CanRead && ShouldListenForMessages)
            {
                try
                {
                    GetBytesFromInputStream(buffer, bytesRead, inputStream);

                    if (bytesRead == buffer.Length)
                    {
                        bytesRead = 0;
                    }
                }
                catch 
                {
                    // Any exception from reading or processing ends the loop instead of escaping
                    // the background task.
                    ShouldListenForMessages = false;
                }
            }
        }

        private void GetBytesFromInputStream(byte[] buffer, int bytesRead, Stream inputStream)
        {
            // Fills the buffer in chunks until it is full or Read returns 0, which means the end
            // of the stream and ends listening.
            while (buffer.Length - bytesRead > 0)
            {
                var result = inputStream.Read(buffer, bytesRead, buffer.Length - bytesRead);

                if (result == 0)
                {
                    ShouldListenForMessages = false;
                    break;
                }

                // Each chunk is decoded and processed as soon as it arrives, before the buffer is
                // full, so joining text split across reads is left to the message processor.
                ProcessBytesRead(buffer, bytesRead, result);

                bytesRead += result;
            }
        }

        private void ProcessBytesRead(byte[] buffer, int index, int count)
        {
            // Only the newly read range is decoded; for example, index 100 and count 20 decode
            // bytes 100 to 119.
            var messageData = Encoding.UTF8.GetString(buffer, index, count);
            _messageProcessor.ProcessMessage(messageData);
        }
    }
}
