/*
 * Holds an encoded key blob with an order table and an integer key; each call to Data() passes all
 * three to the restore routine.
 */
using System;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayJalriviaTangle
    {
        /// <summary>
        /// The array obfuscating the public key string.
        /// </summary>
        public static byte[] Data() { return IsPopulated == false ? null : Obfuscator.DeObfuscate(data, order, key); }
    
        static byte[] data = Convert.FromBase64String("PUBLICKEYPLACEHOLDER");
        static int[] order = new int[] { 7,3,6,4,7,7,13,9,13,13,12,13,13,13,14 };
        static int key = 108;

        /// <summary>
        /// Because this is read-only and set to true, Data() never takes its null branch.
        /// </summary>
        public static readonly bool IsPopulated = true;
    }
}
