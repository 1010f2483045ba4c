/*
 * Runs a file download requested through command parameters. It checks for the required url and
 * extension entries, turns an optional JSON headers entry into a string dictionary, and hands all
 * three to the web downloader. Problems are reported through State as a text message rather than
 * thrown.
 */
using System.Collections.Generic;

namespace Evsator.Native.Download
{
    public class DownloadCommand : INativeCommand
    {
        private readonly IWebDownloader _webDownloader;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly CommandParameters _commandParameters;

        public object State { get; private set; }

        public DownloadCommand(IWebDownloader webDownloader, IJsonSerializer jsonSerializer, CommandParameters commandParameters)
        {
            _webDownloader = webDownloader;
            _jsonSerializer = jsonSerializer;
            _commandParameters = commandParameters;
        }

        public void Execute()
        {
            try
            {
                // Each required key is checked before any work starts; a missing one leaves a
                // message in State and returns without calling the downloader.
                if (!_commandParameters.ContainsKey("url"))
                {
                    State = "No url was provided";
                    return;
                }

                if (!_commandParameters.ContainsKey("extension"))
                {
                    State = "No extension was provided";
                    return;
                }

                var url = _commandParameters["url"];
                var extension = _commandParameters["extension"];
                var headers = new Dictionary<string, string>();

                if (_commandParameters.ContainsKey("headers"))
                {
                    headers = _jsonSerializer.Deserialize<Dictionary<string, string>>(_commandParameters["headers"]);
                }

                _webDownloader.Download(url, extension, headers);

            }
            catch
            {
                // Any exception from header deserialization or from the download itself ends up
                // here as one generic message.
                State = "Unable to download file";
            }

        }
    }
}
