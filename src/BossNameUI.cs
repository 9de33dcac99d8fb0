/*
 * Shows or hides the boss name panel by switching its own GameObject on or off.
 */
using TMPro;
using UnityEngine;

public class BossNameUI : MonoBehaviour
{
    public TextMeshProUGUI bossNameText;

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
