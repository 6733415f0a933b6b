// Stands in for Unity's WWW/WWWForm (a real HTTP request in the background) and the Android
// Java bridge (no Java runtime here: statics read as default, calls are only logged).
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public sealed class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(30) };
		readonly Task<string[]> m_Task;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			m_Task = Task.Run(() => Fetch(url, form));
		}
		static async Task<string[]> Fetch(string url, WWWForm form)
		{
			try
			{
				using (HttpResponseMessage r = form == null ? await s_Client.GetAsync(url)
					: await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)))
				{
					string body = await r.Content.ReadAsStringAsync();
					return new[] { body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase };
				}
			}
			catch (System.Exception e)
			{
				return new[] { "", e.InnerException != null ? e.InnerException.Message : e.Message };
			}
		}
		public bool isDone { get { return m_Task.IsCompleted; } }
		public string error { get { return isDone ? m_Task.Result[1] : null; } }
		public string text { get { return isDone ? m_Task.Result[0] : ""; } }
	}

	public class AndroidJavaObject
	{
		protected string m_Class;
		/// <summary>
		/// The constructor arguments are dropped; Unity passes them on to the Java constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { m_Class = className; }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject " + m_Class + "." + methodName + "(" + string.Join(", ", args) + ") not run: no Java runtime");
		}
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
