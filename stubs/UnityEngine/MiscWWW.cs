// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): real HTTP through System.Net.Http (and file:// reads).
// A WWW starts its request when made and is a yield instruction that waits until the reply is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
		readonly List<(string name, byte[] data, string fileName, string mimeType)> _files = new List<(string, byte[], string, string)>();
		readonly string _boundary = "----form" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		public void AddBinaryData(string fieldName, byte[] contents) { _files.Add((fieldName, contents ?? new byte[0], fieldName + ".dat", "application/octet-stream")); }

		bool multipart => _files.Count > 0;

		public Dictionary<string, string> headers => new Dictionary<string, string>
		{
			{ "Content-Type", multipart ? "multipart/form-data; boundary=\"" + _boundary + "\"" : "application/x-www-form-urlencoded" }
		};

		public byte[] data
		{
			get
			{
				if (!multipart)
				{
					var sb = new StringBuilder();
					foreach (var f in _fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				var ms = new MemoryStream();
				void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (var f in _fields)
				{
					Write("--" + _boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n");
					Write(f.Value + "\r\n");
				}
				foreach (var f in _files)
				{
					Write("--" + _boundary + "\r\nContent-Type: " + f.mimeType + "\r\nContent-disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n\r\n");
					ms.Write(f.data, 0, f.data.Length);
					Write("\r\n");
				}
				Write("--" + _boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient _client = new HttpClient();

		readonly Task _task;
		volatile bool _done;
		byte[] _bytes = new byte[0];
		string _error;
		Dictionary<string, string> _headers = new Dictionary<string, string>();
		Texture2D _texture;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			_task = Task.Run(() => Run(url, postData, headers));
		}

		public string url { get; }
		public bool isDone => _done;
		public override bool keepWaiting => !_done;
		public string error => _done ? _error : null;
		public byte[] bytes => _done ? _bytes : new byte[0];
		public string text => _done ? Encoding.UTF8.GetString(_bytes) : "";
		public Dictionary<string, string> responseHeaders => _done ? _headers : new Dictionary<string, string>();
		public Texture2D texture => _done ? (_texture ?? (_texture = Texture2D.FromEncoded(_bytes))) : null;

		async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = new Uri(url).LocalPath;
					if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
					else _error = "Couldn't open file " + path;
					return;
				}
				using (var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url))
				{
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						if (headers != null)
							foreach (var h in headers)
								if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
									request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else if (headers != null)
						foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);

					using (HttpResponseMessage response = await _client.SendAsync(request).ConfigureAwait(false))
					{
						_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						var hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						hs["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						foreach (var h in response.Headers) hs[h.Key] = string.Join(", ", h.Value);
						foreach (var h in response.Content.Headers) hs[h.Key] = string.Join(", ", h.Value);
						_headers = hs;
						if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				_error = (e.InnerException ?? e).Message;
			}
			finally
			{
				_done = true;
			}
		}

		public static string EscapeURL(string s) => s == null ? null : WebUtility.UrlEncode(s);

		/// <summary>
		/// Does nothing, so a request already started keeps running to its end. Unity's Dispose
		/// aborts a download in progress.
		/// </summary>
		public void Dispose() { }
	}
}
