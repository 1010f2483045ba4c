/*
 * Runs a barcode-read request. With no possibleBarcodes parameter it reads any single code.
 * Otherwise it splits the comma-separated list and asks the reader to read for one of those
 * values. State is never set, so it stays null.
 */
using System;

namespace Evsator.Native.Barcode
{
    public class ReadBarcodeCommand : INativeCommand
    {
        public const string PossibleBarcodesKey = "possibleBarcodes";

        private readonly IBarcodeReader _barcodeReader;
        private readonly CommandParameters _parameters;

        public ReadBarcodeCommand(IBarcodeReader barcodeReader, CommandParameters parameters)
        {
            _barcodeReader = barcodeReader;
            _parameters = parameters;
        }

        public object State { get; }

        public void Execute()
        {
            if (_parameters == null || !_parameters.ContainsKey(PossibleBarcodesKey))
            {
                _barcodeReader.ReadOne();
                return;
            }

            // Empty entries are dropped, so "A,,B" gives A and B, while ",," gives nothing and
            // throws below.
            string[] possibleResults = _parameters[PossibleBarcodesKey].Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries);
            if (possibleResults.Length == 0)
            {
                throw new NativeException("You must provide at least one valid barcode in result set.");
            }

            _barcodeReader.ReadForResult(possibleResults);
        }
    }
}
