/*
 * Stores one JSON value in the named collection under an integer id that the caller supplies.
 */
namespace Evsator.Native.Storage
{
    public class StoreSingleCommand : INativeCommand
    {
        private const string CommandName = "StoreSingle";

        private readonly IDataStorage _storage;
        private readonly CommandParameters _parameters;


        public StoreSingleCommand(IDataStorage storage, CommandParameters parameters)
        {
            _storage = storage;
            _parameters = parameters;
            // State stays null; this command reports nothing back.
            State = null;
        }


        public object State { get; }


        public void Execute()
        {
            var collectionName = _parameters.GetRequiredParameter("collectionName", CommandName);
            var dataToStore = _parameters.GetRequiredParameter("data", CommandName);
            var id = _parameters.GetRequiredIntegerParameter("id", CommandName);
            
            // The key comes from the id parameter, not from the data, so the stored JSON keeps
            // whatever id field it already has.
            var deserializedObject = new JsonSerializer().Deserialize<object>(dataToStore);

            _storage.StoreSingle(collectionName, id, deserializedObject);
        }
    }
}
