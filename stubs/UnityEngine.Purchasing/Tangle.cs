// Placeholders for the classes that Unity IAP generates with the developer's receipt keys,
// obfuscated. They hold no key: a game's own build generates them.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
