/*
 * Checks the Camera, Upload and Download commands end to end through AppRunner. They use a picture
 * file of fixed bytes and a local TestServer, whose Files map supplies response bytes per path and
 * whose Requests list records what the app sent. Upload needs a picture taken in an earlier run on
 * the same data folder, and its id is read from that run's output.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Evsator.Tests
{
    public class FileTests
    {
        /// <summary>
        /// Only the bytes matter here: they must come back unchanged as base64 in the camera answer
        /// and the upload body.
        /// </summary>
        private static string Picture()
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory("evsator-photo-").FullName, "picture.jpg");
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 });
            return path;
        }

        [Fact]
        public void CameraAnswersThePictureTakenOrThatNoneWas()
        {
            var picture = Picture();

            // The photo line answers the first capture. Back answers the second, which must report
            // success false.
            var output = AppRunner.Run(AppRunner.NewDataFolder(),
                "navigate evsator:Camera.c0000001",
                "photo " + picture,
                "navigate evsator:Camera.c0000002",
                "back");

            Assert.Contains("intent android.media.action.IMAGE_CAPTURE", output);
            var base64 = Convert.ToBase64String(File.ReadAllBytes(picture));
            // The image id must be 36 characters of lowercase hex and dashes plus .jpg. The base64
            // is regex-escaped because it can hold '+', and the doubled braces are literal braces
            // in the interpolated string.
            Assert.Contains(output, line => Regex.IsMatch(line, $@"^js NativeBridge\.onExecutionSuccess\('c0000001', {{'success':true,'imageId':'[0-9a-f-]{{36}}\.jpg','base64':'{Regex.Escape(base64)}'}}\);$"));
            Assert.Contains("js NativeBridge.onExecutionSuccess('c0000002', {'success':false});", output);
        }

        [Fact]
        public void UploadPostsThePictureWithTheCallersHeadersFromTheFolderOnly()
        {
            using (var server = new TestServer())
            {
                server.Files["/upload"] = Encoding.UTF8.GetBytes("ok");
                // Both runs use this folder, so the second run can find the picture stored by the
                // first.
                var data = AppRunner.NewDataFolder();
                var taken = AppRunner.Run(data, "navigate evsator:Camera.c0000001", "photo " + Picture());
                var id = Regex.Match(string.Join("\n", taken), "'imageId':'([^']+)'").Groups[1].Value;
                // For example, Upload("u0000003", "\"id\":\"x\"") gives navigate
                // evsator:Upload.u0000003?{"id":"x"}. The triple braces give a literal brace
                // around the interpolated parameters.
                string Upload(string handle, string parameters) => $"navigate evsator:Upload.{handle}?{{{parameters}}}";

                // Cases in order: full parameters with headers given as a JSON string inside the
                // JSON; an id that climbs out with ../; no url; no id; a path with no entry in
                // server.Files.
                var output = AppRunner.Run(data,
                    Upload("u0000001", $"\"url\":\"{server.Url}upload\",\"id\":\"{id}\",\"headers\":\"{{\\\"X-Token\\\":\\\"t1\\\"}}\""),
                    Upload("u0000002", $"\"url\":\"{server.Url}upload\",\"id\":\"../../x\""),
                    Upload("u0000003", $"\"id\":\"{id}\""),
                    Upload("u0000004", $"\"url\":\"{server.Url}upload\""),
                    Upload("u0000005", $"\"url\":\"{server.Url}error\",\"id\":\"{id}\""));

                Assert.Contains("js NativeBridge.onExecutionSuccess('u0000001', null);", output);
                // Missing or unusable arguments are answered as a success carrying a message. Only
                // the failed transfer is answered through onExecutionFailed.
                Assert.Contains("js NativeBridge.onExecutionSuccess('u0000002', 'The file does not exist');", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('u0000003', 'No url was provided');", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('u0000004', 'No id was provided');", output);
                Assert.Contains("js NativeBridge.onExecutionFailed('u0000005', 'Unable to upload file')", output);
                var upload = server.Requests.Find(r => r.Path == "/upload");
                Assert.Equal("t1", upload.Headers["X-Token"]);
                Assert.Equal("application/json", upload.Headers["Content-Type"]);
                // The body is JSON holding the id as fileName and the base64 of the stored copy
                // under external/images in the data folder.
                Assert.Contains($"{{'fileName':'{id}','fileBytes':'{Convert.ToBase64String(File.ReadAllBytes(Path.Combine(data, "external", "images", id)))}'", upload.Body);
            }
        }

        [Fact]
        public void DownloadSavesTheFileWithTheCallersHeadersAndOpensIt()
        {
            using (var server = new TestServer())
            {
                server.Files["/doc.pdf"] = Encoding.UTF8.GetBytes("%PDF-1.4");
                var data = AppRunner.NewDataFolder();

                // Cases: url, extension and a JSON header string; no url; no extension; a path
                // with no entry in server.Files.
                var output = AppRunner.Run(data,
                    $"navigate evsator:Download.d0000001?{{\"url\":\"{server.Url}doc.pdf\",\"extension\":\"pdf\",\"headers\":\"{{\\\"X-Token\\\":\\\"t2\\\"}}\"}}",
                    "navigate evsator:Download.d0000002?{\"extension\":\"pdf\"}",
                    $"navigate evsator:Download.d0000003?{{\"url\":\"{server.Url}doc.pdf\"}}",
                    $"navigate evsator:Download.d0000004?{{\"url\":\"{server.Url}missing.pdf\",\"extension\":\"pdf\"}}");

                var saved = Directory.GetFiles(Path.Combine(data, "external", "evsator", "downloads"));
                // Exactly one file may be saved, so the failed download must leave nothing behind
                // in the downloads folder.
                Assert.Equal("%PDF-1.4", File.ReadAllText(Assert.Single(saved)));
                Assert.EndsWith(".pdf", saved[0]);
                Assert.Contains($"intent android.intent.action.VIEW file://{saved[0]} application/pdf", output);
                Assert.Equal("t2", server.Requests.Find(r => r.Path == "/doc.pdf").Headers["X-Token"]);
                Assert.Contains("js NativeBridge.onExecutionSuccess('d0000001', null);", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('d0000002', 'No url was provided');", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('d0000003', 'No extension was provided');", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('d0000004', 'Unable to download file');", output);
            }
        }
    }
}
