/*
 * An example menu that lets the user type a product, then calls FB.Canvas.Pay with it and the
 * "purchaseitem" action, sending the result to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            FacebookDelegate<IPayResult> callback = this.HandleResult;

            FB.Canvas.Pay(
                this.payProduct, "purchaseitem", callback: callback);
        }
    }
}
