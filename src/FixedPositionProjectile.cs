/*
 * A projectile that never moves by physics. It is placed at its destination when one is set, and
 * it can follow the player's position each frame while following is on.
 */
using UnityEngine;

public class FixedPositionProjectile : EnemyProjectile
{
    public bool followsCharacter;

    private bool isFollowing;
    private Transform characterTransform;
    /// <summary>
    /// Does the base setup itself and caches the player transform, so StageManager's player must
    /// already exist.
    /// </summary>
    private void Awake()
    {
        InitializeProjectile();
        characterTransform = StageManager.instance.player.transform;
    }

    public override void DefineProjectileDestination(Vector3 position)
    {
        base.DefineProjectileDestination(position);

        transform.position = destination;

        if (followsCharacter)
        {
            isFollowing = true;
        }
    }

    /// <summary>
    /// This Update hides the base one, so the base lifetime timer and timed explosion do not run
    /// for this class.
    /// </summary>
    private void Update()
    {
        if(followsCharacter && isFollowing)
        {
            transform.position = characterTransform.position;
        }
    }

    protected override void MoveProjectile()
    {
        
    }

    public void StartFollowing()
    {
        isFollowing = true;
    }

    public void StopFollowing()
    {
        isFollowing = false;
    }
}
