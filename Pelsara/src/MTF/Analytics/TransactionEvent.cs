/*
 * Reports a "transaction" event made up of the product dictionaries received and spent, the
 * transaction ID, name, receipt and receipt signature, the store server, the type and the product
 * ID. System.Collections is imported for the non-generic IDictionary used by both product
 * parameters, which therefore accept any key and value types.
 */
using System.Collections;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class TransactionEvent : AnalyticsEvent
    {
        public enum TransactionName 
        {
            diamonds,
            items
        }

        public enum TransactionServer 
        {
            /// <summary>
            /// default(TransactionServer) is APPLE, the member with value 0.
            /// </summary>
            APPLE,
            GOOGLE
        }

        /// <summary>
        /// PURCHASE is the only named member, so callers have no other type to choose.
        /// </summary>
        public enum TransactionType
        {
            PURCHASE
        }

        public TransactionEvent(
            IDictionary productsReceived,
            IDictionary productsSpent,
            string transactionID,
            TransactionName transactionName,
            string transactionReceipt,
            string transactionReceiptSignature,
            TransactionServer transactionServer,
            TransactionType transactionType,
            string productID
        ) : base("transaction")
        {
            // The dictionaries are passed to AddParam as given; this class does not copy or
            // inspect them, and it does not reject null.
            AddParam("productsReceived", productsReceived);
            AddParam("productsSpent", productsSpent);
            AddParam("transactionID", transactionID);
            AddParam("transactionName", transactionName);
            // The receipt and its signature are separate strings, and no verification happens
            // here.
            AddParam("transactionReceipt", transactionReceipt);
            AddParam("transactionReceiptSignature", transactionReceiptSignature);
            AddParam("transactionServer", transactionServer);
            AddParam("transactionType", transactionType);
            AddParam("productID", productID);
        }

        public static void Send(
            IDictionary productsReceived,
            IDictionary productsSpent,
            string transactionID,
            TransactionName transactionName,
            string transactionReceipt,
            string transactionReceiptSignature,
            TransactionServer transactionServer,
            TransactionType transactionType,
            string productID
        ) {
            TransactionEvent transaction = new TransactionEvent(
                productsReceived,
                productsSpent,
                transactionID,
                transactionName,
                transactionReceipt,
                transactionReceiptSignature,
                transactionServer,
                transactionType,
                productID
            );
            transaction.SendInternal();
        }
    }
}
