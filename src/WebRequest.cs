using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Jalbelio.Base;

/// <summary>
/// One HTTP request to a game server: the parameters go as a form (POST) or a query (GET), and
/// the callback hears the answer on the next frame, which waits for it, success for a 2xx status.
/// A request that gets no answer fails with status code -1.
/// </summary>
public class WebRequest
{
	public delegate void ResultCallback(Result result);

	public class Result
	{
		public int statusCode;
		public string response;

		public SimpleJSON.JSONNode GetResponseAsJSON()
		{
			return SimpleJSON.JSONNode.Parse(response);
		}
	}

	public class WebRequestCallback
	{
		public ResultCallback onSuccess;
		public ResultCallback onFailed;

		public WebRequestCallback(ResultCallback onSuccess, ResultCallback onFailed)
		{
			this.onSuccess = onSuccess;
			this.onFailed = onFailed;
		}
	}

	private static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };

	public void Execute(string url, Dictionary<string, string> paramList, WebRequestCallback callback, bool post)
	{
		Execute(url, paramList, callback, null, post);
	}

	/// <summary>
	/// The same, with these headers on the request.
	/// </summary>
	public void Execute(string url, Dictionary<string, string> paramList, WebRequestCallback callback, Dictionary<string, string> headers, bool post)
	{
		Task<Result> task = Send(url, paramList, headers, post);
		MHModel.mono.StartCoroutine(Answer(task, callback));
	}

	private static async Task<Result> Send(string url, Dictionary<string, string> paramList, Dictionary<string, string> headers, bool post)
	{
		Result result = new Result() { statusCode = -1, response = string.Empty };
		try
		{
			FormUrlEncodedContent form = new FormUrlEncodedContent(paramList);
			HttpRequestMessage request = post
				? new HttpRequestMessage(HttpMethod.Post, url) { Content = form }
				: new HttpRequestMessage(HttpMethod.Get, url + "?" + await form.ReadAsStringAsync().ConfigureAwait(false));
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> header in headers)
				{
					request.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			HttpResponseMessage message = await client.SendAsync(request).ConfigureAwait(false);
			result.statusCode = (int)message.StatusCode;
			result.response = await message.Content.ReadAsStringAsync().ConfigureAwait(false);
		}
		catch (Exception e)
		{
			result.response = e.Message;
		}
		return result;
	}

	private IEnumerator Answer(Task<Result> task, WebRequestCallback callback)
	{
		yield return null;
		Result result = task.Result;
		if (result.statusCode >= 200 && result.statusCode < 300)
		{
			callback.onSuccess(result);
		}
		else
		{
			callback.onFailed(result);
		}
	}
}
