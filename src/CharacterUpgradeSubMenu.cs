using UnityEngine;

/// <summary>
/// Its Start and Update bodies are empty.
/// </summary>
public class CharacterUpgradeSubMenu : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
