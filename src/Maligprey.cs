/*
 * Enemy that walks until StartExplosionDance plays its explosion animation and disables its
 * collider. Explode then spawns the explosion, reports the death, drops items, restores the
 * collider and resets the enemy for reuse.
 */
using UnityEngine;

public class Maligprey : Enemy
{
    public GameObject explosionPrefab;
    public Transform explosionSpawnPoint;
    public Collider2D myCollider;

    private bool isExploding;

    private void Awake() {
        InitializeEnemy();
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();
        CheckOffScreenStatus();
    }
    private void FixedUpdate() {
        enemyMovement.Move();
    }

    public void StartExplosionDance()
    {
        isExploding = true;
        animator.Play("ExplosionDance");
        // The collider stays off during the dance; Explode enables it again before the reset.
        myCollider.enabled = false;
    }

    private void Explode()
    {
        Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);

        StageManager.instance.NotifyEnemyDeath(this, doesNotCountTowardsStageProgression);
        statusEffectManager.ReactToEnemyDeath();
        dropSystem.DropItems(false);
        isExploding = false;
        myCollider.enabled = true;
        ResetAfterDeath();
    }
}
