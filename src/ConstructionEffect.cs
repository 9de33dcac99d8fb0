/*
 * Plays a "Build" animation each time it is enabled. It forwards UpgradeBuilding and
 * AnimationFinished to its VillageBuilding, then deactivates itself when finished.
 */
using UnityEngine;

public class ConstructionEffect : MonoBehaviour
{
    public VillageBuilding building;
    public Animator animator;

    private void OnEnable()
    {
        // Restarts from frame 0 so that enabling it again replays the whole animation.
        animator.Play("Build", 0, 0);
    }

    public void UpgradeBuilding()
    {
        building.UpgradeBuilding();
    }

    public void AnimationFinished()
    {
        building.UpgradeAnimationFinished();
        // Deactivates after notifying the building, so the next OnEnable replays "Build".
        gameObject.SetActive(false);
    }
}
