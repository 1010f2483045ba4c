/*
 * Provides the app-specific external "images" folder path, resolved once in the constructor; as a
 * single instance, the path stays fixed for the process.
 */
using Evsator.Controls;
using Evsator.Native;

namespace Evsator.Native
{
    [Component(typeof(IDocumentStorage), Lifetime = ComponentLifetime.SingleInstance)]
    public class DocumentStorage : IDocumentStorage
    {
        private readonly IContextWrapper _contextWrapper;

        public string FilePath { get; }

        internal DocumentStorage(IContextWrapper contextWrapper)
        {
            _contextWrapper = contextWrapper;
            FilePath = _contextWrapper.GetExternalFilesDir("images");
        }

        /// <summary>
        /// Uses a new ContextWrapper when none is injected.
        /// </summary>
        public DocumentStorage() : this(new ContextWrapper())
        {

        }
    }
}
