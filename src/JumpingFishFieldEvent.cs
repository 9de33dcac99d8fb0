/*
 * Replays the Jump animation from its start every timeToStayUnderwater seconds and runs hurt
 * handling every frame.
 */
using UnityEngine;

public class JumpingFishFieldEvent : FieldEvent
{
    public float timeToStayUnderwater;
    private float elapsedTime;

    private void Awake()
    {
        InitializeEnemy();
    }

    private void Update()
    {
        ProcessHurt();

        elapsedTime += Time.deltaTime;
        if(elapsedTime > timeToStayUnderwater)
        {
            elapsedTime = 0.0f;
            // Layer 0 at normalized time 0 restarts Jump even if it is still playing.
            animator.Play("Jump", 0, 0f);
        }
    }
}
