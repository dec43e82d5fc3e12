// Stand-in for the BestHTTP plug-in (BestHTTP.HTTPRequest, HTTPResponse, HTTPMethods): a real request
// made with HttpClient, form fields sent url-encoded in the body; the callback runs on the engine's
// frame loop through UnityEngine.EngineHost.RunOnMainThread, with a null response when the request fails.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// Only Get and Post exist here, unlike BestHTTP, whose HTTPMethods also has Head, Put, Delete
    /// and others, so Post has a different numeric value.
    /// </summary>
    public enum HTTPMethods
    {
        Get,
        Post
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        public Uri Uri { get; private set; }

        public HTTPMethods MethodType { get; private set; }

        public OnRequestFinishedDelegate Callback { get; set; }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>
        /// Starts the request in the background; the callback comes on a later frame.
        /// </summary>
        public HTTPRequest Send()
        {
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                try
                {
                    using (HttpRequestMessage message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri))
                    {
                        if (MethodType == HTTPMethods.Post)
                        {
                            message.Content = new FormUrlEncodedContent(fields);
                        }
                        using (HttpResponseMessage answer = await client.SendAsync(message).ConfigureAwait(false))
                        {
                            string text = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
                            response = new HTTPResponse((int)answer.StatusCode, text);
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("HTTP request to " + Uri + " failed: " + e.Message);
                }
                EngineHost.RunOnMainThread(() =>
                {
                    if (Callback != null)
                    {
                        Callback(this, response);
                    }
                });
            });
            return this;
        }
    }

    public class HTTPResponse
    {
        public HTTPResponse(int statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText;
        }

        public int StatusCode { get; private set; }

        public string DataAsText { get; private set; }    }
}
