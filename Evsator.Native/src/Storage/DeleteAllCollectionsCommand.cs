/*
 * Native command DeleteAllCollections, which deletes every collection in the data storage. It
 * takes no parameters and never sets State, so success reports null.
 */
namespace Evsator.Native.Storage
{
    public class DeleteAllCollectionsCommand : INativeCommand
    {
        private readonly IDataStorage _storage;

        public object State { get; }

        public DeleteAllCollectionsCommand(IDataStorage storage)
        {
            _storage = storage;
        }

        public void Execute()
        {
            _storage.DeleteAllCollections();
        }
    }
}
