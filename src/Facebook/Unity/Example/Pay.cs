/*
 * Draws a product text field and a "Call Pay" button; pressing the button sends the typed product
 * to FB.Canvas.Pay with quantity 1.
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
      // The result is routed to the inherited HandleResult callback.
      FB.Canvas.Pay(
            this.payProduct,
            "purchaseitem",
            1,
            null,
            null,
            null,
            null,
            null,
            this.HandleResult);
    }
  }
}
