/*
 * Prints a label over Bluetooth to the printer whose address is saved in user settings, and
 * returns a task that completes when printing ends. A connection kept from an earlier print is
 * reused while it is still connected. Otherwise a discovery pass starts, and printing happens
 * inside the callback for the printer whose address matches. Every path settles one
 * TaskCompletionSource with Try methods, so any second outcome is ignored. Subclasses supply only
 * how discovery is started on a given handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Evsator.Native.Printing.Labels;
using Evsator.Native.Settings;
using LinkOS.Plugin.Abstractions;

namespace Evsator.Native.Printing.Zebra
{
    public abstract class DiscoveringPrinter : IPrinter
    {
        private readonly IUserSettings _userSettings;
        private readonly IDiscoveryHandlerFactory _discoveryHandlerFactory;
        private readonly IBluetoothDiscoverer _bluetoothDiscoverer;
        private readonly IPrinterLabelFactory _printerLabelFactory;
        private readonly IZebraPrinterFactory _zebraPrinterFactory;
        /// <summary>
        /// Kept across calls so a later print can reuse it; FindPrinter clears it and then sets it
        /// to the matching printer's connection.
        /// </summary>
        private IConnection _connection;

        protected DiscoveringPrinter(IUserSettings userSettings, IDiscoveryHandlerFactory discoveryHandlerFactory,
            IBluetoothDiscoverer bluetoothDiscoverer, IPrinterLabelFactory printerLabelFactory,
            IZebraPrinterFactory zebraPrinterFactory)
        {
            _userSettings = userSettings;
            _discoveryHandlerFactory = discoveryHandlerFactory;
            _bluetoothDiscoverer = bluetoothDiscoverer;
            _printerLabelFactory = printerLabelFactory;
            _zebraPrinterFactory = zebraPrinterFactory;
        }

        public Task PrintAsync(Label labelTemplate, int count)
        {
            return PrintAsync(labelTemplate, count, CancellationToken.None);
        }

        public Task PrintAsync(Label labelTemplate, int count, CancellationToken cancellationToken)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            // Cancelling the token only cancels the returned task; a discovery or print already
            // under way is not stopped.
            cancellationToken.Register(() => { taskCompletionSource.TrySetCanceled(); });

            var address = _userSettings.GetValue(PrinterSettingKeys.Address);

            if (string.IsNullOrEmpty(address))
            {
                // Without a configured address the task is returned already faulted, and no
                // discovery starts.
                return TaskWithException(taskCompletionSource, new NativeException("Printer has not been configured"));
            }

            if (_connection != null && _connection.IsConnected)
            {
                return PrintWithExistingConnection(labelTemplate, count, address, taskCompletionSource);
            }

            return PrintOnDiscovery(labelTemplate, count, address, taskCompletionSource);
        }

        private Task PrintOnDiscovery(Label labelTemplate, int count, string address,
            TaskCompletionSource<bool> taskCompletionSource)
        {
            FindPrinter(
                address,
                () => { OnFoundPrinter(labelTemplate, count, taskCompletionSource); },
                () => { OnDiscoveryFinished(taskCompletionSource); });
            return taskCompletionSource.Task;
        }

        private Task PrintWithExistingConnection(Label labelTemplate, int count, string address,
            TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                Print(labelTemplate, count);
                return TaskWithResult(taskCompletionSource);
            }
            catch (NativeException nativeException)
            {
                // Status errors raised by Print fault the task directly. Any other failure is
                // treated as a broken connection: it is closed and replaced by a fresh discovery
                // that settles the same completion source.
                return TaskWithException(taskCompletionSource, nativeException);
            }
            catch
            {
                _connection.Close();
                return PrintOnDiscovery(labelTemplate, count, address, taskCompletionSource);
            }
        }

        private void OnDiscoveryFinished(TaskCompletionSource<bool> taskCompletionSource)
        {
            // The end of discovery faults the task only when no matching printer was seen; after a
            // match, the print callback settles it instead.
            if (_connection == null)
            {
                taskCompletionSource.TrySetException(new NativeException("No printer found"));
            }
        }

        private void OnFoundPrinter(Label labelTemplate, int count, TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                Print(labelTemplate, count);
                taskCompletionSource.TrySetResult(true);
            }
            catch (NativeException exception)
            {
                taskCompletionSource.TrySetException(exception);
            }
            catch (Exception exception)
            {
                // Other exceptions are wrapped with their message, so callers only ever see
                // NativeException.
                taskCompletionSource.TrySetException(new NativeException("Error during print: " + exception.Message));
            }
        }

        private void FindPrinter(string address, Action onFoundPrinter, Action onDiscoveryFinished)
        {
            // Clearing the connection first lets OnDiscoveryFinished tell whether this pass found
            // the printer.
            _connection = null;
            var bthandler = _discoveryHandlerFactory.GetInstance();
            FoundPrinterHandler foundPrinterHandler = null;
            DiscoveryFinishedHandler discoveryFinishedHandler = null;
            // The handlers are held in local variables so the finished handler can unsubscribe
            // both from the handler instance when discovery ends.
            foundPrinterHandler = (handler, printer) =>
            {
                // Printers with other addresses are ignored; the comparison ignores case, so AA:BB
                // and aa:bb match.
                if (!string.Equals(printer.Address, address, StringComparison.OrdinalIgnoreCase))
                    return;

                _connection = printer.Connection;
                onFoundPrinter();
            };
            discoveryFinishedHandler = (handler) =>
            {
                bthandler.OnFoundPrinter -= foundPrinterHandler;
                bthandler.OnDiscoveryFinished -= discoveryFinishedHandler;
                onDiscoveryFinished();
            };
            bthandler.OnFoundPrinter += foundPrinterHandler;
            bthandler.OnDiscoveryFinished += discoveryFinishedHandler;
            FindPrinter(_bluetoothDiscoverer, bthandler);
        }

        /// <summary>
        /// Starts discovery with the given discoverer, which reports found printers and the end of
        /// discovery through the handler's events.
        /// </summary>
        protected abstract void FindPrinter(IBluetoothDiscoverer bluetoothDiscoverer, IDiscoveryHandler discoveryHandler);

        private void Print(Label labelTemplate, int count)
        {
            var zebraLabel = _printerLabelFactory.GetPrinterLabel(labelTemplate);
            // The label is built before the connection is opened, and a reused connection that has
            // dropped is reopened here.
            if (!_connection.IsConnected)
            {
                _connection.Open();
            }

            var printer = _zebraPrinterFactory.GetInstance(_connection);
            PreCheckPrinterStatus(printer);

            var payload = zebraLabel?.ToBytes();

            // The same payload is written once per copy, so a count of 3 sends the label three
            // times and a count of 0 sends nothing.
            for (; count > 0; count--)
            {
                _connection.Write(payload);
            }

            PostCheckPrinterStatus(printer);
        }

        /// <summary>
        /// A missing printer object skips the check; a printer that is not ready throws with its
        /// status text before anything is sent.
        /// </summary>
        private static void PreCheckPrinterStatus(IZebraPrinter printer)
        {
            if (printer == null)
            {
                return;
            }

            var printerStatus = printer.CurrentStatus;
            if (!printerStatus.IsReadyToPrint)
            {
                throw new NativeException("Unable to print: " + printerStatus.Status);
            }
        }

        private static void PostCheckPrinterStatus(IZebraPrinter printer)
        {
            if (printer == null)
            {
                return;
            }

            IPrinterStatus printerStatus;
            // Polls the status until the receive buffer holds no formats or the printer stops
            // being ready, so the call returns only once queued labels are processed or an error
            // appears.
            do
            {
                printerStatus = printer.CurrentStatus;
            }
            while (printerStatus.NumberOfFormatsInReceiveBuffer > 0 && printerStatus.IsReadyToPrint);

            if (!printerStatus.IsReadyToPrint)
            {
                throw new NativeException("Error during print: " + printerStatus.Status);
            }
        }

        private static Task TaskWithException(TaskCompletionSource<bool> taskCompletionSource, Exception exception)
        {
            taskCompletionSource.TrySetException(exception);
            return taskCompletionSource.Task;
        }

        private static Task TaskWithResult(TaskCompletionSource<bool> taskCompletionSource)
        {
            taskCompletionSource.TrySetResult(true);
            return taskCompletionSource.Task;
        }
    }
}
