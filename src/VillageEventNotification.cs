/*
 * Shows an event notification by restarting the Show animation and swapping in the icon for the
 * event kind. Merchant and ship merchant kinds each map to their own sprite through a switch. A
 * kind without a case keeps the sprite shown last.
 */
using UnityEngine;
using UnityEngine.UI;

public class VillageEventNotification : MonoBehaviour
{
    public Image eventImage;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;

    public Sprite merchantImage;
    public Sprite traderImage;
    public Sprite dealerImage;
    public Sprite fishTraderImage;
    public Sprite floatinRestaurantImage;
    public Sprite newCharacterImage;
    public Sprite multipleEventImage;

    public void ShowMerchantEventNotification(MerchantType merchantType)
    {
        // Playing from normalized time 0 on layer 0 restarts the animation even if it is already
        // showing, so back-to-back events each replay it.
        animator.Play("Show", 0, 0f);
        switch(merchantType)
        {
            case MerchantType.Merchant:
                eventImage.sprite = merchantImage;
                break;
            case MerchantType.Trader:
                eventImage.sprite = traderImage;
                break;
            case MerchantType.Dealer:
                eventImage.sprite = dealerImage;
                break;
        }
    }

    public void ShowShipMerchantEventNotification(ShipMerchantType shipMerchantType)
    {
        animator.Play("Show", 0, 0f);
        switch(shipMerchantType)
        {
            case ShipMerchantType.FloatingRestaurant:
                eventImage.sprite = floatinRestaurantImage;
                break;
            case ShipMerchantType.FishTrader:
                eventImage.sprite = fishTraderImage;
                break;
        }
    }

    public void ShowMultipleEventNotification()
    {
        animator.Play("Show", 0, 0f);
        eventImage.sprite = multipleEventImage;
    }

    public void ShowNewCharacterEventNotification()
    {
        animator.Play("Show", 0, 0f);
        eventImage.sprite = newCharacterImage;
    }
}
