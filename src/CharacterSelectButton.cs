/*
 * A character slot on the selection screen. Awake clears isLocked when the save data says the
 * class is unlocked, and grants the matching achievement. Start picks the sprite tint and the
 * animation from that flag. Pointer enter, exit and click go to the screen manager with
 * characterIndex, and are ignored while the slot is locked. This code only ever clears isLocked;
 * it never sets it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterSelectButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public CharacterSelectionScreenManager screenManager;
    public Image characterSpriteImage;
    public Sprite characterSprite, characterPortrait;
    public string characterName;
    public UnityEngine.Localization.LocalizedString localizedCharacterName;
    public string characterSoundRefPath;
    public CharacterClass characterClass;
    public GameObject lockedSprite;
    public Animator animator;
    public int characterIndex;
    public bool isLocked;

    void Awake()
    {
        // This runs in Awake so that isLocked is settled before Start reads it.
        if (SaveStateManager.instance.IsCharacterUnlocked(characterClass))
        {
            SteamStatsManager.instance.EarnUnlockedCharacterAchievement(characterClass);
            isLocked = false;
        }
    }

    void Start()
    {
        if (isLocked)
        {
            // A black tint turns the sprite into a silhouette for locked characters.
            characterSpriteImage.color = new Color(0.0f, 0.0f, 0.0f, 255);
            animator.Play("Locked");
        }
        else
        {
            characterSpriteImage.color = new Color(1.0f, 1.0f, 1.0f, 255);
            animator.Play("Idle");
            lockedSprite.SetActive(false);
        }
    }

    public void ShowCharacter()
    {
        if (isLocked)
            return;

        screenManager.ShowCharacter(characterIndex);
    }

    public void ReturnToSelectedCharacter()
    {
        if (isLocked)
            return;

        screenManager.ReturnToSelectedCharacter();
    }

    public void SelectCharacter()
    {
        if (isLocked)
            return;

        screenManager.SelectCharacter(characterIndex);
    }

    public void PlayChosenAnimation()
    {
        animator.Play("Chosen");
    }

    /// <summary>
    /// Goes back to the resting animation for the current lock state, replacing the one
    /// PlayChosenAnimation started.
    /// </summary>
    public void RemoveSelection()
    {
        if (isLocked)
            animator.Play("Locked");
        else
            animator.Play("Idle");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SelectCharacter();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ShowCharacter();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ReturnToSelectedCharacter();
    }
}
