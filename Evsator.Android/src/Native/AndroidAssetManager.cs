using System.IO;
using Android.App;

namespace Evsator.Native
{
    /// <summary>
    /// Reads the files bundled in the app's assets.
    /// </summary>
    [Component(typeof(IAssetManager))]
    public class AndroidAssetManager : IAssetManager
    {
        public string ReadAllText(string fileName)
        {
            using (var reader = new StreamReader(Application.Context.Assets.Open(fileName)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
