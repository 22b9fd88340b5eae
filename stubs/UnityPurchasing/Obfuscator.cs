// Stand-in for Unity IAP's UnityEngine.Purchasing.Security.Obfuscator (outside library: decodes nothing, returns a copy of the data).
namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            return (byte[])data.Clone();
        }
    }
}
