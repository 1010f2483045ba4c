/*
 * Native command Upload, which posts a stored document to a URL. Execute checks for url and id,
 * keeps the id inside the document storage folder, and adds any caller headers plus a JSON content
 * type. It then uploads the file's name and bytes as serialized JSON. Missing inputs end quietly
 * with an explanatory State, which CommandRunner still reports as success. Any exception sets
 * State and is rethrown as NativeException, which the page receives as a failure.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Evsator.Native.Upload
{
    public class UploadCommand : INativeCommand
    {
        private readonly IWebClient _webClient;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IDocumentStorage _documentStorage;
        private readonly CommandParameters _commandParameters;    

        public object State { get; private set; }

        public UploadCommand(IWebClient webClient, IJsonSerializer jsonSerializer, IDocumentStorage documentStorage, CommandParameters commandParameters)
        {
            _webClient = webClient;
            _jsonSerializer = jsonSerializer;
            _documentStorage = documentStorage;
            _commandParameters = commandParameters;
        }

        public void Execute()
        {
            try
            {
                if (!_commandParameters.ContainsKey("url"))
                {
                    State = "No url was provided";
                    return;
                }

                if (!_commandParameters.ContainsKey("id"))
                {
                    State = "No id was provided";
                    return;
                }

                var id = _commandParameters["id"];

                // The id is a path relative to the storage folder, so reports/a.pdf resolves
                // beneath FilePath. An id such as ../x resolves outside the folder and is reported
                // as a missing file.
                var path = Path.Combine(_documentStorage.FilePath, id);
                if (!IsInsideFolder(_documentStorage.FilePath, path) || !File.Exists(path))
                {
                    State = "The file does not exist";
                    return;
                }

                var headers = new Dictionary<string, string>();
                if (_commandParameters.ContainsKey("headers"))
                {
                    // Headers arrive as a JSON object string inside the parameters, for example
                    // {"Accept-Language":"en"}. Invalid JSON throws and ends in the upload failure
                    // below.
                    headers = _jsonSerializer.Deserialize<Dictionary<string, string>>(_commandParameters["headers"]);
                }
                foreach (var header in headers)
                {
                    // WebHeaderCollection.Add appends to an existing header of the same name
                    // rather than replacing it. A Content-Type supplied by the caller is therefore
                    // combined with the one added next.
                    _webClient.Headers.Add(header.Key, header.Value);
                }
                
                _webClient.Headers.Add("Content-Type", "application/json");

                var url = _commandParameters["url"];

                // new Uri throws on a relative or malformed url. UploadString blocks until the
                // server responds. The response body is ignored, and State stays null on success.
                _webClient.UploadString(new Uri(url), SerializeNewAttachment(path));
            }
            catch
            {
                // Every failure, including bad headers or a bad url, sets the same State and
                // rethrows with fixed text, so the page never sees the underlying cause.
                State = "Unable to upload file";
                throw new NativeException("Unable to upload file");
            }           
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // The folder is made absolute and given exactly one trailing separator, so a sibling
            // folder does not pass: with /docs, /docs/a.pdf starts with /docs/ and passes, but
            // /docs2/a.pdf does not. An empty folder means the current directory. The ordinal
            // comparison is case-sensitive.
            var folderPath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(folderPath, StringComparison.Ordinal);
        }

        private string SerializeNewAttachment(string path)
        {
            var attachment = new NewAttachment();
            // Only the file name is sent, not the relative path. The whole file is read into
            // memory before it is serialized.
            attachment.FileName = Path.GetFileName(path);
            attachment.FileBytes = File.ReadAllBytes(path);
            return _jsonSerializer.Serialize(attachment);
        }
    }
}
