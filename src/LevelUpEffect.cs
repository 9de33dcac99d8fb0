/*
 * Tells the character that the level-up animation is finished and hides this effect object.
 */
using UnityEngine;

public class LevelUpEffect : MonoBehaviour
{
    public Character character;

    public void FinishAnimation()
    {
        character.FinishLevelUpAnimation();
        gameObject.SetActive(false);
    }
}
