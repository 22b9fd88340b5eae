using System;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayDalvatixTangle
    {
        /// <summary>
        /// The array obfuscating the public key string.
        /// </summary>
        public static byte[] Data() { return IsPopulated == false ? null : Obfuscator.DeObfuscate(data, order, key); }
    
        static byte[] data = Convert.FromBase64String("PUBLICKEYPLACEHOLDER");
        /// <summary>
        /// These differ from the Jalrivia holder's values, so each holder restores only its own key
        /// bytes.
        /// </summary>
        static int[] order = new int[] { 6,9,10,5,5,5,13,12,9,9,12,13,12,13,14 };
        static int key = 141;

        public static readonly bool IsPopulated = true;
    }
}
