/*
 * Native command GetSingle, which reads one item by integer id from the named collection and
 * returns it through State.
 */
namespace Evsator.Native.Storage
{
    public class GetSingleCommand : INativeCommand
    {
        private const string CommandName = "GetSingle";
        private readonly IDataStorage _storage;
        private readonly CommandParameters _parameters;

        public GetSingleCommand(IDataStorage storage, CommandParameters parameters)
        {
            _storage = storage;
            _parameters = parameters;
        }

        public object State { get; private set; }

        public void Execute()
        {
            // A missing collectionName, or an id that is absent or not an Int32, throws
            // NativeException naming GetSingle before storage is read. Whatever the storage
            // returns, even null, becomes the success payload.
            var collectionName = _parameters.GetRequiredParameter("collectionName", CommandName);
            var id = _parameters.GetRequiredIntegerParameter("id", CommandName);
            State = _storage.GetSingle<object>(collectionName, id);
        }
    }
}
