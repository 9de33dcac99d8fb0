/*
 * Runs the level-up screen: it fills a row of skill cards with the offered skills and tops up any
 * spare cards with random filler rewards (gold, stage material or one instant heal). It mirrors
 * the highlighted card's name, level, damage, cooldown and description in shared text fields, and
 * passes the confirmed choice to the Character. Gamepad input goes through a small state machine
 * (Main, Passive, Active, SkillTree), and the shared currentIndex means a different list in each
 * state. isOnAnimation stays true from ShowLevelUpUI, or from a confirmed choice, until
 * FinishShowing or FinishHiding clears it, so input only resumes once those are called after the
 * Show and Hide animations. Reroll and remove are limited charges that Start loads once from saved
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using FMOD.Studio;
using FMODUnity;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Localization;

/// <summary>
/// chosenSkillsHolders and skillTreeInfoHolders are indexed in parallel: card i is described by
/// tree panel i. Both lists need at least as many entries as there are cards, and the offered skill
/// list must not be longer than either.
/// </summary>
public class LevelUpUIManager : MonoBehaviour
{
    /// <summary>
    /// These are template assets for the filler rewards. PopulateHolderWithMaxLevelOption clones
    /// them with Instantiate, so each offer randomizes its own copy and the template stays
    /// unchanged.
    /// </summary>
    public GoldSkill goldSkillScriptable;
    public StageMaterialSkill materialSkillScriptable;
    public InstantHealSkill instantHealScriptable;
    public RandomStatSkill randomStatSkillScriptable;

    public SoundEffectsManager soundEffectsManager;
    /// <summary>
    /// Holds one card per offer slot. ShowLevelUpUI fills the first skills.Count cards from the
    /// offered list and the rest with filler rewards, so the size of this list fixes how many
    /// choices appear.
    /// </summary>
    public List<LevelUpChosenSkillUIHolder> chosenSkillsHolders = new List<LevelUpChosenSkillUIHolder>();
    public TextMeshProUGUI skillNameText;
    public TextMeshProUGUI skillDescriptionText;
    public TextMeshProUGUI skillDamageText;
    public TextMeshProUGUI skillCooldownText;
    public RectTransform damageTextTransform;
    public RectTransform cooldownTextTransform;
    public RectTransform skillDamageAndTextParentTransform;
    /// <summary>
    /// Holds one skill tree panel per card. Only the panel of the highlighted card is shown, and
    /// OnSwapMenu reads its tree manager to decide whether SkillTree can be entered.
    /// </summary>
    public List<SkillTreeInfoUIHolder> skillTreeInfoHolders = new List<SkillTreeInfoUIHolder>();
    public GameObject removeButton;
    public GameObject rerollButton;
    public TextMeshProUGUI removeAmountText;
    public TextMeshProUGUI rerollAmountText;
    public TextMeshProUGUI chooseButtonText;
    public GameObject damageAndCooldownTextHolder;

    public Animator animator;
    /// <summary>
    /// Holds the active-skill slots navigated in the Active state. There, currentIndex indexes this
    /// list and wraps at both ends unless a drag is in progress.
    /// </summary>
    public List<ActionIndicator> skillIndicators = new List<ActionIndicator>();

    /// <summary>
    /// This flag is true between StartDrag and StopDrag on an indicator. While it is set,
    /// wrap-around in MoveLeft and MoveRight is blocked and confirm or special-action performs a
    /// swap instead of toggling.
    /// </summary>
    private bool isDragingSkill = false;
    /// <summary>
    /// This is a shared cursor whose meaning depends on currentState: it is a card index in Main
    /// and an indicator index in Active. Every state change resets it to 0.
    /// </summary>
    private int currentIndex = 0;
    /// <summary>
    /// Charges start at 1 and are replaced in Start by saved values when the feature is unlocked.
    /// Start runs once per component lifetime and ShowLevelUpUI never refills them, so spent
    /// charges stay spent across later level-ups.
    /// </summary>
    private int rerollAmount = 1;
    private int removeAmount = 1;
    private Character character;
    /// <summary>
    /// Every input handler returns early while this is true, which blocks navigation and double
    /// confirms during the Show and Hide animations.
    /// </summary>
    private bool isOnAnimation;

    public PassiveSkillsUIManager passiveSkillUIManager;
    /// <summary>
    /// Main browses the offered cards, Passive forwards input to passiveSkillUIManager, Active
    /// browses skillIndicators, and SkillTree forwards input to currentSkillTreeManager.
    /// </summary>
    private enum ControllingState
    {
        Main = 0,
        Passive = 1,
        Active = 2,
        SkillTree = 3,
    }

    /// <summary>
    /// These are edge latches for stick navigation. One step fires per push past 0.5, and the latch
    /// only re-arms when the axis returns inside ±0.5.
    /// </summary>
    private bool alreadyMovedHorizontal = false;
    private bool alreadyMovedVertical = false;

    private bool isRerollUnlocked = false;
    private bool isRemoveUnlocked = false;
    /// <summary>
    /// When true, ChooseSkill removes the highlighted card instead of taking it. ShowLevelUpUI,
    /// RemoveSkill, RerollSkills and leaving Main all clear it.
    /// </summary>
    public bool isRemoveActive = false;

    //Gamepad controls
    public GameObject keyboardControls; //Also mouse
    /// <summary>
    /// These are hint panels for gamepad, one each for Main, Active and Passive, with none for
    /// SkillTree. AdaptControls and OnSwapMenu switch them, and FinishHiding hides all of them.
    /// </summary>
    public GameObject mainMenuGamepadControls;
    public GameObject skillsMenuGamepadControls;
    public GameObject passivesMenuGamepadControls;

    /// <summary>
    /// Set from the highlighted card's tree panel when OnSwapMenu leaves Main. Only the SkillTree
    /// state reads it, and it is only entered when this is non-null.
    /// </summary>
    private SkillTreeManager currentSkillTreeManager;

    /// <summary>
    /// This label sits between the skill name and the level number, producing a header such as name
    /// + " - " + label + " 3".
    /// </summary>
    public LocalizedString levelString;
    public LocalizedString chooseLocalizedString;
    public LocalizedString removeLocalizedString;
    private ControllingState currentState = ControllingState.Main;

    /// <summary>
    /// Keeps filler cards to at most one instant heal per showing. ShowLevelUpUI resets it, and
    /// PopulateHolderWithMaxLevelOption sets it when it creates a heal card.
    /// </summary>
    private bool alreadyChoseInstantHealSkill = false;

    /// <summary>
    /// Holds the skill last rendered by DefineSkillToShowDescription. The next and previous level
    /// buttons change this object and re-render it.
    /// </summary>
    [SerializeField]
    private CharacterSkill currentSkillBeingShown;

    // Start is called before the first frame update
    void Start()
    {
        // Reads unlock flags and counts from the save. Counts are stored as floats and rounded
        // with Mathf.RoundToInt, so 2.0 gives 2 and 1.6 gives 2. A locked feature keeps its button
        // hidden and its default count of 1, but OnReroll and OnRemove still refuse because the
        // unlock flag stays false.
        if(SaveStateManager.instance.IsRerollSkillsUnlocked())
        {
            isRerollUnlocked = true;
            rerollButton.SetActive(true);
            rerollAmount = Mathf.RoundToInt(SaveStateManager.instance.LoadBuffInfo(StatName.RerollCount));
            rerollAmountText.text = rerollAmount.ToString();
        }
        else
        {
            rerollButton.SetActive(false);
        }

        if(SaveStateManager.instance.IsRemoveSkillsUnlocked())
        {
            isRemoveUnlocked = true;
            removeButton.SetActive(true);
            removeAmount = Mathf.RoundToInt(SaveStateManager.instance.LoadBuffInfo(StatName.RemoveCount));
            removeAmountText.text = removeAmount.ToString();
        }
        else
        {
            removeButton.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the hint panel that matches the current input scheme and state. ShowLevelUpUI calls it
    /// at the end, so it must run after currentState has been set.
    /// </summary>
    public void AdaptControls()
    {
        // The scheme is matched by exact string. Any other value shows keyboardControls and hides
        // all three gamepad panels.
        if(StageManager.instance.currentControlScheme == "Gamepad")
        {
            // SkillTree has no case, so in that state the gamepad panels keep whatever visibility
            // they had while keyboardControls is still hidden.
            switch(currentState)
            {
                case ControllingState.Main:
                    mainMenuGamepadControls.SetActive(true);
                    skillsMenuGamepadControls.SetActive(false);
                    passivesMenuGamepadControls.SetActive(false);
                    break;
                case ControllingState.Passive:
                    mainMenuGamepadControls.SetActive(false);
                    skillsMenuGamepadControls.SetActive(false);
                    passivesMenuGamepadControls.SetActive(true);
                    break;
                case ControllingState.Active:
                    mainMenuGamepadControls.SetActive(false);
                    skillsMenuGamepadControls.SetActive(true);
                    passivesMenuGamepadControls.SetActive(false);
                    break;
            }

            keyboardControls.SetActive(false);
        }
        else
        {
            keyboardControls.SetActive(true);
            mainMenuGamepadControls.SetActive(false);
            skillsMenuGamepadControls.SetActive(false);
            passivesMenuGamepadControls.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for each level-up: resets the per-showing flags, restarts the Show animation,
    /// fills every card, then highlights card 0 and renders its details. With an empty skills list
    /// every card gets a filler reward. Card 0 must exist, because the details are always read from
    /// it.
    /// </summary>
    public void ShowLevelUpUI(List<CharacterSkill> skills, Character _character)
    {
        alreadyChoseInstantHealSkill = false;

        isRemoveActive = false;
        chooseButtonText.text = chooseLocalizedString.GetLocalizedString();

        // Gamepad navigation always starts on the cards, whatever state the previous showing ended
        // in.
        currentState = ControllingState.Main;

        character = _character;

        // This stays true until FinishShowing clears it after the Show animation, so early button
        // presses are ignored.
        isOnAnimation = true;
        // Layer 0 at normalized time 0 restarts Show from its first frame, even if the animator
        // was mid-animation.
        animator.Play("Show", 0, 0);

        //Populate with the selectable skills
        for(int i = 0; i < skills.Count; i++)
        {
            // The material icon and amount are hidden by default, and only filler rewards turn
            // them back on. This clears leftovers from a filler that used the same card in an
            // earlier showing.
            chosenSkillsHolders[i].materialImage.gameObject.SetActive(false);
            chosenSkillsHolders[i].amountText.gameObject.SetActive(false);

            // Clears the removed and selected status from the previous showing, so a card removed
            // last time can be chosen again.
            chosenSkillsHolders[i].ResetRemovedStatus();

            chosenSkillsHolders[i].RemoveSelectionStatus();
            chosenSkillsHolders[i].UpdateInfo(skills[i]);
            chosenSkillsHolders[i].ToggleSkillHover(false);
        }

        // The tree panels are filled in a second pass, after every offered card has run
        // UpdateInfo, and all of them start hidden. Only panel 0 is reopened further down.
        for (int i = 0; i < skills.Count; i++)
        {
            skillTreeInfoHolders[i].UpdateInfo(chosenSkillsHolders[i].GetSkillTreeInfo());
            skillTreeInfoHolders[i].ToggleSkillTreeInfo(false);
        }
        //-----------------------------------------------------

        //Populate empty holders with max level skills
        for(int i = skills.Count; i < chosenSkillsHolders.Count; i++)
        {
            // Cards beyond the offered skills receive filler rewards. The heal flag, reset at the
            // top, keeps at most one instant heal among them.
            chosenSkillsHolders[i].materialImage.gameObject.SetActive(false);
            chosenSkillsHolders[i].amountText.gameObject.SetActive(false);

            chosenSkillsHolders[i].ResetRemovedStatus();

            chosenSkillsHolders[i].RemoveSelectionStatus();
            PopulateHolderWithMaxLevelOption(i);
            skillTreeInfoHolders[i].UpdateInfo(chosenSkillsHolders[i].GetSkillTreeInfo());
            skillTreeInfoHolders[i].ToggleSkillTreeInfo(false);
            chosenSkillsHolders[i].ToggleSkillHover(false);
        }
        //-----------------------------------------------------

        currentIndex = 0;

        // Builds the header for card 0. Levelled types append the level. Active, WeaponUpgrade,
        // SpecialSkill and DodgeSkill also show next-level damage and the skillCooldown field with
        // one decimal, so 2.5 becomes "2.5s". Reward types show only the name; MaterialSkill and
        // GoldSkill also set card 0's icon and amount visibility, with GoldSkill hiding the icon.
        switch (chosenSkillsHolders[0].GetSkillInfo().skillType)
        {
            case SkillType.Passive:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[0].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.Active:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[0].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = chosenSkillsHolders[0].GetSkillInfo().GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = chosenSkillsHolders[0].GetSkillInfo().skillCooldown.ToString("F1") + "s";
                break;
            case SkillType.WeaponUpgrade:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[0].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = chosenSkillsHolders[0].GetSkillInfo().GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = chosenSkillsHolders[0].GetSkillInfo().skillCooldown.ToString("F1") + "s";
                break;
            case SkillType.SpecialSkill:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[0].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = chosenSkillsHolders[0].GetSkillInfo().GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = chosenSkillsHolders[0].GetSkillInfo().skillCooldown.ToString("F1") + "s";
                break;
            case SkillType.DodgeSkill:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[0].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = chosenSkillsHolders[0].GetSkillInfo().GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = chosenSkillsHolders[0].GetSkillInfo().skillCooldown.ToString("F1") + "s";
                break;
            case SkillType.MaterialSkill:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName();
                damageAndCooldownTextHolder.SetActive(false);
                chosenSkillsHolders[0].materialImage.gameObject.SetActive(true);
                chosenSkillsHolders[0].amountText.gameObject.SetActive(true);
                break;
            case SkillType.GoldSkill:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName();
                damageAndCooldownTextHolder.SetActive(false);
                chosenSkillsHolders[0].materialImage.gameObject.SetActive(false);
                chosenSkillsHolders[0].amountText.gameObject.SetActive(true);
                break;
            case SkillType.InstantHealSkill:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.RandomStatSkill:
                skillNameText.text = chosenSkillsHolders[0].GetSkillName();
                damageAndCooldownTextHolder.SetActive(false);
                break;
        }

        // Marks card 0 as selected, hovers it and opens its tree panel, which matches currentIndex
        // having been set to 0.
        skillDescriptionText.text = chosenSkillsHolders[0].GetSkillDescription();
        chosenSkillsHolders[0].SelectSkill();
        chosenSkillsHolders[0].ToggleSkillHover(true);
        skillTreeInfoHolders[0].ToggleSkillTreeInfo(true);

        // Forces the layout to rebuild this frame so the boxes fit the new text lengths. The
        // parent is rebuilt last so it picks up the new sizes of the damage and cooldown texts.
        LayoutRebuilder.ForceRebuildLayoutImmediate(damageTextTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(cooldownTextTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(skillDamageAndTextParentTransform);

        AdaptControls();
    }

    /// <summary>
    /// Returns the raw cursor, so its meaning depends on the state: a card index in Main and an
    /// indicator index in Active.
    /// </summary>
    public int GetCurrentSkillSelected()
    {
        return currentIndex;
    }

    /// <summary>
    /// Clears the input gate after the Show animation. Until this is called, every handler returns
    /// early.
    /// </summary>
    public void FinishShowing()
    {
        isOnAnimation = false;
    }

    /// <summary>
    /// Runs after the Hide animation: it reopens input, tells GameplayUIManager and the character
    /// that the choice is finished, hides every hint panel and deactivates this object. It relies
    /// on character having been set by ShowLevelUpUI.
    /// </summary>
    public void FinishHiding()
    {
        isOnAnimation = false;
        GameplayUIManager.instance.LevelUpUIClosed();
        GameplayUIManager.instance.HidePassiveSkillTooltip();
        GameplayUIManager.instance.HideActiveTooltip();
        character.FinishedChoosingLevelUpSkills();

        keyboardControls.SetActive(false);
        mainMenuGamepadControls.SetActive(false);
        skillsMenuGamepadControls.SetActive(false);
        passivesMenuGamepadControls.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the Main highlight to index. It unhovers the old card, hides every tree panel, renders
    /// the new card's details and hovers it. It does not call SelectSkill on the new card; MoveLeft
    /// and MoveRight do that afterwards. The index must be a valid card index.
    /// </summary>
    public void SelectSkill(int index)
    {
        if(isOnAnimation)
        {
            return;
        }

        // The old card is cleared while currentIndex still points at it; reassigning currentIndex
        // first would leave that card marked.
        chosenSkillsHolders[currentIndex].RemoveSelectionStatus();
        chosenSkillsHolders[currentIndex].ToggleSkillHover(false);

        for(int i = 0; i < skillTreeInfoHolders.Count; i++)
        {
            skillTreeInfoHolders[i].ToggleSkillTreeInfo(false);
        }
        currentIndex = index;

        // Uses the same header rules as ShowLevelUpUI, except that reward types here leave the
        // card's icon and amount alone.
        switch (chosenSkillsHolders[currentIndex].GetSkillInfo().skillType)
        {
            case SkillType.Passive:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName() + " - " +  levelString.GetLocalizedString() + " " + chosenSkillsHolders[currentIndex].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.Active:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[currentIndex].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = chosenSkillsHolders[currentIndex].GetSkillInfo().GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = chosenSkillsHolders[currentIndex].GetSkillInfo().skillCooldown.ToString("F1") + "s";
                break;
            case SkillType.WeaponUpgrade:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[currentIndex].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = chosenSkillsHolders[currentIndex].GetSkillInfo().GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = chosenSkillsHolders[currentIndex].GetSkillInfo().skillCooldown.ToString("F1") + "s";
                break;
            case SkillType.SpecialSkill:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[currentIndex].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = chosenSkillsHolders[currentIndex].GetSkillInfo().GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = chosenSkillsHolders[currentIndex].GetSkillInfo().skillCooldown.ToString("F1") + "s";
                break;
            case SkillType.DodgeSkill:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName() + " - " + levelString.GetLocalizedString() + " " + chosenSkillsHolders[currentIndex].GetSkillLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = chosenSkillsHolders[currentIndex].GetSkillInfo().GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = chosenSkillsHolders[currentIndex].GetSkillInfo().skillCooldown.ToString("F1") + "s";
                break;
            case SkillType.MaterialSkill:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.GoldSkill:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.InstantHealSkill:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.RandomStatSkill:
                skillNameText.text = chosenSkillsHolders[currentIndex].GetSkillName();
                damageAndCooldownTextHolder.SetActive(false);
                break;
        }
        skillDescriptionText.text = chosenSkillsHolders[currentIndex].GetSkillDescription();
        chosenSkillsHolders[index].ToggleSkillHover(true);
        skillTreeInfoHolders[index].ToggleSkillTreeInfo(true);

        LayoutRebuilder.ForceRebuildLayoutImmediate(damageTextTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(cooldownTextTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(skillDamageAndTextParentTransform);
    }

    /// <summary>
    /// Confirms the highlighted card. In localization mode it closes without granting anything. In
    /// remove mode it removes the card unless the card is already removed. Otherwise it grants the
    /// card's skill and plays Hide. A removed card only plays a different sound. This method has no
    /// animation gate of its own; OnSelect supplies one for gamepad.
    /// </summary>
    public void ChooseSkill()
    {
        // This path skips the grant and the remove logic, but it still ends through Hide and
        // FinishHiding.
        if(StageManager.instance.isLocalizationMode)
        {
            isOnAnimation = true;
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
            animator.Play("Hide");
            GameplayUIManager.instance.TogglePassiveSkillsUI(false);
            GameplayUIManager.instance.HideActiveTooltip();
            currentState = ControllingState.Main;
            return;
        }

        if(isRemoveActive)
        {
            if (!chosenSkillsHolders[currentIndex].isRemoved)
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
                // RemoveSkill picks the card by currentIndex and the pool entry by this ID, so
                // both refer to the highlighted card.
                RemoveSkill(chosenSkillsHolders[currentIndex].GetSkillInfo().skillID);
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/Village_NoFunds");
            }
        }
        else
        {
            if (!chosenSkillsHolders[currentIndex].isRemoved)
            {
                // The gate is set before Hide starts, so a second confirm cannot grant another
                // skill before FinishHiding runs.
                isOnAnimation = true;
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
                // For filler cards this passes the instantiated copy, which carries the random
                // gold or material amount.
                character.GetSkill(chosenSkillsHolders[currentIndex].GetSkillInfo());
                animator.Play("Hide");
                GameplayUIManager.instance.TogglePassiveSkillsUI(false);
                GameplayUIManager.instance.HideActiveTooltip();

                currentState = ControllingState.Main;
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/Village_NoFunds");
            }
        }
    }

    //Gamepad
    public void OnSelect()
    {
        // Gamepad confirm. In Main it confirms the card. In Active it either drops a dragged skill
        // onto the highlighted slot through SwapSkills or toggles that slot's auto mode. Passive
        // and SkillTree ignore it.
        if(isOnAnimation)
        {
            return;
        }

        switch(currentState)
        {
            case ControllingState.Main:
                ChooseSkill();
                break;
            case ControllingState.Active:
                if(isDragingSkill)
                {
                    isDragingSkill = false;
                    skillIndicators[currentIndex].StopDrag();
                    GameplayUIManager.instance.SwapSkills(currentIndex);
                    // After a swap the tooltip comes back only if the highlighted slot now has a
                    // skill name.
                    if(skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                }
                else
                {
                    skillIndicators[currentIndex].ToggleAuto();
                }
                break;
        }
    }

    public void OnCancel(InputAction.CallbackContext context)
    {
        // Only matters in Active while dragging: it ends the drag without swapping and restores
        // the tooltip for a non-empty slot. Every other case does nothing.
        if (isOnAnimation)
        {
            return;
        }

        if (currentState == ControllingState.Active)
        {
            if (isDragingSkill)
            {
                isDragingSkill = false;
                skillIndicators[currentIndex].StopDrag();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
                if (skillIndicators[currentIndex].skillName != null)
                {
                    GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                }
            }
        }
    }

    //Directional controls
    public void OnNavigate(InputAction.CallbackContext context)
    {
        // Stick or d-pad handler. Each axis inside the deadzone is zeroed. A step fires when the
        // axis reaches ±0.5 and re-arms only after it falls back inside ±0.5, so with a small
        // deadzone x readings of 0.2, 0.7, 0.9, 0.3, 0.6 give two right moves. The axes are
        // latched separately, so a diagonal can move both ways at once.
        if(isOnAnimation)
        {
            return;
        }

        Vector2 value = context.ReadValue<Vector2>();

        // The deadzone is read from settings on every call. A deadzone above 0.5 raises the
        // effective step threshold to the deadzone itself.
        float deadzone = SettingsManager.instance.LoadLeftStickDeadzoneSetting();

        if (value.x < deadzone && value.x > -deadzone)
        {
            value.x = 0;
        }
        if (value.y < deadzone && value.y > -deadzone)
        {
            value.y = 0;
        }

        if (!alreadyMovedHorizontal)
        {
            if (value.x >= 0.5)
            {
                MoveRight();
                alreadyMovedHorizontal = true;
            }
            else if (value.x <= -0.5)
            {
                MoveLeft();
                alreadyMovedHorizontal = true;
            }
        }
        else if (value.x < 0.5f && value.x > -0.5f)
        {
            alreadyMovedHorizontal = false;
        }

        if (!alreadyMovedVertical)
        {
            if (value.y >= 0.5)
            {
                MoveUp();
                alreadyMovedVertical = true;
            }
            else if (value.y <= -0.5)
            {
                MoveDown();
                alreadyMovedVertical = true;
            }
        }
        else if (value.y < 0.5f && value.y > -0.5f)
        {
            alreadyMovedVertical = false;
        }
    }

    /// <summary>
    /// In Main it steps left without wrapping and stops at card 0. Passive and SkillTree forward to
    /// their own selectors. In Active it moves through the indicators, wrapping from 0 to the last
    /// one, except while dragging, when index 0 is a hard stop.
    /// </summary>
    protected void MoveLeft()
    {
        switch (currentState)
        {
            case ControllingState.Main:
                if (currentIndex - 1 >= 0)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
                    SelectSkill(currentIndex - 1);

                    // SelectSkill only hovers and renders, so the new card is marked as selected
                    // here.
                    chosenSkillsHolders[currentIndex].SelectSkill();
                }
                break;
            case ControllingState.Passive:
                passiveSkillUIManager.MoveSelectorLeft();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
                break;
            case ControllingState.Active:
                // While dragging, the cursor cannot wrap, which keeps a carried skill from jumping
                // to the far end.
                if(isDragingSkill && currentIndex - 1 < 0)
                {
                    return;
                }

                skillIndicators[currentIndex].ToggleSelection(false);
                currentIndex--;
                if (currentIndex < 0)
                {
                    currentIndex = skillIndicators.Count - 1;
                }
                skillIndicators[currentIndex].ToggleSelection(true);

                // During a drag the tooltip stays hidden. Otherwise it follows the slot and is
                // hidden for a slot without a skill name.
                if(!isDragingSkill)
                {
                    if(skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                    else
                    {
                        GameplayUIManager.instance.HideActiveTooltip();
                    }
                }

                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
                break;
            case ControllingState.SkillTree:
                currentSkillTreeManager.MoveSelectorLeft();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
                break;
        }
    }

    /// <summary>
    /// Mirrors MoveLeft. Main stops at the last card. Active wraps from the end to 0, but while
    /// dragging it refuses to move past index 4, whatever the size of skillIndicators.
    /// </summary>
    protected void MoveRight()
    {
        switch (currentState)
        {
            case ControllingState.Main:
                if (currentIndex + 1 < chosenSkillsHolders.Count)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
                    SelectSkill(currentIndex + 1);

                    chosenSkillsHolders[currentIndex].SelectSkill();
                }
                break;
            case ControllingState.Passive:
                passiveSkillUIManager.MoveSelectorRight();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
                break;
            case ControllingState.Active:
                if (isDragingSkill && currentIndex + 1 > 4)
                {
                    return;
                }

                skillIndicators[currentIndex].ToggleSelection(false);
                currentIndex++;
                if (currentIndex >= skillIndicators.Count)
                {
                    currentIndex = 0;
                }
                skillIndicators[currentIndex].ToggleSelection(true);

                if (!isDragingSkill)
                {
                    if (skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                    else
                    {
                        GameplayUIManager.instance.HideActiveTooltip();
                    }
                }

                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
                break;
            case ControllingState.SkillTree:
                currentSkillTreeManager.MoveSelectorRight();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
                break;
        }
    }

    /// <summary>
    /// Vertical moves only act in Passive and SkillTree. Main and Active ignore them because their
    /// cards and slots form a single row.
    /// </summary>
    protected void MoveUp()
    {
        switch (currentState)
        {
            case ControllingState.Passive:
                passiveSkillUIManager.MoveSelectorUp();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
                break;
            case ControllingState.SkillTree:
                currentSkillTreeManager.MoveSelectorUp();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
                break;
        }
    }

    protected void MoveDown()
    {
        switch (currentState)
        {
            case ControllingState.Passive:
                passiveSkillUIManager.MoveSelectorDown();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
                break;
            case ControllingState.SkillTree:
                currentSkillTreeManager.MoveSelectorDown();
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
                break;
        }
    }

    //Drag and drop skills (swap them)
    public void OnSpecialAction(InputAction.CallbackContext context)
    {
        // Gamepad drag-and-drop, acting only on the performed phase and only in Active. The first
        // press picks up the highlighted slot unless the player's slot at that index is empty. The
        // second press drops it through SwapSkills at whichever slot is highlighted by then.
        if (isOnAnimation)
        {
            return;
        }

        if (context.performed)
        {
            if (currentState == ControllingState.Active)
            {
                if (isDragingSkill)
                {
                    isDragingSkill = false;
                    skillIndicators[currentIndex].StopDrag();
                    GameplayUIManager.instance.SwapSkills(currentIndex);
                    if (skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }
                }
                else
                {
                    // The indicator index is passed straight through as the player's active slot
                    // index, so the two lists must line up.
                    if (StageManager.instance.player.IsActiveSkillSlotEmpty(currentIndex))
                    {
                        return;
                    }

                    skillIndicators[currentIndex].StartDrag();
                    isDragingSkill = true;
                    // The tooltip stays hidden for the whole drag; MoveLeft and MoveRight skip
                    // tooltip updates while dragging.
                    GameplayUIManager.instance.HideActiveTooltip();
                }
            }
        }
    }

    //Swap Skill and Passive Menus
    public void OnSwapMenu(InputAction.CallbackContext context)
    {
        // Cycles the menus on the performed phase. Main goes to SkillTree if the card has a tree
        // manager, otherwise to Active. SkillTree goes to Active. Active goes to Passive if a
        // passive skill has been learned, otherwise back to Main. Passive goes back to Main. Each
        // transition resets currentIndex to 0, and leaving Main also leaves remove mode.
        if(isOnAnimation)
        {
            return;
        }

        if(context.performed)
        {
            switch(currentState)
            {
                case ControllingState.Main:
                    // The highlighted card's tree manager picks the route; null means there is no
                    // tree to browse, so Active is entered directly.
                    currentSkillTreeManager = skillTreeInfoHolders[currentIndex].GetSkillTreeManager();
                    if(currentSkillTreeManager != null)
                    {
                        currentSkillTreeManager = skillTreeInfoHolders[currentIndex].GetSkillTreeManager();
                        chosenSkillsHolders[currentIndex].RemoveSelectionStatus();
                        chosenSkillsHolders[currentIndex].ToggleSkillHover(false);
                        // Entering SkillTree shows the tooltip for tree entry 0, while the gamepad
                        // hint panels are left unchanged.
                        currentState = ControllingState.SkillTree;
                        currentIndex = 0;
                        isRemoveActive = false;
                        currentSkillTreeManager.ShowSkillTreeTooltip(0);
                    }
                    else
                    {
                        chosenSkillsHolders[currentIndex].RemoveSelectionStatus();
                        chosenSkillsHolders[currentIndex].ToggleSkillHover(false);
                        currentState = ControllingState.Active;
                        currentIndex = 0;
                        skillIndicators[currentIndex].ToggleSelection(true);
                        mainMenuGamepadControls.SetActive(false);
                        skillsMenuGamepadControls.SetActive(true);
                        if (skillIndicators[currentIndex].skillName != null)
                        {
                            GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                        }

                        // The button label is reset together with isRemoveActive, so returning to
                        // Main never shows the remove text without remove mode being active.
                        chooseButtonText.text = chooseLocalizedString.GetLocalizedString();

                        isRemoveActive = false;
                    }
                    break;
                case ControllingState.SkillTree:
                    currentSkillTreeManager.HideSkillTooltip();
                    chosenSkillsHolders[currentIndex].RemoveSelectionStatus();
                    chosenSkillsHolders[currentIndex].ToggleSkillHover(false);

                    currentState = ControllingState.Active;
                    currentIndex = 0;
                    skillIndicators[currentIndex].ToggleSelection(true);
                    mainMenuGamepadControls.SetActive(false);
                    skillsMenuGamepadControls.SetActive(true);
                    if (skillIndicators[currentIndex].skillName != null)
                    {
                        GameplayUIManager.instance.ShowTooltipForSkill(currentIndex);
                    }

                    chooseButtonText.text = chooseLocalizedString.GetLocalizedString();
                    isRemoveActive = false;
                    break;
                case ControllingState.Active:
                    // A pending drag is dropped without a swap before leaving Active.
                    if (isDragingSkill)
                    {
                        isDragingSkill = false;
                        skillIndicators[currentIndex].StopDrag();
                    }
                    if(passiveSkillUIManager.HasLearnedAPassiveSkill())
                    {
                        currentState = ControllingState.Passive;
                        skillIndicators[currentIndex].ToggleSelection(false);

                        currentIndex = 0;
                        GameplayUIManager.instance.HideActiveTooltip();

                        passiveSkillUIManager.ActivatePassivesMenu();

                        passivesMenuGamepadControls.SetActive(true);
                        skillsMenuGamepadControls.SetActive(false);
                    }
                    else
                    {
                        // Back in Main the highlight restarts on card 0 rather than on the card
                        // that was highlighted before the swap.
                        skillIndicators[currentIndex].ToggleSelection(false);

                        currentIndex = 0;
                        currentState = ControllingState.Main;

                        SelectSkill(0);
                        chosenSkillsHolders[0].ToggleSkillHover(true);
                        chosenSkillsHolders[0].SelectSkill();

                        GameplayUIManager.instance.HideActiveTooltip();
                        mainMenuGamepadControls.SetActive(true);
                        skillsMenuGamepadControls.SetActive(false);
                    }
                    break;
                case ControllingState.Passive:
                    currentState = ControllingState.Main;
                    passiveSkillUIManager.DeactivatePassivesMenu();

                    // currentIndex is still 0 from entering Passive, so SelectSkill clears card 0
                    // and then highlights it again.
                    SelectSkill(0);
                    chosenSkillsHolders[0].ToggleSkillHover(true);
                    chosenSkillsHolders[0].SelectSkill();

                    mainMenuGamepadControls.SetActive(true);
                    passivesMenuGamepadControls.SetActive(false);
                    break;
            }
        }
    }

    //Bonus level up skills uses
    public void OnRemove()
    {
        // Toggles remove mode in Main when remove is unlocked and a charge remains. No charge is
        // spent here; RemoveSkill spends it only when ChooseSkill actually removes a card. The
        // button label switches between the choose and remove texts.
        if (isOnAnimation)
        {
            return;
        }

        if (currentState == ControllingState.Main)
        {
            if (isRemoveUnlocked && removeAmount > 0)
            {
                if (isRemoveActive)
                {
                    isRemoveActive = false;
                    chooseButtonText.text = chooseLocalizedString.GetLocalizedString();
                }
                else
                {
                    isRemoveActive = true;
                    chooseButtonText.text = removeLocalizedString.GetLocalizedString();
                }

                // Re-marks the highlighted card after the mode change.
                chosenSkillsHolders[currentIndex].SelectSkill();
            }
        }
    }

    public void OnReroll()
    {
        // Spends a reroll in Main when reroll is unlocked and at least one charge remains.
        if (isOnAnimation)
        {
            return;
        }

        if (currentState == ControllingState.Main)
        {
            if (isRerollUnlocked && rerollAmount > 0)
            {
                RerollSkills();
            }
        }
    }

    private void RerollSkills()
    {
        // The charge is decremented and shown before the character rerolls. Remove mode is cleared
        // so the next confirm takes a card instead of removing one.
        rerollAmount--;
        rerollAmountText.text = rerollAmount.ToString();
        character.RerollSkills();
        isRemoveActive = false;
    }

    //End of bonus level up skills

    public void RemoveSkill(int skillID)
    {
        // Marks the highlighted card as removed, which makes ChooseSkill refuse it. It then spends
        // one remove charge, drops skillID from the character's offer pool and leaves remove mode.
        // Once the count reaches 0, OnRemove will not enter remove mode again.
        chosenSkillsHolders[currentIndex].RemoveSkill();
        removeAmount--;
        removeAmountText.text = removeAmount.ToString();
        character.RemoveSkillFromPool(skillID);
        isRemoveActive = false;
        chooseButtonText.text = chooseLocalizedString.GetLocalizedString();
    }

    /// <summary>
    /// Picks a filler reward uniformly from a pool of option codes: 0 (gold) is always present, 1
    /// (material) only on stages with obtainable materials, and 2 (instant heal) only if no heal
    /// card exists yet. With materials and no heal yet the pool is {0,1,2}, each at 1/3. After a
    /// heal it is {0,1}, each at 1/2. Without materials and with a heal already taken it is {0},
    /// which always gives gold.
    /// </summary>
    protected void PopulateHolderWithMaxLevelOption(int holderIndex)
    {
        List<int> numberPool = new List<int>();

        numberPool.Add(0);
        if (StageManager.instance.DoesStageHasObtainableMaterials())
        {
            if (alreadyChoseInstantHealSkill)
            {
                numberPool.Add(1);
            }
            else
            {
                numberPool.Add(1);
                numberPool.Add(2);
            }
        }
        else
        {
            if (!alreadyChoseInstantHealSkill)
            {
                numberPool.Add(2);
            }
        }

        // The integer overload of Random.Range excludes its maximum, so the index runs from 0 to
        // numberPool.Count - 1.
        int randomIndex = UnityEngine.Random.Range(0, numberPool.Count);

        switch(numberPool[randomIndex])
        {
            case 0:
                // Instantiate copies the template asset, so the random amount is stored on this
                // copy and not on the shared scriptable.
                GoldSkill goldSkill = Instantiate(goldSkillScriptable);
                goldSkill.DefineRandomGoldAmount();
                chosenSkillsHolders[holderIndex].UpdateInfo(goldSkill);
                chosenSkillsHolders[holderIndex].amountText.gameObject.SetActive(true);
                chosenSkillsHolders[holderIndex].amountText.text = goldSkill.goldAmount.ToString();
                break;
            case 1:
                StageMaterialSkill stageMaterialSkill = Instantiate(materialSkillScriptable);
                stageMaterialSkill.DefineRandomMaterial();
                chosenSkillsHolders[holderIndex].UpdateInfo(stageMaterialSkill);
                // Material cards are the only ones that show the icon, and they take its sprite
                // from the chosen material's info.
                chosenSkillsHolders[holderIndex].materialImage.gameObject.SetActive(true);
                chosenSkillsHolders[holderIndex].amountText.gameObject.SetActive(true);
                chosenSkillsHolders[holderIndex].materialImage.sprite = stageMaterialSkill.materialInfo.materialInfo.materialUIImage;
                chosenSkillsHolders[holderIndex].amountText.text = stageMaterialSkill.materialInfo.amount.ToString();
                break;
            case 2:
                InstantHealSkill instantHealSkill = Instantiate(instantHealScriptable);
                chosenSkillsHolders[holderIndex].UpdateInfo(instantHealSkill);
                // Set when the heal card is created, so later cards in the same showing drop code
                // 2 from their pool.
                alreadyChoseInstantHealSkill = true;
                break;
        }
    }

    /// <summary>
    /// Renders details for any given skill instead of a card, and remembers it for the next and
    /// previous level buttons. The header uses the skill's current level, and the cooldown is the
    /// value for the next level. The output always goes to card 0 and tree panel 0, and panel 0's
    /// info is replaced by the skill's tree prefab.
    /// </summary>
    public void DefineSkillToShowDescription(CharacterSkill skill)
    {
        currentSkillBeingShown = skill;

        switch (skill.skillType)
        {
            case SkillType.Passive:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.Active:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = skill.GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = skill.GetSkillCooldownForNextLevel().ToString("F1") + "s";
                break;
            case SkillType.WeaponUpgrade:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = skill.GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = skill.GetSkillCooldownForNextLevel().ToString("F1") + "s";
                break;
            case SkillType.SpecialSkill:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = skill.GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = skill.GetSkillCooldownForNextLevel().ToString("F1") + "s";
                break;
            case SkillType.DodgeSkill:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(true);
                skillDamageText.text = skill.GetSkillDamageForNextLevel().ToString();
                skillCooldownText.text = skill.GetSkillCooldownForNextLevel().ToString("F1") + "s";
                break;
            case SkillType.MaterialSkill:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.GoldSkill:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.InstantHealSkill:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(false);
                break;
            case SkillType.RandomStatSkill:
                skillNameText.text = skill.GetSkillName() + " - " + levelString.GetLocalizedString() + " " + skill.GetCurrentLevel();
                damageAndCooldownTextHolder.SetActive(false);
                break;
        }

        chosenSkillsHolders[0].ToggleSkillHover(true);
        skillTreeInfoHolders[0].ToggleSkillTreeInfo(true);

        skillTreeInfoHolders[0].UpdateInfo(skill.skillTreeInfoPrefab);

        // Chooses which description entry to show. WeaponUpgrade, SpecialSkill and DodgeSkill show
        // entry levelToDisplayInLevelUpUI - 1, reward types always show entry 0, and Passive and
        // Active show entry levelToDisplayInLevelUpUI - 2. With levelToDisplayInLevelUpUI at 3, a
        // weapon upgrade shows entry 2 and an active skill entry 1. The value must be at least 1,
        // or 2 for Passive and Active, to give a valid index.
        if(currentSkillBeingShown.skillType == SkillType.WeaponUpgrade || currentSkillBeingShown.skillType == SkillType.SpecialSkill || currentSkillBeingShown.skillType == SkillType.DodgeSkill)
        {
            skillDescriptionText.text = currentSkillBeingShown.GetLevelDescription(currentSkillBeingShown.levelToDisplayInLevelUpUI - 1);
        }
        else if(currentSkillBeingShown.skillType == SkillType.GoldSkill || currentSkillBeingShown.skillType == SkillType.MaterialSkill || currentSkillBeingShown.skillType == SkillType.RandomStatSkill || currentSkillBeingShown.skillType == SkillType.InstantHealSkill)
        {
            skillDescriptionText.text = currentSkillBeingShown.GetLevelDescription(0);
        }
        else
        {
            skillDescriptionText.text = currentSkillBeingShown.GetLevelDescription(currentSkillBeingShown.levelToDisplayInLevelUpUI - 2);
        }

        
        LayoutRebuilder.ForceRebuildLayoutImmediate(damageTextTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(cooldownTextTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(skillDamageAndTextParentTransform);
    }

    /// <summary>
    /// Steps the shown skill up one level and re-renders it. A weapon upgrade is also levelled on
    /// the skill object itself before the player gets the skill again; other types change only
    /// through player.GetSkill.
    /// </summary>
    public void ShowSkillNextLevelDescription()
    {
        if(currentSkillBeingShown.skillType == SkillType.WeaponUpgrade)
        {
            currentSkillBeingShown.LevelUpSkill();
        }
        StageManager.instance.player.GetSkill(currentSkillBeingShown);
        DefineSkillToShowDescription(currentSkillBeingShown);
    }

    /// <summary>
    /// Counterpart of the next-level button: a weapon upgrade is also reduced on the skill object,
    /// then the player's level for the skill is reduced and the description re-rendered.
    /// </summary>
    public void ShowSkillPreviousLevelDescription()
    {
        if(currentSkillBeingShown.skillType == SkillType.WeaponUpgrade)
        {
            currentSkillBeingShown.ReduceSkillLevel();
        }
        StageManager.instance.player.ReduceSkillLevel(currentSkillBeingShown);
        DefineSkillToShowDescription(currentSkillBeingShown);
    }
}
