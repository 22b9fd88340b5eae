using System;

namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// The array obfuscating the public key string.
        /// </summary>
        public static byte[] Data() { return IsPopulated == false ? null : Obfuscator.DeObfuscate(data, order, key); }
    
        static byte[] data = Convert.FromBase64String("PUBLICKEYPLACEHOLDER");
        static int[] order = new int[] { };
        static int key = 0;

        public static readonly bool IsPopulated = true;
    }
}
