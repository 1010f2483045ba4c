/*
 * Removes a tag filter on whichever reader type the connection service recorded. The passive
 * reader drops its filter, so every tag it reads is published again, and the active reader stops
 * its tag reads. State becomes true on success.
 */
namespace Evsator.Native.Rfid
{
    public class ClearRfidTagFilterCommand : INativeCommand
    {
        private readonly IRfidReaderConnectionService _rfidReaderConnectionService;
        private readonly IPassiveReader _passiveReader;
        private readonly IActiveReader _activeReader;


        public ClearRfidTagFilterCommand(IRfidReaderConnectionService rfidReaderConnectionService, IPassiveReader passiveReader, IActiveReader activeReader)
        {
            _rfidReaderConnectionService = rfidReaderConnectionService;
            _passiveReader = passiveReader;
            _activeReader = activeReader;
        }

        public ClearRfidTagFilterCommand(IRfidReaderConnectionService rfidReaderConnectionService, IPassiveReader passiveReader)
        {
            _rfidReaderConnectionService = rfidReaderConnectionService;
            _passiveReader = passiveReader;
        }

        public object State { get; private set; }


        public void Execute()
        {
            // A null type means no connection was started or it was closed, so the command throws
            // without touching either reader.
            if (_rfidReaderConnectionService.ConnectedReaderType == null)
            {
                throw new NativeException("Connected RFID reader not found.");
            }

            // Any recorded type other than passive is handled as the active reader.
            if (_rfidReaderConnectionService.ConnectedReaderType == TagReaderTypeKeys.Passive)
            {
                _passiveReader.ClearRfidTagFilter();
            }
            else
            {
                _activeReader.StopTagReads();
            }

            State = true;
        }
    }
}
