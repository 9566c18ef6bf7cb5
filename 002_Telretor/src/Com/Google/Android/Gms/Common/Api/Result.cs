/*
 * Result exposes an operation's Status, and ResultCallback<R> accepts a finished Result subtype.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R result);
    }
}
