// Stands in for Unity's engine: UnityEngine.WWW (a GET request) and WWWForm (fields kept for the Facebook
// stand-in). Requests run on a background task with HttpClient; only this machine (loopback) is
// reachable, any other host fails as if offline.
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

		public void AddField(string fieldName, string value) { Fields[fieldName] = value ?? string.Empty; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { Files[fieldName] = contents; }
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

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			lock (s_Pending) s_Pending.Add(this);
			m_Task = Task.Run(_Run);
		}

		async Task _Run()
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) throw new Exception("Invalid URL");
				if (!uri.IsLoopback) throw new Exception("Cannot resolve destination host");
				using (var resp = await s_Client.GetAsync(uri).ConfigureAwait(false))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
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
		public string error { get { return m_Done ? m_Error : null; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : string.Empty; } }

		/// <summary>Waits (real time, bounded) for the request; used by the frame loop.</summary>
		internal void _Wait() { try { m_Task.Wait(TimeSpan.FromSeconds(15)); } catch (AggregateException) { } }

		public void Dispose() { }

		/// <summary>Form-style escaping (space becomes "+").</summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
