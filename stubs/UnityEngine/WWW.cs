// Stands in for Unity's old web request class WWW: a real HTTP GET.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task<string> request;

        // The request starts at once and runs off the frame loop.
        public WWW(string url) { request = Task.Run(() => client.GetStringAsync(url, cancel.Token)); }

        public bool isDone => request.IsCompleted;
        public string text => request.IsCompletedSuccessfully ? request.Result : "";
        public string error => request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "aborted" : null;

        public void Dispose() => cancel.Cancel();
    }
}
