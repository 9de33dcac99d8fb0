/*
 * Enemy summoned by Boat Voyage that moves through its movement component each physics step,
 * checks hurt and off-screen state each frame, and deals damageOnEnemies through its damage
 * collider. BoatVoyage sets its damage and size after spawning; GoAway plays the Leave animation,
 * and LeavingFinished destroys the object.
 */
using UnityEngine;

public class BoatVoyageShark : Enemy
{
	public EnemyDamageCollider enemyDamageCollider;
	public Transform touchDamageColliderTransform;
	public Transform spriteTransform;
    public Transform maskTransform;
	public SoundEffectsManager soundEffectsManager;

    void Awake()
    {
        // Set up in Awake, which runs when the object is instantiated, ahead of Start.
        InitializeEnemy();
    }

    void Start()
	{
		soundEffectsManager.PlaySound("event:/SFX/Player/Rodrigo/Shark_Warning");
	}

    void Update()
    {
        ProcessHurt();
        CheckOffScreenStatus();
    }

    void FixedUpdate()
    {
        enemyMovement.Move();
    }

    public void DefineDamage(int damage)
    {
		enemyDamageCollider.damageOnEnemies = damage;
    }

    public void SetScale(float scale)
    {
        // Scales multiply the current local scale, so repeated calls compound: 1.5 twice gives
        // 2.25.
        spriteTransform.localScale *= scale;
        maskTransform.localScale *= scale;
        touchDamageColliderTransform.localScale *= scale;
        enemyDamageCollider.transform.localScale *= scale;
    }

    public void GoAway()
    {
        animator.Play("Leave");
    }

    public void LeavingFinished()
    {
        Destroy(gameObject);
    }
}
