using UnityEngine;

public class ShipMerchantIndicator : MonoBehaviour
{
    public Animator merchantAnimator;

    /// <summary>
    /// A FloatingRestaurant sets the animator float to 1 and a FishTrader sets it to 0; any other type leaves
    /// the animator unchanged.
    /// </summary>
    public void DefineIndicator(ShipMerchantType merchantType)
    {
        if (merchantType == ShipMerchantType.FloatingRestaurant)
        {
            merchantAnimator.Play("Animate");
            merchantAnimator.SetFloat("merchantType", 1);
        }
        else if (merchantType == ShipMerchantType.FishTrader)
        {
            merchantAnimator.Play("Animate");
            merchantAnimator.SetFloat("merchantType", 0);
        }
    }
}
