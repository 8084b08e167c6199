namespace privaLia.Sperrung
{
    public class SperrungPasswordGenerator
    {
        /// <summary>
        /// Ein Sperrungstoken kann nur mit dem Geheimnis des Herstellers geprüft werden, das nicht Teil dieses Programms ist.
        /// Ohne dieses gilt kein Token als gültig: eine Änderung der Sperre wird nie angenommen.
        /// </summary>
        public static bool isPasswordValid(SperrElement element)
        {
            return false;
        }
    }
}
