// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB and its results; sign-in: not rebuilt): the device has no
// Facebook account, so a login ends cancelled and Graph API calls fail for want of an access token.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    public static class FB
    {
        const string NO_TOKEN = "An active access token must be used to query information about the current user.";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        /// <summary>
        /// onInitComplete runs at once, before Init returns; the SDK calls it later, once its
        /// initialization has finished.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// The callback runs before the call returns and IsLoggedIn never turns true, whereas the
        /// SDK answers later from its login dialog.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
            => callback?.Invoke(new Result(null, true));

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
            => callback?.Invoke(new Result(null, true));

        public static void LogOut() => IsLoggedIn = false;

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
            => callback?.Invoke(new Result(NO_TOKEN, false));

        sealed class Result : ILoginResult, IGraphResult
        {
            public Result(string error, bool cancelled) { Error = error; Cancelled = cancelled; }
            public string Error { get; }
            public bool Cancelled { get; }
            public IDictionary<string, object> ResultDictionary => null;
        }
    }
}
