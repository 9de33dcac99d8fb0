/*
 * Component with empty Start and Update callbacks, so it adds no runtime behaviour.
 */
using UnityEngine;
using UnityEngine.Localization;

public class CharacterLocalizationQASkillManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
