using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The mailbox has no levels: a click opens mail, and upgrading does nothing.
/// </summary>
public class Mailbox : VillageBuilding
{
    // Start is called before the first frame update
    void Start()
    {
        // The animation reflects unread mail as the scene starts; ShowNewMail and HideNewMail
        // change it later.
        if (villageManager.CheckIfThereIsAnyUnreadMail())
        {
            animator.Play("NewMail");
        }
        else
        {
            animator.Play("NoMail");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        villageManager.OpenMailSystem();
    }

    /// <summary>
    /// Left empty so the mailbox never starts an upgrade.
    /// </summary>
    public override void StartBuildUpgrade()
    {

    }

    public void ShowNewMail()
    {
        animator.Play("NewMail");
    }

    public void HideNewMail()
    {
        animator.Play("NoMail");
    }
}
