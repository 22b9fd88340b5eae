/*
 * Extracts the inner purchase JSON and its signature from a Unity IAP receipt string by decoding
 * JSON at two levels. The outer object supplies a "Payload" string, and that string is decoded in
 * turn to read its "json" and "signature" entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Pelsara.MTF.Store
{
    public struct ReceiptParser
    {
        private readonly string payloadAsString;
        private readonly string signature;

        //=== constructors ===================================================
        public ReceiptParser(string unityReceiptAsString)
        {
            // Input that is not a JSON object fails the cast, and a missing "Payload" key throws a
            // KeyNotFoundException, so the constructor throws on malformed receipts.
            Dictionary<string, object> unityReceiptAsDictionary = (Dictionary<string, object>)MiniJson.JsonDecode(unityReceiptAsString);
            payloadAsString = (string)unityReceiptAsDictionary["Payload"];

            signature = string.Empty;

            Dictionary<string, object> payloadDictionary = (Dictionary<string, object>)MiniJson.JsonDecode(payloadAsString);
            // The field is reused: it first holds the outer payload text and here is overwritten
            // with the inner "json" string.
            payloadAsString = (string)payloadDictionary["json"];
            signature = (string)payloadDictionary["signature"];
        }

        //=== properties =====================================================
        public string Payload
        {
            get { return payloadAsString; }
        }

        public string Signature
        {
            get { return signature; }
        }
    }
}
