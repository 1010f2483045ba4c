// Stand-in for TechnologySolutions.Rfid.AsciiProtocol (not served): a commander that writes each
// command as an ASCII line to the reader's transport and hands each reply line to its responders,
// and the inventory and barcode commands whose responders turn reply lines into events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TechnologySolutions.Rfid.AsciiProtocol
{
    public enum TriState
    {
        NotSpecified,
        Yes,
        No
    }

    public interface IAsciiCommandResponder
    {
        /// <summary>
        /// Takes one reply line; true when the line ends the reply (OK: or ER:).
        /// </summary>
        bool ProcessReceivedLine(string line);
    }

    public interface IAsciiCommandSynchronousResponder : IAsciiCommandResponder
    {
    }

    public interface IAsciiCommand
    {
        string CommandLine { get; }
        IAsciiCommandSynchronousResponder Responder { get; }
    }

    public interface IAsciiSerialTransport
    {
        event EventHandler<string> LineReceived;
        void WriteLine(string line);
    }

    public interface IAsciiSerialTransportConsumer
    {
        IAsciiSerialTransport Transport { get; set; }
    }

    public class BarcodeEventArgs : EventArgs
    {
        public BarcodeEventArgs(string barcode) => Barcode = barcode;
        public string Barcode { get; }
    }

    public class TransponderData
    {
        public string Epc { get; set; }
        public int? Rssi { get; set; }
    }

    public class TransponderDataEventArgs : EventArgs
    {
        public TransponderDataEventArgs(TransponderData transponder, bool moreAvailable)
        {
            Transponder = transponder;
            MoreAvailable = moreAvailable;
        }

        public TransponderData Transponder { get; }
        public bool MoreAvailable { get; }
    }

    public class AsciiCommander : IAsciiSerialTransportConsumer, IDisposable
    {
        private readonly List<IAsciiCommandResponder> _responders = new List<IAsciiCommandResponder>();
        private IAsciiSerialTransport _transport;
        private bool _hasSynchronousSlot;
        private IAsciiCommandSynchronousResponder _synchronousResponder;

        public IAsciiSerialTransport Transport
        {
            get => _transport;
            set
            {
                if (_transport != null) _transport.LineReceived -= OnLineReceived;
                _transport = value;
                if (_transport != null) _transport.LineReceived += OnLineReceived;
            }
        }

        public void ClearResponders()
        {
            lock (_responders)
            {
                _responders.Clear();
                _hasSynchronousSlot = false;
            }
        }

        public void AddSynchronousResponder() => _hasSynchronousSlot = true;

        public void AddResponder(IAsciiCommandResponder commandResponder)
        {
            lock (_responders) _responders.Add(commandResponder);
        }

        public void ExecuteCommand(IAsciiCommand command, IAsciiCommandSynchronousResponder synchronousResponder)
        {
            var transport = _transport ?? throw new InvalidOperationException("No transport");
            if (_hasSynchronousSlot) _synchronousResponder = synchronousResponder;
            transport.WriteLine(command.CommandLine);
        }

        private void OnLineReceived(object sender, string line)
        {
            IAsciiCommandResponder[] responders;
            lock (_responders) responders = _responders.ToArray();
            if (_synchronousResponder != null && _synchronousResponder.ProcessReceivedLine(line)) _synchronousResponder = null;
            foreach (var responder in responders) responder.ProcessReceivedLine(line);
        }

        public void Dispose()
        {
            Transport = null;
            ClearResponders();
        }
    }

    /// <summary>
    /// Reads the common reply lines: OK: and ER: end a reply.
    /// </summary>
    public abstract class AsciiResponder : IAsciiCommandSynchronousResponder
    {
        public bool ProcessReceivedLine(string line)
        {
            var separator = line.IndexOf(':');
            var header = separator < 0 ? line : line.Substring(0, separator);
            var value = separator < 0 ? "" : line.Substring(separator + 1).Trim();
            var ends = header == "OK" || header == "ER";
            Process(header, value, ends);
            return ends;
        }

        protected abstract void Process(string header, string value, bool ends);
    }
}

namespace TechnologySolutions.Rfid.AsciiProtocol.Commands
{
    public class InventoryCommand : IAsciiCommand
    {
        public InventoryCommand() => Responder = new InventoryResponder(this);

        public TriState IncludeEpc { get; set; }
        public TriState IncludeTransponderRssi { get; set; }
        public TriState InventoryOnly { get; set; }
        public int OutputPower { get; set; }
        public bool TakeNoAction { get; set; }
        public int MaximumOutputPower => 29;
        public IAsciiCommandSynchronousResponder Responder { get; }
        public event EventHandler<TransponderDataEventArgs> TransponderReceived;

        public string CommandLine
        {
            get
            {
                var line = ".iv";
                if (IncludeEpc != TriState.NotSpecified) line += " -e " + OnOff(IncludeEpc);
                if (IncludeTransponderRssi != TriState.NotSpecified) line += " -r " + OnOff(IncludeTransponderRssi);
                if (OutputPower > 0) line += " -o " + OutputPower;
                if (InventoryOnly != TriState.NotSpecified) line += " -io " + OnOff(InventoryOnly);
                if (TakeNoAction) line += " -n";
                return line;
            }
        }

        private static string OnOff(TriState value) => value == TriState.Yes ? "on" : "off";

        /// <summary>
        /// EP: starts a transponder and RI: gives its RSSI; each transponder is raised when the next
        /// one starts (more available) or when the reply ends.
        /// </summary>
        private class InventoryResponder : AsciiResponder
        {
            private readonly InventoryCommand _command;
            private TransponderData _pending;

            internal InventoryResponder(InventoryCommand command) => _command = command;

            protected override void Process(string header, string value, bool ends)
            {
                if (header == "EP")
                {
                    Raise(true);
                    _pending = new TransponderData { Epc = value };
                }
                else if (header == "RI" && _pending != null && int.TryParse(value, out var rssi))
                {
                    _pending.Rssi = rssi;
                }
                else if (ends)
                {
                    Raise(false);
                }
            }

            private void Raise(bool moreAvailable)
            {
                var transponder = _pending;
                _pending = null;
                if (transponder != null) _command.TransponderReceived?.Invoke(_command, new TransponderDataEventArgs(transponder, moreAvailable));
            }
        }
    }

    public class BarcodeCommand
    {
        public BarcodeCommand() => Responder = new BarcodeResponder(this);

        public IAsciiCommandSynchronousResponder Responder { get; }
        public event EventHandler<BarcodeEventArgs> BarcodeReceived;

        private class BarcodeResponder : AsciiResponder
        {
            private readonly BarcodeCommand _command;

            internal BarcodeResponder(BarcodeCommand command) => _command = command;

            protected override void Process(string header, string value, bool ends)
            {
                if (header == "BC") _command.BarcodeReceived?.Invoke(_command, new BarcodeEventArgs(value));
            }
        }
    }
}
