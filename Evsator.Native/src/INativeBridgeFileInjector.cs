namespace Evsator.Native
{
    /// <summary>
    /// Injects the bridge script into the page.
    /// </summary>
    public interface INativeBridgeFileInjector
    {
        /// <returns>False if the injection failed</returns>
        bool Inject();
    }
}
