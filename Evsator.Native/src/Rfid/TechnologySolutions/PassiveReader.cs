/*
 * Drives a Bluetooth RFID reader through the TechnologySolutions ASCII protocol library and passes
 * what it reads on to the app. InitializeAsync registers the barcode and inventory commands as
 * responders on the command executer and starts listening for connection-state changes. It then
 * connects either to the paired device with the configured name or to each paired device in turn
 * until one connects. On connection the executer gets the transport and the reader is set to
 * report EPC and RSSI. Inventory responses are filtered, batched and published through
 * ITagReadMessage, barcodes go to the barcode sender, and a dropped connection is retried after a
 * delay unless Disconnect runs first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TechnologySolutions.Rfid.AsciiProtocol;
using TechnologySolutions.Rfid.AsciiProtocol.Commands;
using TechnologySolutions.Rfid.AsciiProtocol.Extensions;
using Evsator.Native.Barcode;
using Evsator.Native.Rfid;
using IReaderConnectionManager = TechnologySolutions.Rfid.AsciiProtocol.Extensions.IReaderConnectionManager;

namespace Evsator.Native.Rfid.TechnologySolutions
{
    [Component(typeof(IPassiveReader), Lifetime = ComponentLifetime.SingleInstance)]
    public class PassiveReader : IPassiveReader
    {
        private readonly IBarcodeMessageSender _barcodeMessageSender;
        private readonly ITagReadMessage _tagReadMessage;
        private readonly IConsoleLogger _consoleLogger;
        private readonly IReaderConnectionManager _connectionManager;
        private readonly IReaderCommandExecuter _commandExecuter;
        private readonly ITaskRunner _taskRunner;
        /// <summary>
        /// Holds the reads of the current response until the batch is published, then is emptied.
        /// </summary>
        internal readonly List<TagReadMessageData> TagReadCache;
        /// <summary>
        /// An empty array means no filter; otherwise a tag passes when its EPC ends with any entry.
        /// </summary>
        internal string[] FilterRfidTags = new string[0];
        private string _configuredReaderName;
        private INamedReader _configuredReader;
        private INamedReader _connectedReader;
        private IEnumerable<INamedReader> _pairedBluetoothDevices;
        /// <summary>
        /// Paired devices not yet ruled out by reconnect attempts when no reader name is
        /// configured; it is refilled from the paired list once it is empty.
        /// </summary>
        private IList<INamedReader> _deviceConnectList;
        /// <summary>
        /// Written only by Disconnect and read by RetryReaderConnection.
        /// </summary>
        private int _disconnectCount;
        internal IReaderBarcodeCommand BarcodeCommand;
        internal IReaderInventoryCommand InventoryCommand;


        public PassiveReader(IBarcodeMessageSender barcodeMessageSender, ITagReadMessage tagReadMessage, IConsoleLogger consoleLogger, IReaderConnectionManager connectionManager, IReaderCommandExecuter asciiCommandExecuter, IReaderBarcodeCommand barcodeCommand, IReaderInventoryCommand inventoryCommand, ITaskRunner taskRunner)
        {
            _barcodeMessageSender = barcodeMessageSender;
            _tagReadMessage = tagReadMessage;
            _consoleLogger = consoleLogger;
            TagReadCache = new List<TagReadMessageData>();
            _commandExecuter = asciiCommandExecuter;
            _connectionManager = connectionManager;
            BarcodeCommand = barcodeCommand;
            InventoryCommand = inventoryCommand;
            _taskRunner = taskRunner;
        }


        public async Task InitializeAsync(string readerName)
        {
            _configuredReaderName = readerName;
            
            if (BarcodeCommand == null)
            {
                BarcodeCommand = new ReaderBarcodeCommand();
            }
            
            // These handlers and the state-change handler below are removed again in Disconnect.
            BarcodeCommand.BarcodeReceived += OnBarcodeReceived;
            
            if (InventoryCommand == null)
            {
                InventoryCommand = new ReaderInventoryCommand();
            }
            
            InventoryCommand.TransponderReceived += OnTransponderReceived;

            // Clearing first leaves only the responders added here, whatever an earlier
            // initialization registered.
            _commandExecuter.ClearResponders();
            _commandExecuter.AddSynchronousResponder();
            _commandExecuter.AddResponder(BarcodeCommand.Responder);
            _commandExecuter.AddResponder(InventoryCommand.Responder);

            _connectionManager.ConnectionStateChanged += OnConnectionStateChanged;

            await StartReaderConnectionAttempts();
        }

        public void Disconnect()
        {
            // A retry waiting for its delay sees the count change and gives up.
            _disconnectCount++;

            // Detaching the transport first stops commands being written to a link that is
            // closing.
            _commandExecuter.Transport = null;

            // The handler is removed before the manager disconnects, so the Disconnected state
            // that follows does not schedule a retry.
            _connectionManager.ConnectionStateChanged -= OnConnectionStateChanged;
            _connectionManager.Disconnect();

            InventoryCommand.TransponderReceived -= OnTransponderReceived;
            BarcodeCommand.BarcodeReceived -= OnBarcodeReceived;

            _commandExecuter.Dispose();
        }


        private async Task StartReaderConnectionAttempts()
        {
            _pairedBluetoothDevices = await GetPairedBluetoothDevices();

            if (_configuredReaderName != null)
            {
                // If no paired device has this name, null is passed to the connect call, which fails
                // and is logged.
                _configuredReader = _pairedBluetoothDevices.FirstOrDefault(reader => reader.DisplayName == _configuredReaderName);
                await ConnectToReaderAsync(_configuredReader);
            }

            else
            {
                await ConnectToEachPotentialReader(_pairedBluetoothDevices);
            }
        }

        private Task<IEnumerable<INamedReader>> GetPairedBluetoothDevices()
        {
            return _connectionManager.ListAvailableReadersAsync();
        }

        private async Task ConnectToEachPotentialReader(IEnumerable<INamedReader> availableReaders)
        {
            // Stops at the first reader the manager reports as connected; an empty list makes no
            // attempt.
            foreach (var availableReader in availableReaders)
            {
                await ConnectToReaderAsync(availableReader);

                if (_connectionManager.IsConnected)
                {
                    break;
                }
            }
        }

        private async Task ConnectToReaderAsync(INamedReader reader)
        {
            // Every exception is logged and swallowed, so one unreachable reader neither ends the
            // loop over candidates nor escapes the background task.
            try
            {
                await _connectionManager.ConnectAsync(reader);
            }
            catch (Exception ex)
            {
                _consoleLogger.Log($"Unable to connect to {reader?.DisplayName}: {ex}");
            }
        }

        private void OnConnectionStateChanged(object sender, EventArgs e)
        {
            if (!(sender is IReaderConnectionManager manager)) return;
            var args = e as ConnectionStateChangedEventArgs;

            switch (args.ConnectionState)
            {
                case ReaderConnectionState.Disconnected:
                    _consoleLogger.Log("TSL: Reader Disconnected " + args.Reader.DisplayName);
                    RetryReaderConnection(args.Reader);
                    break;

                case ReaderConnectionState.Disconnecting:
                    _consoleLogger.Log("TSL: Disconnecting " + args.Reader.DisplayName);
                    _commandExecuter.Transport = null;
                    break;

                case ReaderConnectionState.Connected:
                    _consoleLogger.Log("TSL: Reader Connected " + args.Reader.DisplayName);
                    // Emptying both candidate lists means a later disconnect reconnects to this
                    // reader rather than scanning the old list.
                    _pairedBluetoothDevices = Enumerable.Empty<INamedReader>();
                    _deviceConnectList?.Clear();

                    _connectedReader = manager.ConnectedReader;
                    ConfigureConnectedReader();

                    break;
            }
        }

        private async void RetryReaderConnection(INamedReader disconnectedReader)
        {
            // Waits 10000 ms, about 10 seconds, before any reconnect; a Disconnect meanwhile
            // cancels it.
            var disconnectCount = _disconnectCount;
            await _taskRunner.GetTaskDelay(10000);
            if (disconnectCount != _disconnectCount)
            {
                return;
            }

            // The named reader comes first, then the last connected reader, then the candidate
            // list. The last reader is cleared before the attempt, so if that attempt ends in
            // another disconnect, the next retry falls through to the list.
            if (_configuredReader != null)
            {
                _connectedReader = null;
                await ConnectToReaderAsync(_configuredReader);
            }
            else if (_connectedReader != null)
            {
                var readerToReconnect = _connectedReader;
                _connectedReader = null;
                await ConnectToReaderAsync(readerToReconnect);
            }
            else if (ShouldStartReaderConnectionAttempts(disconnectedReader))
            {
                await StartReaderConnectionAttempts();
            }
        }

        private bool ShouldStartReaderConnectionAttempts(INamedReader disconnectedReader)
        {
            // Example: paired devices A and B, no reader yet connected. The list fills to [A, B].
            // A's disconnect leaves [B] and returns false, and B's leaves [] and returns true, so
            // only then does a fresh scan start. A name that is not in the list removes nothing.
            if (_deviceConnectList == null || _deviceConnectList.Count == 0)
            {
                _deviceConnectList = _pairedBluetoothDevices.ToList();
            }

            var deviceToRemove = _deviceConnectList.FirstOrDefault(device => device.DisplayName == disconnectedReader.DisplayName);
            _deviceConnectList.Remove(deviceToRemove);

            return _deviceConnectList.Count == 0;
        }

        private void ConfigureConnectedReader()
        {
            try
            {
                // The executer sends commands over the transport of the connection just made.
                _commandExecuter.Transport = _connectionManager.ConnectionTransport;

                // TakeNoAction stores these settings on the reader without starting an inventory,
                // so later inventory responses carry EPC and RSSI at maximum output power.
                var readRssiCommand = new InventoryCommand
                {
                    IncludeEpc = TriState.Yes,
                    IncludeTransponderRssi = TriState.Yes,
                    OutputPower = InventoryCommand.MaximumOutputPower,
                    InventoryOnly = TriState.No,
                    TakeNoAction = true
                };

                _commandExecuter.ExecuteCommand(readRssiCommand, readRssiCommand.Responder);
                return;
            }
            catch
            {
                // A configuration failure is only logged; the connection is not closed here.
                _consoleLogger.Log("TSL: Unable to configure reader");
            }
        }

        private void OnTransponderReceived(object sender, TransponderDataEventArgs e)
        {
            // For example, filter ["1234"] keeps EPC "E200A1234" and drops "E200A5678".
            if (FilterRfidTags.Length != 0 && !FilterRfidTags.Any(rfidTag => e.Transponder.Epc.EndsWith(rfidTag)))
            {
                return;
            }

            // A missing RSSI is stored as 0.
            TagReadCache.Add(new TagReadMessageData {Id = e.Transponder.Epc, Rssi = e.Transponder.Rssi ?? 0, TagType = TagType.Passive});
            // Unfiltered reads build up until the response reports no more transponders and are
            // then sent as one batch; with a filter, each kept tag is sent at once.
            if (e.MoreAvailable && FilterRfidTags.Length == 0)
            {
                return;
            }

            _tagReadMessage.Send(TagReadCache);
            // Clearing after Send is fine because Send serializes the batch before it returns.
            TagReadCache.Clear();
        }

        private void OnBarcodeReceived(object sender, BarcodeEventArgs e)
        {
            _barcodeMessageSender.Send(BarcodeMessage.CreateSuccessResponse(e.Barcode));
        }

        public void SetTagFilter(string[] rfidTags)
        {
            // Stores the caller's array reference; OnTransponderReceived matches its entries as
            // EPC suffixes.
            FilterRfidTags = rfidTags;
        }

        public void ClearRfidTagFilter()
        {
            FilterRfidTags = new string[0];
        }
    }
}
