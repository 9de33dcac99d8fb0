/*
 * Asset holding the enabled and disabled sprites for the basic attack and special attack slots.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterMainActionsSprites", menuName = "Player/CharacterMainActionsSprites", order = 2)]
public class CharacterMainActionsSprites : ScriptableObject
{
    public Sprite basicAttackDisabledSprite;
    public Sprite basicAttackEnabledSprite;
    public Sprite specialAttackDisabledSprite;
    public Sprite specialAttackEnabledSprite;
}
