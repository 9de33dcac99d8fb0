/*
 * Needle projectile that flies along its right axis for flightTime seconds while a thread trails
 * back to the character. At the end of its flight it plants a GroundNeedle; if it hits an existing
 * needle first, it links a new thread to that needle instead. In both cases the lightning upgrade
 * calls a bolt on the needle, and the flying upgrade also drops bolts along the path.
 * DefineParameters must be called right after spawning, since it sets the damage, the flags and
 * the thread's anchor.
 */
using UnityEngine;

public class SewingSnipeProjectile : SkillDamageCollider
{
    public float movingSpeed = 1.5f;
    public float flightTime = 1;

    public GameObject lightningBoltPrefab;
    public GameObject groundNeedlePrefab;
    public ConnectingThread connectingThread;

    private Transform characterTransform;

    /// <summary>
    /// Seconds between bolts dropped in flight. The timer is reset to zero after each bolt, so the
    /// real spacing is slightly over this value, depending on frame length.
    /// </summary>
    private float delayBetweenBolts = 0.2f;
    private float elapsedTime;
    private bool isLightningBoltActive;
    private bool shouldCallLightningBoltsWhileFlying;
    private bool isSuperLightningBoltActive;
    private float flyingBoltsElapsedTime;

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, Transform _characterTransform, 
        bool _isLightningBoltActive, bool _shouldCallLightningBoltsWhileFlying, bool _isSuperLightningBoltActive)
    {
        SetAttributes(_skillDamage, _skillKnockback, _critChance, weaponHitEffect, true);

        characterTransform = _characterTransform;

        isLightningBoltActive = _isLightningBoltActive;
        shouldCallLightningBoltsWhileFlying = _shouldCallLightningBoltsWhileFlying;
        isSuperLightningBoltActive = _isSuperLightningBoltActive;

        // Anchors the trailing thread to the character with an offset of 0.16, the same value used
        // for the ground needle threads below.
        connectingThread.DefineConnectingPoint(characterTransform, 0.16f);
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;

        if (shouldCallLightningBoltsWhileFlying)
        {
            flyingBoltsElapsedTime += Time.deltaTime;

            if (flyingBoltsElapsedTime > delayBetweenBolts)
            {
                flyingBoltsElapsedTime = 0;

                // Static Energy on the player adds a stun to each bolt, with the chance set by its
                // level: 1 gives 0.3, 2 gives 0.4, 3 gives 0.5, and any other level gives 0.
                Seamstress _seamstress = StageManager.instance.player.GetComponent<Seamstress>();

                bool _hasStaticEnergy = false;
                float _stunChance = 0;

                if (_seamstress != null && _seamstress.IsStaticEnergyLearned())
                {
                    _hasStaticEnergy = true;

                    switch (_seamstress.GetStaticEnergyLevel())
                    {
                        case 1:
                            _stunChance = 0.3f;
                            break;

                        case 2:
                            _stunChance = 0.4f;
                            break;

                        case 3:
                            _stunChance = 0.5f;
                            break;
                    }
                }

                // Bolts deal 2.5 times the projectile damage rounded up, e.g. 7 becomes 18; bolts
                // dropped in flight are never super bolts.
                Instantiate(lightningBoltPrefab, transform.position, Quaternion.identity).GetComponent<WeaverLightningBolt>().
                    DefineParameters(Mathf.CeilToInt(damage * 2.5f), critChance, false, _hasStaticEnergy, _stunChance);

                (StageStatsManager.instance as SeamstressStageStatsManager).IncreaseAmountOfLightningBoltsSummoned(1);
            }
        }

        // Reaching the end of the flight plants a needle at the current position and ties its
        // thread back to the character. It may call a regular bolt on the needle before the
        // projectile is removed.
        if (elapsedTime > flightTime)
        {
            GroundNeedle _groundNeedle = Instantiate(groundNeedlePrefab, transform.position, Quaternion.identity).GetComponent<GroundNeedle>();

            (StageStatsManager.instance as SeamstressStageStatsManager).IncreaseAmountOfGroundNeedlesCreated(1);

            _groundNeedle.DefineInitialThreadConnectingPoint(characterTransform, 0.16f);
            _groundNeedle.ConnectLastThreadToPlayer();

            if (isLightningBoltActive)
            {
                _groundNeedle.CallLightningBolt(Mathf.CeilToInt(damage * 2.5f), false, critChance, skillID);
            }

            Destroy(this.gameObject);
        }
    }

    private void FixedUpdate()
    {
        // Movement runs in FixedUpdate at movingSpeed units per second, along the rotation set by
        // SewingSnipe.
        transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Walls destroy the needle without planting anything, while enemies take damage and the
        // needle keeps flying.
        if (collision.CompareTag("StageWall"))
        {
            Destroy(gameObject);
        }
        else if (collision.CompareTag("Enemy"))
        {
            Enemy _enemy = collision.GetComponent<Enemy>();

            DoDamage(_enemy);
        }
        else if (collision.CompareTag("Needle"))
        {
            // Hitting an existing needle adds a new thread from it to the character and ends the
            // projectile; only this path can call a super bolt.
            GroundNeedle _groundNeedle = collision.GetComponent<GroundNeedle>();

            _groundNeedle.CreateNewThread(characterTransform, 0.16f);
            _groundNeedle.ConnectLastThreadToPlayer();

            if (isLightningBoltActive)
            {
                _groundNeedle.CallLightningBolt(Mathf.CeilToInt(damage * 2.5f), isSuperLightningBoltActive, critChance, skillID);
            }

            Destroy(this.gameObject);
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
    }

}
