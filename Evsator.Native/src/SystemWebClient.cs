/*
 * Exposes System.Net.WebClient through IWebClient with explicit interface members. Each member
 * forwards to the inherited WebClient events, headers or methods, so the interface and the base
 * class share one set of headers and handlers.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace Evsator.Native
{
    [Component(typeof(IWebClient))]
    public class SystemWebClient : WebClient, IWebClient
    {
        event AsyncCompletedEventHandler IWebClient.DownloadFileCompleted
        {
            add { DownloadFileCompleted += value; }
            remove { DownloadFileCompleted -= value; }
        }

        event DownloadProgressChangedEventHandler IWebClient.DownloadProgressChanged
        {
            add { DownloadProgressChanged += value; }
            remove { DownloadProgressChanged -= value; }
        }

        WebHeaderCollection IWebClient.Headers
        {
            get { return Headers; }
        }

        void IWebClient.DownloadFileAsync(Uri address, string fileName)
        {
            // The call returns at once. Completion and progress arrive through the forwarded
            // DownloadFileCompleted and DownloadProgressChanged events.
            DownloadFileAsync(address, fileName);
        }

        string IWebClient.DownloadString(Uri address)
        {
            // The call blocks until the response body has been read and throws WebException if the
            // request fails.
            return DownloadString(address);
        }

        string IWebClient.UploadString(Uri address, string data)
        {
            // The call blocks until the server responds and returns the response body. Failures
            // throw WebException.
            return UploadString(address, data);
        }
    }
}
