/*
 * Native command DeleteCollection, which removes the collection named by the required
 * collectionName parameter. State is never set, so success reports null.
 */
namespace Evsator.Native.Storage
{
    public class DeleteCollectionCommand : INativeCommand
    {
        private readonly IDataStorage _storage;
        private readonly CommandParameters _parameters;

        public object State { get; }

        public DeleteCollectionCommand(IDataStorage storage, CommandParameters parameters)
        {
            _storage = storage;
            _parameters = parameters;
        }

        public void Execute()
        {
            // No command name is passed, so a missing collectionName throws NativeException with
            // the generic "Command" prefix in its message.
            var collectionName = _parameters.GetRequiredParameter("collectionName");
            _storage.DeleteCollection(collectionName);
        }
    }
}
