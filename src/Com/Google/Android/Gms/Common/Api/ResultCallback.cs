namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    ///     Listener for the result of an asynchronous API call.
    /// </summary>
    /// <typeparam name="R">R the type of Com.Google.Android.Gms.Common.Api.Result object passed to the callback.</typeparam>
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
