/*
 * Form POST over HTTP. The reply text goes to the callback; on a failure IsError is set and the
 * callback gets the error message.
 */
namespace SoulEngine.Net
{
    using System.Collections.Generic;
    using System.Net.Http;

    public static class HttpMgr
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };

        public static bool IsError { get; private set; }

        public static void Post(string url, string key, string value, System.Action<string> onDone)
        {
            string text;
            try
            {
                FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { key, value } });
                HttpResponseMessage response = _client.PostAsync(url, form).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                IsError = !response.IsSuccessStatusCode;
            }
            catch (System.Exception e)
            {
                text = e.Message;
                IsError = true;
            }
            onDone(text);
        }
    }
}
