/*
 * Boomerang projectile that flies along its right vector for timeToReturn seconds, then homes back
 * to the character and destroys itself within 0.1 units of it. DefineParameters draws a connecting
 * thread to the character and starts a looping sound that lasts until the object is disabled or
 * destroyed. Each enemy hit on the outbound flight takes normal damage and, with the return mark
 * active, receives the mark. On the way back, a marked enemy takes double damage.
 */
using UnityEngine;

public class ReelerangProjectile : SkillDamageCollider
{
    //Public Variables
    public float movingSpeed =  1.5f;
    public float timeToReturn = 2;
    public BoxCollider2D myCollider;
    public ReelerangMarkDebuff reelerangMark;
    public Transform spriteTransform;
    public ConnectingThread connectingThread;
    public SoundEffectsManager soundEffectsManager;

    //Private Variables
    private Transform characterTransform;
    private float elapsedTime;
    private bool isReturning;
    private bool isReturnMarkActive;

    /// <summary>
    /// Stopping the loop in both callbacks ends the sound whether the object is disabled or
    /// destroyed.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, Transform _characterTransform, bool _isReturnMarkActive, float sizeMultiplier)
    {
        SetAttributes(_skillDamage, _skillKnockback, _critChance, weaponHitEffect, true);
        characterTransform = _characterTransform;
        isReturnMarkActive = _isReturnMarkActive;

        // Sprite and collider are scaled together so the hit area matches the visual; a multiplier
        // of 2 doubles both.
        spriteTransform.localScale = spriteTransform.localScale * sizeMultiplier;
        myCollider.size = myCollider.size * sizeMultiplier;

        // The thread ends 0.16 units above the character.
        connectingThread.DefineConnectingPoint(characterTransform, .16f);

        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Sewvia/Reelerang");
    }

    private void Update()
    {
        if (!isReturning)
        {
            // The timer runs only on the outbound flight; once isReturning is set it never resets.
            elapsedTime += Time.deltaTime;
            if (elapsedTime > timeToReturn)
            {
                isReturning = true;
            }
        }
    }

    private void FixedUpdate()
    {
        if (isReturning)
        {
            // The sprite turns toward the character and the body moves along the sprite's right
            // vector, while the object's own rotation stays unchanged.
            Vector3 direction = characterTransform.position - transform.position;
            spriteTransform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
            transform.position += movingSpeed * Time.fixedDeltaTime * spriteTransform.transform.right;

            if(Vector3.Distance(transform.position, characterTransform.position) < 0.1f)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            if (isReturning)
            {
                if (isReturnMarkActive)
                {
                    if (enemy.IsAffectedByStatusEffect("ReelerangMark"))
                    {
                        bool wasCritical;
                        // Crit chances of exactly 1 and 0 skip the roll, so a Custom Fitting cast
                        // with chance 1 always crits here.
                        if (critChance == 1)
                        {
                            wasCritical = true;
                        }
                        else if (critChance == 0)
                        {
                            wasCritical = false;
                        }
                        else
                        {
                            wasCritical = Random.Range(0f, 1f) < critChance ? true : false;
                        }

                        // Statuses are tried first. The doubled damage then goes straight to the
                        // enemy using the collider's inherited fields, not through DoDamage.
                        TryToApplyStatus(enemy);

                        enemy.DoDamageToEnemy(damage * 2, knockbackStrength, transform.position, wasCritical, weaponHitEffect, shouldHitEffectRotate, skillID, false, false);
                    }
                    else
                    {
                        DoDamage(enemy);
                    }
                }
                else
                {
                    DoDamage(enemy);
                }
            }
            else
            {
                DoDamage(enemy);

                // The mark is applied only on outbound hits, and only when the return mark is
                // active.
                if(enemy != null)
                {
                    if (isReturnMarkActive)
                    {
                        enemy.ApplyStatusEffect(reelerangMark);
                    }
                }
            }
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
    }
}
