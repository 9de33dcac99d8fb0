/*
 * Holds the plain and localized name and description shown for one settings option.
 */
using UnityEngine;
using UnityEngine.Localization;

public class SettingsOptionInfo : MonoBehaviour
{
    public string optionName;

    public string optionDescription;

    public LocalizedString localizedName, localizedDescription;
}
