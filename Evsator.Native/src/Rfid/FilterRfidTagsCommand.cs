/*
 * Applies a comma-separated list of tag values to the connected reader. The passive reader then
 * keeps only tags whose EPC ends with one of the values, and the active reader starts reads for
 * those tags. Input is checked before the reader, so a bad filter is reported even when no reader
 * is connected.
 */
using System;

namespace Evsator.Native.Rfid
{
    public class FilterRfidTagsCommand : INativeCommand
    {
        private readonly IRfidReaderConnectionService _rfidReaderConnectionService;
        private readonly IActiveReader _activeReader;
        private readonly IPassiveReader _passiveReader;
        private readonly CommandParameters _parameters;


        public FilterRfidTagsCommand(IRfidReaderConnectionService rfidReaderConnectionService, IActiveReader activeReader, IPassiveReader passiveReader, CommandParameters parameters)
        {
            _rfidReaderConnectionService = rfidReaderConnectionService;
            _activeReader = activeReader;
            _passiveReader = passiveReader;
            _parameters = parameters;
        }

        public FilterRfidTagsCommand(IRfidReaderConnectionService rfidReaderConnectionService, IPassiveReader passiveReader, CommandParameters parameters)
        {
            _rfidReaderConnectionService = rfidReaderConnectionService;
            _passiveReader = passiveReader;
            _parameters = parameters;
        }


        public object State { get; private set; }


        public void Execute()
        {
            if (!_parameters.ContainsKey("rfidTags"))
            {
                throw new NativeException("Invalid Parameter.  Valid parameter is rfidTags.");
            }

            // StringSplitOptions.None keeps empty entries, so "A,B" gives two tags and an empty
            // string gives one empty entry rather than none.
            var rfidTags = _parameters["rfidTags"].Split(new[] {","}, StringSplitOptions.None);

            // Only the first entry is tested: "" and ",A" are rejected, while "A," passes.
            if (rfidTags[0].Length == 0)
            {
                throw new NativeException("Invalid Filter.  You must provide RFID tags to filter.");
            }

            
            if (_rfidReaderConnectionService.ConnectedReaderType == null)
            {
                throw new NativeException("Connected RFID reader not found.");
            }
            
            if (_rfidReaderConnectionService.ConnectedReaderType == TagReaderTypeKeys.Passive)
            {
                _passiveReader.SetTagFilter(rfidTags);
            }
            else
            {
                _activeReader.StartTagReads(rfidTags);
            }

            // State is set only after a reader has received the filter; every failure above throws
            // NativeException instead.
            State = true;
        }
    }
}
