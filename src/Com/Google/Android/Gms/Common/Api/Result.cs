namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        // Summary:
        //     Returns a successful Com.Google.Android.Gms.Common.Api.Status or a failed 
        //     result. There are various error states and these can be handled by checking 
        //     the individual status codes.
        Status getStatus();
    }
}
