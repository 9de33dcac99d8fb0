/*
 * Shows the sprite for a merchant type; any other type leaves the current sprite unchanged.
 */
using UnityEngine;

public class MerchantIndicator : MonoBehaviour
{
    public SpriteRenderer merchantSpriteRenderer;

    public Sprite merchantSprite;
    public Sprite traderSprite;
    public Sprite dealerSprite;

    public void DefineIndicator(MerchantType merchantType)
    {
        switch (merchantType) 
        {
            case MerchantType.Merchant:
                merchantSpriteRenderer.sprite = merchantSprite;
                break;
            case MerchantType.Trader:
                merchantSpriteRenderer.sprite = traderSprite;
                break;
            case MerchantType.Dealer:
                merchantSpriteRenderer.sprite = dealerSprite;
                break;
            default:
                break;
        }
    }
}
