/*
 * Mirrors part of System.Net.WebClient: an asynchronous file download with completion and progress
 * events, request headers, and synchronous string download and upload.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace Evsator.Native
{
    public interface IWebClient
    {
        event AsyncCompletedEventHandler DownloadFileCompleted;
        event DownloadProgressChangedEventHandler DownloadProgressChanged;
        WebHeaderCollection Headers { get; }

        void DownloadFileAsync(Uri address, string fileName);
        string DownloadString(Uri address);
        string UploadString(Uri address, string data);
    }
}
