// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security.CrossPlatformValidator and receipt types; licence check:
// not rebuilt). No signing key can be checked here, so Validate refuses every receipt with IAPSecurityException.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        string transactionID { get; }
        DateTime purchaseDate { get; }
    }

    public enum GooglePurchaseState { Purchased, Cancelled }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public GooglePlayReceipt(string productID, string transactionID, DateTime purchaseDate, GooglePurchaseState purchaseState)
        {
            this.productID = productID; this.transactionID = transactionID; this.purchaseDate = purchaseDate; this.purchaseState = purchaseState;
        }
        public string productID { get; }
        public string transactionID { get; }
        public DateTime purchaseDate { get; }
        public GooglePurchaseState purchaseState { get; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public AppleInAppPurchaseReceipt(string productID, string transactionID, DateTime purchaseDate, DateTime subscriptionExpirationDate, DateTime cancellationDate)
        {
            this.productID = productID; this.transactionID = transactionID; this.purchaseDate = purchaseDate;
            this.subscriptionExpirationDate = subscriptionExpirationDate; this.cancellationDate = cancellationDate;
        }
        public string productID { get; }
        public string transactionID { get; }
        public DateTime purchaseDate { get; }
        public DateTime subscriptionExpirationDate { get; }
        public DateTime cancellationDate { get; }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The three arguments are ignored in this stub, whereas Unity IAP's validator uses the
        /// Google public key, the Apple root certificate and the bundle id to check each receipt's
        /// signature and origin.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt refused: its signature cannot be verified against a licence key");
        }
    }
}
