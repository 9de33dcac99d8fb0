/*
 * Area selector for localization QA that always shows the fixed, non-localized name "Characters
 * QA".
 */
using UnityEngine;

public class LocalizationCharactersAreaSelector : AreaSelectionIndicator
{
    private void Start()
    {
        this.areaName = "Characters QA";
    }

    public override string GetAreaName()
    {
        return "Characters QA";
    }
}
