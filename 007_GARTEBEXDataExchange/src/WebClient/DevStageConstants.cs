namespace GARTEBEX.DataExchange.WebClient
{
    internal static class DevStageConstants
    {
        public static readonly string BrimetoIdentityConsumerKey = "YOUR_CONSUMER_KEY";
        public static readonly string BrimetoIdentityConsumerSecret = "YOUR_CONSUMER_SECRET";
        public static readonly string BrimetoIdentityUrlBase = "https://identity-stg.example";


        public static string ConnectUrlBase = "https://app.stage.connect.example/tc/api/2.0";
        public static readonly string TCCUrlBase = "https://www.connectedsite.example/tcc";
    }
}
