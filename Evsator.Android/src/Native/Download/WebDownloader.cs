/*
 * Downloads a file over HTTP into the app's external files area and opens it in a viewer activity.
 * The request blocks the calling thread until the whole body is received, then the bytes are
 * written under a random name, checked on disk and handed to an ACTION_VIEW intent with the MIME
 * type matched from the extension. Each failure throws, so nothing is opened unless the file was
 * saved.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Java.IO;
using Evsator.Native;
using Evsator.Native.Download;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace Evsator.Native.Download
{
    [Component(typeof(IWebDownloader))]
    public class WebDownloader : IWebDownloader
    {
        private readonly Dictionary<string, string> _extensionMap;
        public void Download(string url, string extension, Dictionary<string, string> headers)
        {
            if (Android.OS.Environment.ExternalStorageState != Android.OS.Environment.MediaMounted)
            {
                throw new NativeException("Device does not support downloading");
            }

            // If no external files directory is returned this is null, and Path.Combine then
            // throws.
            var externalStoragePath = Application.Context.GetExternalFilesDir(null)?.AbsolutePath;
            // Files go under <external files dir>/evsator/downloads, and each missing directory
            // is created first.
            var externalDirectory = Path.Combine(externalStoragePath, "evsator");

            if (!Directory.Exists(externalDirectory))
            {
                Directory.CreateDirectory(externalDirectory);
            }
            
            var downloadDirectory = Path.Combine(externalDirectory, "downloads");

            if (!Directory.Exists(downloadDirectory))
            {
                Directory.CreateDirectory(downloadDirectory);
            }

            // The name is a new GUID plus the given extension, for example "<guid>.pdf", so
            // repeated downloads do not overwrite one another.
            var fileName = $"{Guid.NewGuid()}.{extension}";
            var filePath = Path.Combine(downloadDirectory, fileName);
            // The extension must be a key in the map, such as "pdf"; it is looked up before the
            // download, so an unknown one throws before any file is saved.
            var mimeType = _extensionMap[extension];

            using (var httpClient = new HttpClient())
            {
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        // Headers go on the client's defaults, which affect only this request
                        // because the client is created and disposed here.
                        httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                    }
                }

                // Result waits synchronously; a failed request surfaces as an AggregateException
                // wrapping the HTTP error.
                var fileArray = httpClient.GetByteArrayAsync(new System.Uri(url)).Result;

                System.IO.File.WriteAllBytes(filePath, fileArray);
            }

            var file = new Java.IO.File(filePath);

            if (!file.Exists())
            {
                throw new NativeException("Error downloading file");
            }

            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(Android.Net.Uri.FromFile(file), mimeType);
            // The viewer is launched from AppInfo.CurrentActivity, which must be set.
            AppInfo.CurrentActivity.StartActivity(intent);
        }

        public WebDownloader()
        {
            // Keys are lower case and looked up with the default case-sensitive comparer, so "PDF"
            // is not found.
            _extensionMap = new Dictionary<string, string>
            {
                { "bmp" , "image/bmp"},
                { "jpg" , "image/jpg"},
                { "jpe" , "image/jpeg"},
                { "jpeg" , "image/jpeg"},
                { "png" , "image/png"},
                { "tiff" , "image/tiff"},
                { "txt" , "text/plain"},
                { "pdf" , "application/pdf"},
                { "xlsx" , "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"},
                { "docx" , "application/vnd.openxmlformats-officedocument.wordprocessingml.document"},
                { "pptx" , "application/vnd.openxmlformats-officedocument.presentationml.presentation"}
            };
        }
    }
}
