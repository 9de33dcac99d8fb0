/*
 * Asks the gameplay UI to add an arrow indicator for this object in Start, and hides that arrow
 * whenever this object is disabled or destroyed.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class ArrowIndicatorManager : MonoBehaviour
{
    public GameObject arrowIndicatorPrefab;
    private GameObject arrow;

    void Start()
    {
        arrow = GameplayUIManager.instance.AddArrowIndicatorToPanel(transform, arrowIndicatorPrefab);

    }

    void OnDisable()
    {
        arrow.SetActive(false);
    }

    void OnDestroy()
    {
        arrow.SetActive(false);
    }
}
