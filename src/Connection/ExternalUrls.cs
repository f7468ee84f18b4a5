/*
 * Collects the web addresses the program opens or queries as static strings; the service endpoints
 * carry positional {n} placeholders that callers fill before sending.
 */
namespace passwordsafeguard.Connection
{
    public static class ExternalUrls
    {
        public static string BuyNow = "https://www.vendor.example/password-safeguard.html";
        public static string Contact = "https://vendor.example/contact.php";
        public static string Domain = "https://www.vendor.example/";
        /// <summary>
        /// String.Format inserts the arguments into the query string exactly as given, in the order
        /// mac, key, lic.
        /// </summary>
        public static string FullDaysReamining = "https://vendor.example/pass_safe_service/365fulldatediff.php?mac={0}&key={1}&lic={2}";
        /// <summary>
        /// Eight arguments are taken, and their order differs from the other endpoints: key comes
        /// first here, while mac comes first elsewhere.
        /// </summary>
        public static string FullVersionRegister = "https://vendor.example/pass_safe_service/licverify.php?key={0}&mac={1}&lic={2}&pc={3}&ip={4}&cnty={5}&city={6}&zip={7}";
        public static string LiveChatURL = "https://www.vendor.example/chatnow.html";
        public static string Support = "https://www.vendor.example/Lansatia-Faq/password-safeguard-faq.html";
        public static string TrialDaysReamining = "https://www.vendor.example/pass_safe_service/30day.php?mac={0}&key={1}";
        /// <summary>
        /// Points directly to an executable file rather than a web page.
        /// </summary>
        public static string updateSoftUrl = "https://www.vendor.example/pass_safe_service/usa/LansaTia_Password_Safeguard_silent.exe";
        public static string UpdateVersion = "https://www.vendor.example/pass_safe_service/update.php";
    }
}
