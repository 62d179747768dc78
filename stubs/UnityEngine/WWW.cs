// Stands in for Unity's engine: UnityEngine.WWW and WWWForm. Requests run on a background task with
// HttpClient; only this machine (loopback) is reachable, any other host fails as if offline.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		/// <summary>Text fields and file fields by name (the Facebook stand-in reads them).</summary>
		internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
		internal readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		readonly string m_Boundary = "----WWWFormBoundary" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { Fields[fieldName] = value ?? string.Empty; }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { Files[fieldName] = contents; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { Files[fieldName] = contents; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { Files[fieldName] = contents; }

		public Dictionary<string, string> headers
		{
			get
			{
				string type = Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_Boundary + "\"";
				return new Dictionary<string, string> { { "Content-Type", type } };
			}
		}

		/// <summary>url-encoded body, or multipart when there are files.</summary>
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				if (Files.Count == 0)
				{
					foreach (var f in Fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				var body = new List<byte>();
				foreach (var f in Fields)
					body.AddRange(Encoding.UTF8.GetBytes("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n"));
				foreach (var f in Files)
				{
					body.AddRange(Encoding.UTF8.GetBytes("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"; filename=\"" + f.Key + ".dat\"\r\nContent-Type: application/octet-stream\r\n\r\n"));
					body.AddRange(f.Value ?? new byte[0]);
					body.AddRange(Encoding.UTF8.GetBytes("\r\n"));
				}
				body.AddRange(Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n"));
				return body.ToArray();
			}
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		/// <summary>Requests not yet finished (the Player frame loop waits for them so runs are repeatable).</summary>
		internal static readonly List<WWW> s_Pending = new List<WWW>();

		readonly Task m_Task;
		volatile bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();

		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			lock (s_Pending) s_Pending.Add(this);
			m_Task = Task.Run(() => _Run(postData, headers));
		}

		async Task _Run(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) throw new Exception("Invalid URL");
				if (!uri.IsLoopback) throw new Exception("Cannot resolve destination host");
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					if (headers != null && headers.ContainsKey("Content-Type"))
						req.Content.Headers.TryAddWithoutValidation("Content-Type", headers["Content-Type"]);
				}
				if (headers != null)
					foreach (var h in headers)
						if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (var resp = await s_Client.SendAsync(req).ConfigureAwait(false))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					var hs = new Dictionary<string, string>();
					foreach (var h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					hs["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					m_Headers = hs;
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
				if (string.IsNullOrEmpty(m_Error)) m_Error = "Unknown error";
			}
			finally
			{
				m_Done = true;
				lock (s_Pending) s_Pending.Remove(this);
			}
		}

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : string.Empty; } }
		public Dictionary<string, string> responseHeaders { get { return m_Done ? m_Headers : new Dictionary<string, string>(); } }

		/// <summary>Waits (real time, bounded) for the request; used by the frame loop.</summary>
		internal void _Wait() { try { m_Task.Wait(TimeSpan.FromSeconds(15)); } catch (AggregateException) { } }

		public void Dispose() { }

		/// <summary>Form-style escaping (space becomes "+").</summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
