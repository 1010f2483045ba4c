/*
 * Stores the JSON array in the data parameter into the named collection, one entry per element.
 */
namespace Evsator.Native.Storage
{
    public class StoreCollectionCommand : INativeCommand
    {
        private readonly IDataStorage _storage;
        private readonly CommandParameters _parameters;

        public StoreCollectionCommand(IDataStorage storage, CommandParameters parameters)
        {
            _storage = storage;
            _parameters = parameters;
        }

        public void Execute()
        {
            var collectionName = _parameters.GetRequiredParameter("collectionName", "Command");
            var dataToStore = _parameters.GetRequiredParameter("data", "Command");
            // The data must be a JSON array for this call to succeed.
            var deserializedObjects = new JsonSerializer().Deserialize<object[]>(dataToStore);

            _storage.StoreInCollection(collectionName, deserializedObjects);
        }
        
        /// <summary>
        /// Never assigned, so State is always null for this command.
        /// </summary>
        public object State { get; }
    }
}
