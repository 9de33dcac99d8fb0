using System.Collections.Generic;
using UnityEngine;

/*
* This script when on an object with partcle effects autoapplies the user preffered opacity.
*/

public class ParticleEffectOpacityManager : MonoBehaviour
{
    public List<ParticleSystem> particleSystems = new List<ParticleSystem>();
    private void Start()
    {
        for (int i = 0; i < particleSystems.Count; i++)
        {
            ParticleSystem.MainModule mainModule = particleSystems[i].main;
            // Only alpha changes, once at Start. Any gradient in the start color is replaced by a
            // single color.
            mainModule.startColor = new Color(mainModule.startColor.color.r, mainModule.startColor.color.g, mainModule.startColor.color.b, SettingsManager.instance.LoadParticlesOpacityModifierSetting());
        }
    }
}
