/*
 * Cycles a mole between above ground and underground on two timers, turning its collider off while
 * hidden. One elapsedTime, reset at each switch, times both phases, and each switch plays Exit or
 * Appear. Hurt handling runs every frame.
 */
using UnityEngine;

public class MoleFieldEvent : FieldEvent
{
    public Collider2D myCollider;
    public float timeToStayOutside;
    public float timeToStayUnderground;
    /// <summary>
    /// The mole starts above ground, so the first switch comes after timeToStayOutside.
    /// </summary>
    private bool isOutside = true;
    private float elapsedTime;

    private void Awake()
    {
        InitializeEnemy();
    }

    private void Update()
    {
        ProcessHurt();

        elapsedTime += Time.deltaTime;

        if (isOutside)
        {
            if(elapsedTime > timeToStayOutside)
            {
                elapsedTime = 0.0f;
                isOutside = false;
                // The collider goes off as soon as Exit starts, not when the clip ends.
                myCollider.enabled = false;
                animator.Play("Exit");
            }
        }
        else
        {
            if(elapsedTime > timeToStayUnderground)
            {
                elapsedTime = 0.0f;
                isOutside= true;
                myCollider.enabled = true;
                animator.Play("Appear");
            }
        }
    }
}
