/*
 * Shows and hides a skill-tree panel by playing Animator states. FinishedShowing reports to the
 * improvement sub-menu, and FinishedHiding deactivates the panel.
 */
using UnityEngine;

public class ImprovementSkillTreeMenu : MonoBehaviour
{
    public ImprovingSystemSubMenu improvementSystemMenu;

    public Animator animator;

    public void ShowUI()
    {
        animator.Play("Show");
    }

    public void HideUI(bool hideInstantly = false)
    {
        if (hideInstantly)
        {
            // A normalized time of 1 starts the Hide state at its end, so the panel hides without
            // playing the animation.
            animator.Play("Hide", 0, 1f);
        }
        else
        {
            animator.Play("Hide");
        }
    }

    public void FinishedShowing()
    {
        improvementSystemMenu.FinishedShowingSkillTreeMenu();
    }
    
    public void FinishedHiding()
    {
        gameObject.SetActive(false);
    }
}
