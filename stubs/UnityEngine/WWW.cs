// Stand-in for Unity's UnityEngine.WWW and WWWForm (the engine cannot be had here): a real HTTP POST of the
// form fields (application/x-www-form-urlencoded) through HttpClient, whose default handler honours http_proxy;
// when it ends, text or error is set and isDone becomes true. A coroutine yielding it waits for it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public WWWForm()
        {
        }

        public void AddField(string fieldName, string value)
        {
            Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly Task _request;
        private string _text;
        private string _error;

        public WWW(string url, WWWForm form)
        {
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>(form.Fields);
            _request = Task.Run(() => Post(url, fields));
        }

        public bool isDone
        {
            get { return _request.IsCompleted; }
        }

        public string text
        {
            get { return isDone ? _text : null; }
        }

        public string error
        {
            get { return isDone ? _error : null; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        private async Task Post(string url, List<KeyValuePair<string, string>> fields)
        {
            try
            {
                using (FormUrlEncodedContent content = new FormUrlEncodedContent(fields))
                using (HttpResponseMessage response = await _client.PostAsync(url, content))
                {
                    _text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }
    }
}
