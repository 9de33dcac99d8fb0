using UnityEngine;

/// <summary>
/// A way out of the stage. StageManager.OpenExits opens it at the stage end; the player reaching
/// it finishes the stage with this exit's index.
/// </summary>
public class StageExit : MonoBehaviour
{
    public int exitIndex;
    public bool isSecretExit;

    public Animator animator;
    public Collider2D exitCollider;

    private bool isOpen;
    private bool isExitUsed;

    public void OpenExit()
    {
        isOpen = true;
        exitCollider.enabled = true;

        animator.Play("Open");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an open exit reacts, and only once, so the stage is finished a single time.
        if (isOpen && !isExitUsed && collision.CompareTag("Player"))
        {
            isExitUsed = true;
            StageManager.instance.FinishStage(exitIndex, isSecretExit);
        }
    }
}
