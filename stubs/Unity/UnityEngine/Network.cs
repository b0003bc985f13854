// Stand-in for Unity's WWW and WWWForm: a real HTTP request (HttpClient) that reports done on a later
// frame; the player loop waits for it, so replies keep step with simulated time.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		readonly int startFrame;
		public string url { get; private set; }
		public string text { get; private set; } = "";
		public string error { get; private set; }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			startFrame = Time.frameCount;
			task = Send(form);
			Engine.Track(task);
		}

		async Task Send(WWWForm form)
		{
			try
			{
				HttpResponseMessage res = form == null
					? await client.GetAsync(url).ConfigureAwait(false)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				text = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		public bool isDone { get { return task.IsCompleted && Time.frameCount > startFrame; } }
		public override bool keepWaiting { get { return !isDone; } }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, whose Dispose aborts a request that is still
		/// running and frees it.
		/// </summary>
		public void Dispose() { }
	}
}
