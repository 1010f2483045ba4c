/*
 * Prints a label sent as JSON in the label parameter, a clamped number of times, through the
 * injected printer. Only the asynchronous path works, and State becomes true once printing
 * completes.
 */
using System;
using System.Threading.Tasks;
using Evsator.Native.Printing.Labels;

namespace Evsator.Native.Printing
{
    public class PrintCommand : INativeAsyncCommand
    {
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IPrinter _printer;
        private readonly CommandParameters _parameters;

        public object State { get; private set; }

        public PrintCommand(IJsonSerializer jsonSerializer, IPrinter printer, CommandParameters parameters)
        {
            _jsonSerializer = jsonSerializer;
            _printer = printer;
            _parameters = parameters;
        }

        public void Execute()
        {
            throw new NotImplementedException("Execute() is obsolete, use ExecuteAsync() instead.");
        }

        public async Task ExecuteAsync()
        {
            if (!_parameters.ContainsKey("label"))
            {
                throw new NativeException("Invalid Parameter: 'label'");
            }

            var label = _jsonSerializer.Deserialize<Label>(_parameters["label"]);

            int printQuantity;
            // A missing or non-numeric printQuantity throws; a parsed value is then clamped to 1
            // through 10, so 0 becomes 1 and 25 becomes 10.
            if (!_parameters.ContainsKey("printQuantity") || !int.TryParse(_parameters["printQuantity"], out printQuantity))
            {
                throw new NativeException("Invalid Parameter: 'printQuantity'");
            }

            if (printQuantity < 1)
            {
                printQuantity = 1;
            }
            else if (printQuantity > 10)
            {
                printQuantity = 10;
            }

            await _printer.PrintAsync(label, printQuantity).ConfigureAwait(false);

            // Reached only when PrintAsync completes without fault; any printer error propagates
            // to the caller and leaves State unset.
            State = true;
        }
    }
}
