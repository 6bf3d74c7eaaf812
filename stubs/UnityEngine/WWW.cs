// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient, done at once so that the reply is there
// by the next frame. The setting GAME_SERVER (host:port) sends every request to that address with its path
// and query unchanged; without it no request leaves the machine and each one fails as an unreachable host.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				string server = Environment.GetEnvironmentVariable("GAME_SERVER");
				if (string.IsNullOrEmpty(server)) throw new HttpRequestException("Couldn't resolve host name");
				Uri original = new Uri(url);
				Uri target = new Uri("http://" + server + original.PathAndQuery);
				HttpResponseMessage response = form == null
					? client.GetAsync(target).GetAwaiter().GetResult()
					: client.PostAsync(target, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				text = System.Text.Encoding.UTF8.GetString(bytes);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
				text = "";
				bytes = new byte[0];
			}
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }

		/// <summary>The art itself is not decoded: a blank texture named after the URL.</summary>
		public Texture2D texture { get { return new Texture2D(url); } }

		public void Dispose() { }
	}
}
