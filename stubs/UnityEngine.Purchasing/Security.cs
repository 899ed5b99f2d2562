// Stand-in for Unity IAP's receipt validation: it reads the receipts that the stand-in store
// issues and checks that they were issued for this game's bundle id. The store keys it is given
// are the placeholders of GooglePlayTangle and AppleTangle; no signature is checked.
using System;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public enum GooglePurchaseState
    {
        Purchased
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string packageName { get; set; }
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
        public string purchaseToken { get; set; }
        public GooglePurchaseState purchaseState { get; set; }
    }

    /// <summary>
    /// The stand-in store issues no Apple receipts.
    /// </summary>
    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
        public string originalTransactionIdentifier { get; set; }
        public DateTime subscriptionExpirationDate { get; set; }
        public DateTime cancellationDate { get; set; }
        public int quantity { get; set; }
    }

    public class CrossPlatformValidator
    {
        private readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            GooglePlayReceipt receipt;
            try
            {
                receipt = JsonSerializer.Deserialize<GooglePlayReceipt>(unityIAPReceipt);
            }
            catch (Exception)
            {
                throw new IAPSecurityException();
            }
            if (receipt == null || receipt.packageName != appBundleId)
            {
                throw new IAPSecurityException();
            }
            return new IPurchaseReceipt[] { receipt };
        }
    }
}
