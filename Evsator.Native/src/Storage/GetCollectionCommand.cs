/*
 * Native command GetCollection, which reads every item of the named collection into State.
 * CommandRunner serializes State back to the page on success.
 */
namespace Evsator.Native.Storage
{
    public class GetCollectionCommand : INativeCommand
    {
        private readonly IDataStorage _storage;
        private readonly CommandParameters _parameters;

        public GetCollectionCommand(IDataStorage storage, CommandParameters parameters)
        {
            _storage = storage;
            _parameters = parameters;
        }

        public object State { get; private set; }

        public void Execute()
        {
            // No command name is passed, so a missing collectionName reports the generic "Command"
            // prefix in its error and State stays null.
            var collectionName = _parameters.GetRequiredParameter("collectionName");
            State = _storage.GetCollection<object>(collectionName);
        }
    }
}
