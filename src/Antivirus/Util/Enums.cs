namespace passwordsafeguard.Antivirus.Util
{
    public class Enums
    {
        /// <summary>
        /// Shell folder ids. Environment.SpecialFolder keeps the same values.
        /// </summary>
        public enum CSIDL
        {
            CSIDL_NETHOOD = 0x0013
        }
    }
}
