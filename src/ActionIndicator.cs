/*
 * Runs one skill slot in the gameplay bar. It holds the slot's skill data and sprites, sends left
 * clicks in localization mode to GameplayUIManager, and uses right clicks to toggle auto use.
 * Swapable slots can be dragged onto one another: dragging saves the current sprites, blanks the
 * slot and hands its icon to GameplayUIManager. The slot under the pointer asks that manager to
 * swap, and the source slot's end-drag puts the saved sprites back. Every outside effect goes
 * through the StageManager and GameplayUIManager singletons, keyed by indicatorIndex.
 */
using UnityEngine.Localization;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ActionIndicator : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IDropHandler, IEndDragHandler
{
    public GameObject selector;
    public Sprite noImageSprite;
    public GameObject autoIndicator;
    public Image disabledImage;
    public Image enabledImage;
    public GameObject inputIndicator;
    public TextMeshProUGUI numberOfUsesText;
    public Transform swapIndicatorPosition;
    /// <summary>
    /// Slot position sent to GameplayUIManager when auto is toggled, a drag starts or a swap is
    /// requested.
    /// </summary>
    public int indicatorIndex;
    public bool isAutoToggable;
    public bool isSwapable;
    public bool isAutoActivated;

    public LocalizedString skillName;
    public LocalizedString skillDescription;
    public int skillLevel;
    public int skillDamage;
    public float skillCooldown;

    /// <summary>
    /// A value of -1 marks an empty slot; Awake and EmptyIndicator set it, and UpdateSkillInfo
    /// replaces it.
    /// </summary>
    [SerializeField]
    private int skillID;

    /// <summary>
    /// Sprites saved by StartDrag, SetIndicatorImages or EmptyIndicator, which StopDrag restores.
    /// </summary>
    private Sprite enabledSkillSpriteBeforeDrag;
    private Sprite disabledSkillSpriteBeforeDrag;
    private bool hasNumberOfUses;
    private bool isSelected;
    private bool hasMoreThanOneLevel;

    /// <summary>
    /// Clears the skill data so the slot reads as empty, with ID -1, until UpdateSkillInfo runs.
    /// </summary>
    private void Awake()
    {
        skillName = null;
        skillLevel = 0;
        skillDescription = null;
        skillDamage = 0;
        skillCooldown = 0;

        skillID = -1;
    }

    public virtual void SetIndicatorImages(Sprite disabledSprite, Sprite enabledSprite, bool _hasNumberOfUses, int numberOfUses)
    {
        disabledImage.sprite = disabledSprite;
        enabledImage.sprite = enabledSprite;

        hasNumberOfUses = _hasNumberOfUses;
        // When uses are shown, the count is written through UpdateNumberOfUses, which a subclass
        // may override.
        if (hasNumberOfUses)
        {
            numberOfUsesText.gameObject.SetActive(true);
            UpdateNumberOfUses(numberOfUses);
        }
        else
        {
            numberOfUsesText.gameObject.SetActive(false);
        }

        // Saving the new sprites here means a later StopDrag restores these sprites rather than
        // ones saved earlier.
        enabledSkillSpriteBeforeDrag = enabledImage.sprite;
        disabledSkillSpriteBeforeDrag = disabledImage.sprite;
    }

    public virtual void UpdateSkillInfo(LocalizedString _skillName, int _skillLevel, LocalizedString _skillDescription, int _skillDamage, float _skillCooldown, bool _hasMoreThanOneLevel, int _skillID)
    {
        skillName = _skillName;
        skillLevel = _skillLevel;
        skillDescription = _skillDescription;
        skillDamage = _skillDamage;
        skillCooldown = _skillCooldown;
        hasMoreThanOneLevel = _hasMoreThanOneLevel;
        skillID = _skillID;
    }

    public virtual void UpdateSkillDamage(int _skillDamage)
    {
        skillDamage = _skillDamage;
    }

    public virtual void UpdateSkillCooldown(float _skillCooldown)
    {
        skillCooldown = _skillCooldown;
    }

    /// <summary>
    /// Unity's fillAmount runs from 0 to 1; on a filled Image, 0.25 reveals a quarter of the
    /// enabled sprite.
    /// </summary>
    public virtual void SetIndicatorFillAmount(float fillAmount)
    {
        enabledImage.fillAmount = fillAmount;
    }

    public float GetIndicatorFillAmount()
    {
        return enabledImage.fillAmount;
    }

    public virtual void ToggleIndicator(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Empty hook that subclasses may override to show an input sprite.
    /// </summary>
    public virtual void DefineInput(Sprite inputSprite) { }

    public bool HasMoreThanOneLevel()
    {
        return hasMoreThanOneLevel;
    }

    /// <summary>
    /// Shows the label even when hasNumberOfUses is false; StopDrag and EmptyIndicator go by the
    /// flag instead.
    /// </summary>
    public virtual void UpdateNumberOfUses(int numberOfUses, bool isResource = false)
    {
        numberOfUsesText.gameObject.SetActive(true);
        numberOfUsesText.text = numberOfUses.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        switch (eventData.button)
        {
            //Left Click
            case PointerEventData.InputButton.Left:
                {
                    // Outside localization mode a left click does nothing.
                    if (!StageManager.instance.isLocalizationMode)
                    {
                        break;
                    }
                    GameplayUIManager.instance.DefineLocalizationSkillSelected(skillID);
                    break;
                }

            //Right Click
            case PointerEventData.InputButton.Right:
                {
                    ToggleAuto();
                    break;
                }

            //Middle Click
            case PointerEventData.InputButton.Middle:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Flips auto mode so that only one of the auto and input markers is visible. The manager gets
    /// false as the second argument here; InitializeAutoSetting passes true.
    /// </summary>
    public void ToggleAuto()
    {
        if (!isAutoToggable)
            return;

        if (isAutoActivated)
        {
            isAutoActivated = false;
            autoIndicator.SetActive(false);
            inputIndicator.SetActive(true);
        }
        else
        {
            isAutoActivated = true;
            autoIndicator.SetActive(true);
            inputIndicator.SetActive(false);
        }

        GameplayUIManager.instance.ToggleAutoSkill(indicatorIndex, false);
    }

    /// <summary>
    /// Only ever switches auto on; a false isActive leaves the current state as it is.
    /// </summary>
    public void InitializeAutoSetting(bool isActive)
    {
        if (!isAutoToggable)
            return;

        if (isActive)
        {
            isAutoActivated = true;
            autoIndicator.SetActive(true);
            inputIndicator.SetActive(false);
            GameplayUIManager.instance.ToggleAutoSkill(indicatorIndex, true);
        }
    }

    public void HideInputIndicator()
    {
        inputIndicator.SetActive(false);
    }

    /// <summary>
    /// Hides the auto marker and blocks later ToggleAuto and InitializeAutoSetting calls;
    /// isAutoActivated keeps its value.
    /// </summary>
    public void MakeItNotAutoPossible()
    {
        autoIndicator.SetActive(false);
        isAutoToggable = false;
    }

    /// <summary>
    /// Resets to the no-image sprite, a full fill and ID -1, and saves those sprites too so a later
    /// StopDrag keeps the slot blank.
    /// </summary>
    public void EmptyIndicator()
    {
        enabledImage.sprite = noImageSprite;
        disabledImage.sprite = noImageSprite;
        enabledSkillSpriteBeforeDrag = enabledImage.sprite;
        disabledSkillSpriteBeforeDrag = disabledImage.sprite;

        hasNumberOfUses = false;

        numberOfUsesText.gameObject.SetActive(false);

        enabledImage.fillAmount = 1;

        skillName = null;
        skillLevel = 0;
        skillDescription = null;
        skillDamage = 0;
        skillCooldown = 0;

        skillID = -1;
    }

    public void StartDrag()
    {
        // Sprites are saved before the slot is blanked; saving after would make StopDrag restore
        // the blank sprite.
        enabledSkillSpriteBeforeDrag = enabledImage.sprite;
        disabledSkillSpriteBeforeDrag = disabledImage.sprite;

        // The manager gets the real icon before it is replaced below.
        GameplayUIManager.instance.StartSkillDrag(indicatorIndex, enabledImage.sprite);

        enabledImage.sprite = noImageSprite;
        disabledImage.sprite = noImageSprite;
        numberOfUsesText.gameObject.SetActive(false);
    }

    public void StopDrag()
    {
        enabledImage.sprite = enabledSkillSpriteBeforeDrag;
        disabledImage.sprite = disabledSkillSpriteBeforeDrag;
        if (hasNumberOfUses)
        {
            numberOfUsesText.gameObject.SetActive(true);
        }
        else
        {
            numberOfUsesText.gameObject.SetActive(false);
        }

        GameplayUIManager.instance.StopSkillDrag();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isSwapable)
            return;

        StartDrag();
    }

    /// <summary>
    /// Runs on the slot under the pointer and passes only that slot's index; the source index
    /// reached the manager in StartDrag.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (!isSwapable)
            return;

        GameplayUIManager.instance.SwapSkills(indicatorIndex);
    }

    /// <summary>
    /// Runs on the source slot once the drag ends, putting its saved sprites back.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isSwapable)
            return;

        StopDrag();
    }

    public void ToggleSelection(bool _isSelected)
    {
        isSelected = _isSelected;
        selector.SetActive(isSelected);
    }

    /// <summary>
    /// Has no per-frame work, yet Unity's EventSystem sends begin- and end-drag events only to
    /// objects that implement IDragHandler.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (!isSwapable)
            return;
    }

    public int GetSkillID()
    {
        return skillID;
    }
}
