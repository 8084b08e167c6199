using privaLia.Export;

namespace privaLia
{
    public static class Base64Tools
    {
        /// <summary>
        /// Base64 mit '-' und '_' statt '+' und '/', damit der Text in einer URL stehen kann.
        /// </summary>
        public static string EncodeToUrlBase64(string text)
        {
            return EncryptionHelper.Base64Encode(text).Replace('+', '-').Replace('/', '_');
        }

        public static string DecodeFromUrlBase64(string urlBase64)
        {
            string base64 = urlBase64.Replace('-', '+').Replace('_', '/');
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
            return EncryptionHelper.Base64Decode(base64);
        }
    }
}
