// Stand-in for the Unity engine's WWW: a real HTTP request through HttpClient, run in the
// background so frames keep running; a coroutine that yields it waits until it is done.
// When the environment variable GAME_SERVER ("127.0.0.1:PORT") is set, every http/https request
// goes to http://GAME_SERVER with the same path and query, whatever host the code names.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static int s_InFlight;

		volatile bool m_IsDone;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		/// <summary>Requests started and not yet done, for a host that wants to wait for them.</summary>
		public static int InFlight => Volatile.Read(ref s_InFlight);

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Interlocked.Increment(ref s_InFlight);
			Task.Run(() => Send(url, postData, headers));
		}

		public string url { get; }

		public bool isDone => m_IsDone;

		/// <summary>Null on success (and while the request runs); otherwise what went wrong, e.g. "404 Not Found".</summary>
		public string error => m_IsDone ? m_Error : null;

		public byte[] bytes => m_IsDone ? m_Bytes : new byte[0];

		/// <summary>The downloaded bundle, named after the last part of the URL's path.</summary>
		public AssetBundle assetBundle => m_IsDone ? AssetBundle.FromBytes(m_Bytes, System.IO.Path.GetFileName(new Uri(url).AbsolutePath)) : null;

		public string text
		{
			get
			{
				if (!m_IsDone)
					return string.Empty;
				byte[] b = m_Bytes;
				int start = (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) ? 3 : 0;
				return Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}

		internal static string MapUrl(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			Uri uri;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
				return url;
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
				return url;
			return "http://" + server + uri.PathAndQuery;
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				using (var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, MapUrl(url)))
				{
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					if (headers != null)
					{
						foreach (var pair in headers)
						{
							if (request.Content != null && pair.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
								request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(pair.Value);
							else if (!request.Headers.TryAddWithoutValidation(pair.Key, pair.Value) && request.Content != null)
								request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
						}
					}

					using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!response.IsSuccessStatusCode)
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null)
					inner = inner.InnerException;
				m_Error = e is TaskCanceledException ? "Request timeout" : inner.Message;
			}
			finally
			{
				m_IsDone = true;
				Interlocked.Decrement(ref s_InFlight);
			}
		}

		public void Dispose()
		{
		}

		// A coroutine that yields this keeps waiting while the request runs.
		public override bool keepWaiting => !m_IsDone;
	}
}
