/*
 * Loads the already extracted package on request and exposes the loader's result as State, without
 * downloading or extracting anything first.
 */
namespace Evsator.Native.Packaging
{
    public class LoadPackageCommand : INativeCommand
    {
        private readonly IPackageLoader _packageLoader;

        public LoadPackageCommand(IPackageLoader packageLoader)
        {
            _packageLoader = packageLoader;
        }

        public object State { get; private set; }

        public void Execute()
        {
            State = _packageLoader.Load();
        }
    }
}
