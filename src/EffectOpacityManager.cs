/*
 * On Start, replaces only the alpha of each listed sprite and keeps its authored RGB. It uses the
 * player-object opacity setting when isPlayerObjectEffect is set and the general one otherwise.
 * The value is read once, so changing a setting later does not affect sprites that already exist.
 */
using System.Collections.Generic;
using UnityEngine;

/*
* Script that applies the user prefered opacity setting to effects.
*/

public class EffectOpacityManager : MonoBehaviour
{
    public List<SpriteRenderer> effectSprites = new List<SpriteRenderer>();
    public bool isPlayerObjectEffect;


    private void Start()
    {
        for (int i = 0; i < effectSprites.Count; i++)
        {
            if(isPlayerObjectEffect)
            {
                effectSprites[i].color = new Color(effectSprites[i].color.r, effectSprites[i].color.g, effectSprites[i].color.b, SettingsManager.instance.LoadPlayerObjectOpacityModifierSetting());
            }
            else
            {
                effectSprites[i].color = new Color(effectSprites[i].color.r, effectSprites[i].color.g, effectSprites[i].color.b, SettingsManager.instance.LoadOpacityModifierSetting());
            }
        }
    }
}
