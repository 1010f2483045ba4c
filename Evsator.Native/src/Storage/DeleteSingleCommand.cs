/*
 * Native command DeleteSingle, which removes one item, identified by an integer id, from the named
 * collection. State stays null.
 */
namespace Evsator.Native.Storage
{
    public class DeleteSingleCommand : INativeCommand
    {
        private const string CommandName = "DeleteSingle";
        private readonly IDataStorage _storage;
        private readonly CommandParameters _parameters;

        public DeleteSingleCommand(IDataStorage storage, CommandParameters parameters)
        {
            _storage = storage;
            _parameters = parameters;
        }

        public object State { get; }

        public void Execute()
        {
            // Both parameters are checked before storage is touched. A missing collectionName, or
            // an id that is absent or not an Int32, throws NativeException naming DeleteSingle,
            // and nothing is deleted.
            var collectionName = _parameters.GetRequiredParameter("collectionName", CommandName);
            var id = _parameters.GetRequiredIntegerParameter("id", CommandName);
            _storage.DeleteSingle(collectionName, id);
        }
    }
}
