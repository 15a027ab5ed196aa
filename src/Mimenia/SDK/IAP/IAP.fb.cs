/*
 * Implements the IAPWrapper contract on top of the Facebook SDK. RemainingSubTime reports 0, and
 * the subscription queries report Result.Unsupported. HandleResult turns a successful payment
 * response into a granted product, then sends a consume request for the purchase token.
 */
using Facebook.Unity;
using Mimenia.SDK.Items;
using UnityEngine.Purchasing;

namespace Mimenia.SDK.IAP
{
    public class IAPFBWrapper : IAPWrapper
    {
        public override void Buy(string pBundle)
        {
        }

        /// <summary>
        /// A null response is only logged. A response carrying an error string logs that error and
        /// grants nothing.
        /// </summary>
        private void HandleResult(IResult result)
        {
            if (result == null)
            {
                UnityEngine.Debug.Log("Null Response");
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                UnityEngine.Debug.LogError("FB result : " + result.Error);
            }
            else
            {

                // The product is granted through PlayerItems.Purchase before the consume request
                // goes out. The consume call passes a null callback, so its outcome is not checked
                // here.
                string productId = result.ResultDictionary["product_id"].ToString();
                string purchaseToken = result.ResultDictionary["purchase_token"].ToString();
                PlayerItems.Purchase(productId);
                // Builds a Graph API path of the form "/<token>/consume?access_token=<user token>"
                // and sends it as a POST with the current user's access token.
                string requestString = string.Format("/{0}/consume?access_token={1}",
                    purchaseToken, AccessToken.CurrentAccessToken.TokenString);
                FB.API(requestString, HttpMethod.POST, null);
            }
        }
        public override long RemainingSubTime(string pBundle)
        {
            return 0;
        }

        public override Result IsAutoRenewing(string _bundle)
        {
            return Result.Unsupported;
        }

        public override Result IsSubscribed(string _bundle)
        {
            return Result.Unsupported;
        }

        public override Result IsCanceled(string _bundle)
        {
            return Result.Unsupported;
        }

        public override void ReInitWrapper(System.Action _onInitialized)
        {
        }
    }
}
