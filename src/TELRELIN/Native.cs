using TELRELIN.Platform;

namespace TELRELIN
{
    /// <summary>
    /// The game's bridge to the phone: store billing, the browser for web sign-ins, and the
    /// package's version name and store page. Answers come back as the phone sends them: the
    /// method named by the caller, on the object with the name given, gets a string.
    /// </summary>
    public static class Native
    {
        /// <summary>
        /// Opens url in the browser; the page reached that holds key goes to method of the object.
        /// </summary>
        public static void OpenUrl(string url, string objectName, string method, string key)
        {
            Phone.OpenUrl(url, objectName, method, key);
        }

        public static string GetVersionName()
        {
            return Phone.VersionName;
        }

        /// <summary>
        /// The store page of this package, where a forced update sends the player.
        /// </summary>
        public static string GetExecutableURL()
        {
            return Phone.ExecutableURL;
        }

        /// <summary>
        /// Asks the store for purchases it holds unconfirmed; they come back as
        /// "receipt;signature;..." (empty when there are none).
        /// </summary>
        public static void RequestProduct(string objectName, string method)
        {
            Phone.QueryPurchases(objectName, method);
        }

        /// <summary>
        /// Opens the store's buying page for sku; the answer is the same list as RequestProduct's.
        /// </summary>
        public static void AskToBuy(string sku, string objectName, string method)
        {
            Phone.Buy(sku, objectName, method);
        }

        /// <summary>
        /// The server has credited these purchase tokens, so the store may drop them.
        /// </summary>
        public static void AskToConfirm(string[] tokens)
        {
            Phone.Consume(tokens);
        }

        public static void MyCardInAppBilling(string receiptId, string serviceId, string loginId)
        {
            Phone.MyCardBilling(receiptId, serviceId, loginId);
        }
    }
}
