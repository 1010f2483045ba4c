/*
 * Prints a label on the Bluetooth printer whose address is stored in user settings. The work runs
 * synchronously before PrintAsync returns, and the result is reported through a
 * TaskCompletionSource: an empty address or a ConnectionException faults the task with a
 * NativeException, otherwise it completes with true. A connection is opened per call and closed
 * afterwards.
 */
using System.Threading;
using System.Threading.Tasks;
using Evsator.Native.Settings;
using Evsator.Native;
using Evsator.Native.Printing.Labels;
using Zebra.Sdk.Comm;

namespace Evsator.Native.Printing.Zebra
{
    [Component(typeof(IPrinter), Lifetime = ComponentLifetime.SingleInstance)]
    public class ZebraPrinter : IPrinter
    {
        private readonly IUserSettings _userSettings;
        private readonly IConsoleLogger _consoleLogger;
        private readonly IConnectionFactory _connectionFactory;
        private readonly IPrinterLabelFactory _printerLabelFactory;

        public ZebraPrinter(IUserSettings userSettings, IConsoleLogger consoleLogger, IConnectionFactory connectionFactory, IPrinterLabelFactory printerLabelFactory)
        {
            _userSettings = userSettings;
            _consoleLogger = consoleLogger;
            _connectionFactory = connectionFactory;
            _printerLabelFactory = printerLabelFactory;
        }

        public Task PrintAsync(Label labelTemplate, int count)
        {
            // Same as the overload below, with a token that is never cancelled.
            return PrintAsync(labelTemplate, count, CancellationToken.None);
        }

        public Task PrintAsync(Label labelTemplate, int count, CancellationToken cancellationToken)
        {
            var promise = new TaskCompletionSource<bool>();

            // Completion uses the TrySet methods, so whichever of cancellation or the print
            // outcome comes first decides the task, and later ones are ignored.
            cancellationToken.Register(() => { promise.TrySetCanceled(); });

            var macAddress = _userSettings.GetValue(PrinterSettingKeys.Address);

            if (string.IsNullOrEmpty(macAddress))
            {
                promise.TrySetException(new NativeException("Printer has not been configured"));
                return promise.Task;
            }

            ConnectionA connection = null;
            try
            {
                connection = _connectionFactory.CreateConnection(macAddress);
                connection.Open();

                if (connection.IsConnected)
                {
                    var buffer = _printerLabelFactory.GetPrinterLabel(labelTemplate)?.ToBytes();

                    // The same bytes are written once per copy, so count 3 writes the label three
                    // times and zero or less writes nothing.
                    while (count > 0)
                    {
                        connection.Write(buffer);
                        count--;
                    }
                }
                promise.TrySetResult(true);
            }
            catch (ConnectionException e)
            {
                _consoleLogger.Log(e.Message);
                promise.TrySetException(new NativeException("Unable to connect to printer"));
            }
            finally
            {
                // Runs even when CreateConnection or Open throws; other exception types still
                // leave the method after this.
                connection?.Close();
            }
            return promise.Task;
        }
    }
}
