/*
 * Draws a code with ZXing's MultiFormatWriter and writes it as a binary PGM file. The picture is
 * 300 wide, 300 high for QR codes and 120 high otherwise, with a margin of 10. The path returned
 * is used by the tests' "camera" lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZXing;

namespace Evsator.Tests
{
    /// <summary>
    /// Pictures of codes for the host camera: binary PGM files.
    /// </summary>
    internal static class Pictures
    {
        public static string Pgm(BarcodeFormat format, string text)
        {
            var matrix = new MultiFormatWriter().encode(text, format, 300, format == BarcodeFormat.QR_CODE ? 300 : 120,
                new Dictionary<EncodeHintType, object> { [EncodeHintType.MARGIN] = 10 });
            // Each picture gets a new temp folder, so equal texts never overwrite each other even
            // though the text names the file.
            var path = Path.Combine(Directory.CreateTempSubdirectory("evsator-picture-").FullName, text + ".pgm");
            using (var file = File.Create(path))
            {
                // The P5 header gives the width, the height and a maximum grey of 255. One byte
                // per pixel follows, row by row.
                var header = Encoding.ASCII.GetBytes($"P5\n{matrix.Width} {matrix.Height}\n255\n");
                file.Write(header, 0, header.Length);
                for (var y = 0; y < matrix.Height; y++)
                {
                    // Set modules are written black (0) and the rest white (255).
                    for (var x = 0; x < matrix.Width; x++) file.WriteByte(matrix[x, y] ? (byte)0 : (byte)255);
                }
            }
            return path;
        }
    }
}
