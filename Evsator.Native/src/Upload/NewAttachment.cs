/*
 * Pairs an attachment's file name with its raw file bytes for upload.
 */
namespace Evsator.Native.Upload
{
    public struct NewAttachment
    {
        public string FileName;
        public byte[] FileBytes;

    }
}
