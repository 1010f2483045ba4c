/*
 * Captures one image; after Capture completes, Success, ImageId and EncodedString describe the
 * result.
 */
using System.Threading.Tasks;

namespace Evsator.Native.Camera
{
    public interface IImageCapture
    {
        bool Success { get; }
        string ImageId { get; }
        string EncodedString { get; }
        Task Capture();
    }
}
