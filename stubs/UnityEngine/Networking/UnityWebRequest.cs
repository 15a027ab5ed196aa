// Stand-in for UnityEngine.Networking's UnityWebRequest and download handlers: the host has no network, so every request fails at once with a connection error and no data.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {

        public bool isDone { get; internal set; }

        public string error { get; internal set; }

        /// <summary>
        /// An empty body: nothing is released here, unlike Unity, where disposing a download
        /// handler frees the native resources it holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        private bool m_Sent;

        public UnityWebRequest() : this(null, kHttpVerbGET, null, null)
        {
        }

        /// <summary>
        /// The url and method arguments are ignored, unlike Unity, which keeps them in the
        /// request's url and method properties.
        /// </summary>
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public string error { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>Fails at once: there is no network.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            m_Sent = true;
            error = "Cannot resolve destination host";
            isDone = true;
            if (downloadHandler != null)
            {
                downloadHandler.isDone = true;
                downloadHandler.error = error;
            }
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            op.Complete();
            return op;
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }
}
