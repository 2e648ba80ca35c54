// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that is not rebuilt here: nobody is signed in, a
// login reports cancelled and what needs a login fails.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult { string RawResult { get; } string Error { get; } bool Cancelled { get; } }
	public interface IGraphResult : IResult { }
	public interface ILoginResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	public static class FB
	{
		class Result : IGraphResult, ILoginResult, IAppRequestResult
		{
			public string RawResult { get; set; }
			public string Error { get; set; }
			public bool Cancelled { get; set; }
		}

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		public static void Init(Action onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// The callback runs before this method returns and no login screen opens, unlike the
			// SDK; IsLoggedIn is never set true in this stub.
			if (callback != null) callback(new Result { RawResult = "", Cancelled = true });
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
		}

		public static void AppRequest(string message, FacebookDelegate<IAppRequestResult> callback)
		{
			if (callback != null) callback(new Result { RawResult = "", Cancelled = true });
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
		{
			if (callback != null) callback(new Result { RawResult = "", Error = "not logged in" });
		}
	}
}
