/*
 * Shows its objective panel on Activate; Hide turns it off again.
 */
using UnityEngine;

public class StageObjectiveUI : MonoBehaviour
{
    public void Activate()
    {
        this.gameObject.SetActive(true);
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
