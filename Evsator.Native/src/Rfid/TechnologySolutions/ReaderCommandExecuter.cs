/*
 * The library's AsciiCommander under the IReaderCommandExecuter interface, with no added members.
 */
using TechnologySolutions.Rfid.AsciiProtocol;

namespace Evsator.Native.Rfid.TechnologySolutions
{
    [Component(typeof(IReaderCommandExecuter))]
    
    public class ReaderCommandExecuter : AsciiCommander, IReaderCommandExecuter{}
}
