// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that is not rebuilt here: nobody is signed in
// unless a test signs someone in; what would be sent while signed in is recorded.
using System;
using System.Collections.Generic;
using System.Linq;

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

		static string testUser;

		public static List<string> requests = new List<string>();
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		public static void Init(Action onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = testUser != null;
			Result r = IsLoggedIn ? new Result { RawResult = "{\"user_id\":\"" + testUser + "\"}" } : new Result { RawResult = "", Cancelled = true };
			if (callback != null) callback(r);
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
			testUser = null;
		}

		public static void AppRequest(string message, FacebookDelegate<IAppRequestResult> callback)
		{
			Result r = new Result { RawResult = "", Cancelled = true };
			if (IsLoggedIn)
			{
				requests.Add("apprequest " + message);
				r = new Result { RawResult = "{}" };
			}
			if (callback != null) callback(r);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
		{
			Result r = new Result { RawResult = "", Error = "not logged in" };
			if (IsLoggedIn)
			{
				string form = formData == null ? "" : string.Join("&", formData.Select(kv => kv.Key + "=" + kv.Value));
				requests.Add(method + " " + query + (form == "" ? "" : " " + form));
				r = new Result { RawResult = "{}" };
			}
			if (callback != null) callback(r);
		}

		// Only a test's own call signs someone in; the next login then succeeds.
		public static void SignInForTest(string userId)
		{
			testUser = userId;
		}
	}
}
