/*
 * Editor-created asset that holds three MaterialInfo references, one for each fish size tier of an
 * area.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "AreaFish", menuName = "Materials/AreaFish", order = 1)]
public class AreaFishInfo : ScriptableObject
{
	public MaterialInfo regularFish;

	public MaterialInfo bigFish;

	public MaterialInfo giantFish;
}
