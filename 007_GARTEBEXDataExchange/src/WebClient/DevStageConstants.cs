/*
 * Holds identity credentials and service base addresses. Each address is read once from an
 * environment variable during static initialization and falls back to a built-in default.
 */
namespace GARTEBEX.DataExchange.WebClient
{
    internal static class DevStageConstants
    {
        public static readonly string BrimetoIdentityConsumerKey = "YOUR_CONSUMER_KEY";
        public static readonly string BrimetoIdentityConsumerSecret = "YOUR_CONSUMER_SECRET";
        public static readonly string BrimetoIdentityUrlBase = Setting("OBVEDEX_IDENTITY_URL", "https://identity-stg.example");


        /// <summary>
        /// Unlike its neighbours, this field is not readonly, so it can be reassigned after
        /// initialization.
        /// </summary>
        public static string ConnectUrlBase = Setting("OBVEDEX_CONNECT_URL", "https://app.stage.connect.example/tc/api/2.0");
        public static readonly string TCCUrlBase = Setting("OBVEDEX_TCC_URL", "https://www.connectedsite.example/tcc");

        /// <summary>A service address: the environment variable's value when it is set, else the given one.</summary>
        private static string Setting(string variable, string address)
        {
            string value = System.Environment.GetEnvironmentVariable(variable);
            // An empty value falls back to the default too, not only a missing one.
            return string.IsNullOrEmpty(value) ? address : value;
        }
    }
}
