/*
 * Moves in a straight line along transform.right and, every delayBetweenBolts seconds, drops an
 * impact prefab at its current position until flightTime runs out. Each impact deals the stored
 * damage and always stuns. DefineParameters must be called right after spawning so that every
 * impact gets real values.
 */
using UnityEngine;

public class BroccamerImpactTrail : MonoBehaviour
{
    public StunDebuff stunDebuff;
    public float movingSpeed = 1.5f;
    public float flightTime = 1f;
    public GameObject broccamerImpactPrefab;
    
    float elapsedTime;
    float flyingBoltsElapsedTime;

    //Parameters
    int skillDamage;
    float skillKnockback;
    float critChance;
    float delayBetweenBolts = 0.2f;

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;

        // One stun copy per trail, handed to every impact it spawns.
        stunDebuff = Instantiate(stunDebuff);
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        flyingBoltsElapsedTime += Time.deltaTime;

        if (flyingBoltsElapsedTime > delayBetweenBolts)
        {
            // Resetting to zero drops any overshoot, so impacts fall slightly more than 0.2
            // seconds apart.
            flyingBoltsElapsedTime = 0f;
            var holyPillar = Instantiate(broccamerImpactPrefab, transform.position, Quaternion.identity).GetComponent<HolyPillar>();
            holyPillar.DefineParameters(skillDamage, skillKnockback, critChance);
            // A chance of 1 means every hit by an impact stuns.
            holyPillar.skillDamageCollider.SetStatusEffect(stunDebuff, 1f, false);
        }

        if (elapsedTime > flightTime)
        {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
    }
}
