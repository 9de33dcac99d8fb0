/*
 * One row in the upgrade cost list: a material's icon and its owned/required amount text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using TMPro;

public class BuildingUpgradeMaterialHolder : MonoBehaviour
{
    public Image materialImage;
    public TextMeshProUGUI amountText;
}
