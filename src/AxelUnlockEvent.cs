/*
 * Controls a breakable obstacle. It destroys itself on Start if the LumberjackCabin building
 * already has a saved level, and otherwise becomes breakable only once the stage starts ending.
 * Breaking it saves that building at level 0, flags extra content as unlocked, and plays the Free
 * animation.
 */
using UnityEngine;

public class AxelUnlockEvent : StageBreakableEvent
{
    public Animator animator;

    private bool isStageFinished;
    private bool isTendrilsBroken;
    private bool isColliderActive;

    public Collider2D breakCollider;

    public GameObject noPassCollider;

    // Start is called before the first frame update
    void Start()
    {
        // Any saved level of 0 or more counts as unlocked, so the level 0 that Break writes
        // removes the obstacle on later visits.
        if (SaveStateManager.instance.LoadBuildingLevel(BuildingNames.LumberjackCabin) >= 0)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // If the stage is ended, activates the break collider.
        if (!isStageFinished && StageManager.instance.IsStageEnding())
        {
            // The flag makes this block run only once, so the break collider is enabled a single
            // time rather than every frame.
            isStageFinished = true;
            isColliderActive = true;

            breakCollider.enabled = true;
        }
    }

    void OpenPassage()
    {
        // Deactivating the blocking object removes the barrier that stops passage.
        noPassCollider.SetActive(false);
    }

    public override void Break()
    {
        // The guard lets repeated hits save the building and unlock the content only once;
        // disabling breakCollider also stops further hits from registering.
        if (!isTendrilsBroken)
        {
            isTendrilsBroken = true;
            breakCollider.enabled = false;

            SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 0);
            GameplayManager.instance.hasUnlockedExtraContent = true;

            animator.Play("Free");
        }
    }
}
