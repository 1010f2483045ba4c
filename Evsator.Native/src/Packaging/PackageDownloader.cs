/*
 * Turns the web client's event-based asynchronous file download into a blocking call that returns
 * whether it succeeded. Download attaches progress and completion handlers and starts the transfer
 * into the package path. It then waits on the reset event until the completion handler or a start
 * failure releases it, and detaches the handlers afterwards in every case. Progress percentages
 * are forwarded to the page, capped at 100.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace Evsator.Native.Packaging
{
    [Component(typeof(IPackageDownloader))]
    public class PackageDownloader : IPackageDownloader
    {
        private readonly IWebClient _webClient;
        private readonly IDownloadProgressMessage _downloadProgressMessage;
        private readonly IResetEvent _resetEvent;
        private readonly IAppInfo _appInfo;

        /// <summary>
        /// Written by DownloadFile and by the completion handler, and read by Download once Wait
        /// has returned.
        /// </summary>
        bool _isSuccess;

        public PackageDownloader(IWebClient webClient, IDownloadProgressMessage downloadProgressMessage, IResetEvent resetEvent, IAppInfo appInfo)
        {
            _webClient = webClient;
            _downloadProgressMessage = downloadProgressMessage;
            _resetEvent = resetEvent;
            _appInfo = appInfo;
        }

        public bool Download(string url)
        {
           
            try
            {
                _webClient.DownloadFileCompleted += OnDownloadFileCompleted;
                _webClient.DownloadProgressChanged += OnDownloadProgressChanged;

                DownloadFile(url);
            }
            finally
            {
                _webClient.DownloadFileCompleted -= OnDownloadFileCompleted;
                _webClient.DownloadProgressChanged -= OnDownloadProgressChanged;
            }

            return _isSuccess;
        }

        private void DownloadFile(string url)
        {
            try
            {
                // Success is set before the download starts, so a completion that runs at once
                // keeps its own result.
                _isSuccess = true;

                _resetEvent.Initialize();

                _webClient.DownloadFileAsync(new Uri(url), _appInfo.PackagePath);
            }
            catch
            {
                // A failure to start, such as a malformed URL rejected by the Uri constructor,
                // marks failure and releases the event so Wait returns at once instead of
                // blocking.
                _isSuccess = false;
                _resetEvent.Continue();
            }

            _resetEvent.Wait();
        }

        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            ReportDownloadProgress(e.ProgressPercentage);
        }

        void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A download counts as successful only when the completion reports no error; a final
            // 100 is sent either way so the page sees the transfer end.
            _isSuccess = e.Error == null;
            
            ReportDownloadProgress(100);

            _resetEvent.Continue();
        }

        private void ReportDownloadProgress(double progress)
        {
            _downloadProgressMessage.Send(Math.Min(progress, 100));
        }
    }
}
