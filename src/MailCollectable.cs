/*
 * A one-time mail pickup of type News, Letter or Secret. On Start it removes itself if the save
 * state already lists its ID as discovered for that type, so collected mail does not reappear. On
 * player contact it records the discovery, plays a sound and destroys itself. Types other than
 * these three are neither removed nor collected.
 */
using UnityEngine;

public class MailCollectable : MonoBehaviour
{
    public MailType mailType;
    public int mailID;

    public SoundEffectsManager soundEffectsManager;

    private void Start()
    {
        // Each type is checked with its own save-state query, keyed by mailID.
        switch(mailType)
        {
            case MailType.News:
                if(SaveStateManager.instance.IsNewsDiscovered(mailID))
                {
                    Destroy(gameObject);
                    return;
                }
                break;

            case MailType.Letter:
                if (SaveStateManager.instance.IsLetterDiscovered(mailID))
                {
                    Destroy(gameObject);
                    return;
                }
                break;

            case MailType.Secret:
                if (SaveStateManager.instance.IsSecretDiscovered(mailID))
                {
                    Destroy(gameObject);
                    return;
                }
                break;

            default: break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            // Both the Player tag and a Character component are required before anything is
            // recorded.
            if (collision.GetComponent<Character>())
            {
                switch (mailType)
                {
                    // The discovery is saved before Destroy, and Destroy only removes the object
                    // at the end of the frame.
                    case MailType.News:
                        SaveStateManager.instance.DiscoverNews(mailID);
                        soundEffectsManager.PlaySound("event:/SFX/UI/Coin_Pickup");
                        Destroy(gameObject);
                        return;

                    case MailType.Letter:
                        SaveStateManager.instance.DiscoverLetter(mailID);
                        soundEffectsManager.PlaySound("event:/SFX/UI/Coin_Pickup");
                        Destroy(gameObject);
                        return;

                    case MailType.Secret:
                        SaveStateManager.instance.DiscoverSecret(mailID);
                        soundEffectsManager.PlaySound("event:/SFX/UI/Coin_Pickup");
                        Destroy(gameObject);
                        return;

                    default: break;
                }
            }
        }
    }
}
