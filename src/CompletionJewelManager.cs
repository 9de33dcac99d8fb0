/*
 * Colours each character's completion jewel for the chosen stage by the difficulty saved for it.
 * In Awake the manager loads a map from character class number to difficulty number for the chosen
 * area and stage, and for each entry sets the sprite of the jewel with that class.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs one jewel image with a class; the manager matches entries by casting characterClass to
/// int.
/// </summary>
public class CompletionJewel : MonoBehaviour
{
    public UnityEngine.UI.Image jewelImage;
    public CharacterClass characterClass;
}

public class CompletionJewelManager : MonoBehaviour
{
    public List<CompletionJewel> completionJewels = new List<CompletionJewel>();

    public Sprite easyCompletionJewel;
    public Sprite normalCompletionJewel;
    public Sprite hardCompletionJewel;
    public Sprite malignousCompletionJewel;

    private void Awake()
    {
        InitializeCompletionJewels();
    }

    public void InitializeCompletionJewels()
    {
        Dictionary<int, int> stageCompleteCharacterState
            = SaveStateManager.instance.LoadStageCompleteCharacterState(GameplayManager.instance.GetChosenAreaIndex(), GameplayManager.instance.GetChosenStageIndex());

        foreach(KeyValuePair<int, int> completeCharacter in stageCompleteCharacterState)
        {
            for(int i = 0; i < completionJewels.Count; i++)
            {
                // Only the first jewel whose class number equals the key changes, as the break
                // after the switch ends the search. Difficulty values outside the four cases, and
                // classes with no jewel, leave the image as it was.
                if((int)completionJewels[i].characterClass == completeCharacter.Key)
                {
                    switch ((DifficultySetting)completeCharacter.Value)
                    {
                        case DifficultySetting.Normal:
                            completionJewels[i].jewelImage.sprite = normalCompletionJewel;
                            break;
                        case DifficultySetting.Easy:
                            completionJewels[i].jewelImage.sprite = easyCompletionJewel;
                            break;
                        case DifficultySetting.Hard:
                            completionJewels[i].jewelImage.sprite = hardCompletionJewel;
                            break;
                        case DifficultySetting.Malignous:
                            completionJewels[i].jewelImage.sprite = malignousCompletionJewel;
                            break;
                        default:
                            break;
                    }
                    break;
                }
            }
        }
    }
}
