/*
 * Projectile that flies along its facing and, on its first enemy or breakable event, hits or
 * breaks it and is destroyed; a timer removes it otherwise.
 */
using UnityEngine;

public class BiologicalWarfareProjectile : SkillDamageCollider
{
    public VirusDebuff virusDebuff;
    public float movingSpeed;
    public float timeToDisappear;
    protected float elapsedTime;
    private void Update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeToDisappear)
        {
            Destroy(gameObject);
        }
    }
    private void FixedUpdate()
    {
        // Moves along its local right axis, which BiologicalWarfare rotated toward the aim.
        transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
    }
    public void DefineParameters(int damage, float _critChance, int _maxVirusJumpTimes, int _amountOfVirusHits, int _jumpsToHowManyEnemies, float _damageIncreasePerJump, float _virusDamageInterval)
    {
        critChance = _critChance;
        // Each projectile gets its own debuff copy, so its settings don't change the referenced
        // asset.
        VirusDebuff newDisease = Instantiate(virusDebuff);
        newDisease.baseDamage = damage;
        newDisease.damage = damage;
        newDisease.amountOfHits = _amountOfVirusHits;
        newDisease.damageInterval = _virusDamageInterval;
        newDisease.damageIncreasePerJump = _damageIncreasePerJump;
        newDisease.jumpsToHowManyEnemies = _jumpsToHowManyEnemies;
        newDisease.maxJumpTimes = _maxVirusJumpTimes;
        // Impact hit deals twice the skill damage: 40 gives an 80 hit, while the debuff keeps 40
        // as its base.
        SetAttributes(damage * 2, 0f, critChance, true);
        SetStatusEffect(newDisease, 1f, false);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The first enemy hit receives damage and the debuff, then the projectile is removed, so
        // it hits at most one target.
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            DoDamage(enemy);
            Destroy(gameObject);
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            StageBreakableEvent breakableEvent = collision.GetComponent<StageBreakableEvent>();
            breakableEvent.Break();
            Destroy(gameObject);
        }
    }
}
