/*
 * Opens a passage once by disabling its blocking collider and playing the Open animation; later
 * calls return early.
 */
using UnityEngine;

public class BridgeFish : MonoBehaviour
{
	public void OpenPassage()
	{
		if (this.isOpen)
		{
			return;
		}
		this.isOpen = true;
		this.blockingCollider.enabled = false;
		this.animator.Play("Open");
	}

	public Animator animator;

	public Collider2D blockingCollider;

	private bool isOpen;
}
