/*
 * Sends one request to url joined with location.location and keeps the outcome in Result. The
 * caller runs Request as a coroutine: each attempt starts Send as a task, polls it once a frame
 * and stops at the first success. Send turns every exception into a failed WebResult, so the task
 * never faults and reading its Result does not throw.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// One HTTP request for WebClient: GET with the data as query string, or POST with the data as
/// form fields. A failed attempt is retried `retry` times, retryDelay seconds apart. Request is a
/// coroutine that waits frame by frame for the answer.
/// </summary>
public class Web {
	/// <summary>
	/// Shared by every request; one that runs past 30 seconds is cancelled and reaches the catch in
	/// Send as a failed result with status 0.
	/// </summary>
	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

	string url;
	WebLocation location;
	IDictionary data;
	int retry;
	float retryDelay;

	public WebResult Result { get; private set; }

	public Web(string url, WebLocation location, IDictionary data, int retry, float retryDelay) {
		this.url = url;
		this.location = location;
		this.data = data;
		this.retry = retry;
		this.retryDelay = retryDelay;
	}

	public Web(WebHost host, WebLocation location, IDictionary data, int retry, float retryDelay)
		: this(host.ToString(), location, data, retry, retryDelay) {
	}

	public IEnumerator Request(WebClient client) {
		// A retry of 2 makes up to three attempts; a negative retry makes none and leaves Result
		// null.
		for(int attempt = 0; attempt <= retry; attempt++) {
			if(attempt > 0 && retryDelay > 0f) {
				yield return new WaitForSeconds(retryDelay);
			}
			Task<WebResult> task = Send();
			while(!task.IsCompleted) {
				yield return null;
			}
			// Overwritten on each attempt, so after the last failure Result holds that failure.
			Result = task.Result;
			if(Result.success) {
				yield break;
			}
			Debug.LogWarning("Web request failed (" + (attempt + 1) + "): " + Result.error);
		}
	}

	async Task<WebResult> Send() {
		try {
			// Trimming both sides leaves exactly one slash between them, whether url ends with one
			// or location starts with one.
			string address = url.TrimEnd('/') + "/" + location.location.TrimStart('/');
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
			if(data != null) {
				foreach(DictionaryEntry entry in data) {
					fields.Add(new KeyValuePair<string, string>(Convert.ToString(entry.Key), Convert.ToString(entry.Value)));
				}
			}
			HttpResponseMessage response;
			if(location.method == WebLocation.Method.Post) {
				response = await http.PostAsync(address, new FormUrlEncodedContent(fields)).ConfigureAwait(false);
			} else {
				if(fields.Count > 0) {
					string query = await new FormUrlEncodedContent(fields).ReadAsStringAsync().ConfigureAwait(false);
					address += (address.Contains("?") ? "&" : "?") + query;
				}
				response = await http.GetAsync(address).ConfigureAwait(false);
			}
			// Read for error statuses too, so text holds whatever body the server sent with the
			// failure.
			string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			bool ok = response.IsSuccessStatusCode;
			return new WebResult(ok, (int)response.StatusCode, text, ok ? null : response.ReasonPhrase);
		} catch(Exception e) {
			return new WebResult(false, 0, null, e.Message);
		}
	}
}
