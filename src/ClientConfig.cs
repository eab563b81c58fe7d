namespace TeldaLor
{
    public class ClientConfig
    {
        /// <summary>
        /// The user's own extension.
        /// </summary>
        public string extn;
    }
}
