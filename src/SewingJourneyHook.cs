/*
 * Hook projectile that flies along its right vector and is destroyed after flightTime unless it
 * reaches a needle. Enemies hit in flight take normal damage. If the player is a Seamstress,
 * touching a needle pins the hook there, stops its movement and timer, and starts the sewing
 * journey with damage scaled by the journey multiplier. ReachDestination ends the hook, first
 * spawning a double-damage electric impact when that option is on.
 */
using UnityEngine;

public class SewingJourneyHook : SkillDamageCollider
{
    //Public Variables
    public float movingSpeed = 1.5f;
    public float flightTime = 1f;
    public GameObject lightningImpactPrefab;
    public ConnectingThread connectingThread;
    public SoundEffectsManager soundEffectsManager;

    //Private Variables
    private Transform characterTransform;
    private float elapsedTime;
    private bool isDestinationImpactActive;
    private bool isHooked;
    private float destinationImpactSizeMultiplier;
    private float journeyDamageMultiplier;

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, Transform _characterTransform, bool _isDestinationImpactActive, float _destinationImpactSizeMultiplier, float _journeyDamageMultiplier)
    {
        SetAttributes(_skillDamage, _skillKnockback, _critChance, weaponHitEffect, true);
        characterTransform = _characterTransform;
        isDestinationImpactActive = _isDestinationImpactActive;
        destinationImpactSizeMultiplier = _destinationImpactSizeMultiplier;
        journeyDamageMultiplier = _journeyDamageMultiplier;

        // A thread runs from the hook to 0.16 units above the character.
        connectingThread.DefineConnectingPoint(characterTransform, .16f);
    }

    private void Update()
    {
        // While hooked the timer is paused, so the hook stays until ReachDestination removes it.
        if (!isHooked)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > flightTime)
            {
                Destroy(gameObject);
            }
        }
    }

    private void FixedUpdate()
    {
        if (!isHooked)
        {
            transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
        }
    }

    public void ReachDestination()
    {
        if (isDestinationImpactActive)
        {
            GameObject actualImpact = Instantiate(lightningImpactPrefab, transform.position, Quaternion.identity);
            ElectricImpact impactScript = actualImpact.GetComponent<ElectricImpact>();
            // The impact deals twice the hook damage with a fixed knockback of 3, and is then
            // scaled by the size multiplier, which is 2 at level 5.
            impactScript.skillDamageCollider.SetAttributes(damage * 2, 3f, critChance, weaponHitEffect, true);

            actualImpact.transform.localScale = actualImpact.transform.localScale * destinationImpactSizeMultiplier; 
        }

        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Once hooked, further triggers are ignored.
        if (!isHooked)
        {
            if (collision.CompareTag("Enemy"))
            {
                Enemy enemy = collision.GetComponent<Enemy>();

                DoDamage(enemy);

                return;
            }

            // For a non-Seamstress player, a needle is ignored and the hook keeps flying.
            if (collision.CompareTag("Needle"))
            {
                //Check if Seamstress
                if(StageManager.instance.player.characterClass == CharacterClass.Seamstress)
                {
                    Seamstress seamstress = (Seamstress)StageManager.instance.player;
                    GroundNeedle groundneedle = collision.GetComponent<GroundNeedle>();
                    // The hook snaps 0.046 units above the needle's position.
                    transform.position = new Vector3(groundneedle.transform.position.x, groundneedle.transform.position.y + 0.046f, groundneedle.transform.position.z);
                    isHooked = true;
                    soundEffectsManager.PlaySound("event:/SFX/Player/Sewvia/Hook_Attatch");

                    // Journey damage is the hook damage times the multiplier, rounded up; 15
                    // damage at multiplier 3 gives 45. Knockback is 2.5.
                    seamstress.InitiateSewingJourney(this, Mathf.CeilToInt(damage * journeyDamageMultiplier), 2.5f, critChance, weaponHitEffect); 
                }
            }
            else if (collision.CompareTag("SpecialEvent"))
            {
                collision.GetComponent<StageBreakableEvent>().Break();
            }
        }
            
    }
}
