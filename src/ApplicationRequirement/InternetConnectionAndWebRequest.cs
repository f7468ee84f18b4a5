using System.Net.NetworkInformation;
using passwordsafeguard.Antivirus;

namespace passwordsafeguard.ApplicationRequirement
{
    public class InternetConnectionAndWebRequest
    {
        /// <summary>
        /// Returns the body of a GET, or an empty string when the request fails.
        /// </summary>
        public string GetWebRequest(string URL)
        {
            return ApplicationActivation.GetResponse(URL);
        }

        /// <summary>
        /// Returns the physical address of the first interface that is up and not loopback, or an
        /// empty string when there is none.
        /// </summary>
        public string GetMacAddress()
        {
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return networkInterface.GetPhysicalAddress().ToString();
                }
            }
            return string.Empty;
        }
    }
}
