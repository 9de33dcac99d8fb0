/*
 * Drives one thrown caramel ball. DefineParameters loads its stats, puts damage and debuffs on the
 * hit collider and puddle, and starts the flight. FixedUpdate then moves the ball by Lerp from
 * where it was placed to its destination, and on arrival turns the puddle collider on. Update
 * counts the puddle's lifetime and, once it expires, shuts the puddle down with the Finish
 * animation. A powered-up ball spawns a ring of eight extra balls on landing. DefineParameters
 * must run right after spawning, because movement reads the start and destination it sets.
 */
using UnityEngine;

public class CaramelBall : MonoBehaviour
{
    public GameObject ballPrefab;

    public CandiedDebuff candiedDebuff;

    public SlowDebuff slowDebuff;
    public Collider2D puddleColliderArea;

    public CaramelPuddle caramelPuddle;

    public Animator animator;

    public SoundEffectsManager soundEffectsManager;

    public GameObject damageEffect;

    public SkillDamageCollider skillDamageCollider;

    public SpriteRenderer spriteRenderer;

    private Vector3 destination;
    private bool isGoingToDestination;

    private bool isPuddleActive;

    private bool isPoweredUp;
    private float slowMultiplier;

    private float elapsedThrownTime;

    private float elapsedPuddleTime;

    private float puddleDuration;
    private float thrownDuration;

    private Vector3 startPosition;

    //skill attack attributes
    private int skillDamage;
    private float skillKnockback;
    private float critChance;

    private bool shouldCauseSlow;

    private bool isExtraBall;

    private float slowStrength;


    /// <summary>
    /// Both disable and destroy stop the loop sound, so it does not outlive the ball.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(Vector3 _destination, float _puddleDuration, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance, bool _isPoweredUp, float _slowMultipler, bool _shouldCauseSlow, 
        float _slowStrength, bool _isExtraBall = false)
    {
        destination = _destination;
        puddleDuration = _puddleDuration;
        thrownDuration = _thrownDuration;
        slowMultiplier = _slowMultipler;
        isPoweredUp = _isPoweredUp;
        isExtraBall = _isExtraBall;
        slowStrength = _slowStrength;

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;

        // The current position becomes the Lerp start, so the ball must already sit where it is
        // thrown from.
        startPosition = transform.position;
        shouldCauseSlow = _shouldCauseSlow;

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        skillDamageCollider.SetStatusEffect(candiedDebuff);

        // Each ball gets its own SlowDebuff copy, so setting slowMultiplier here leaves the
        // referenced original unchanged for other casts.
        if(shouldCauseSlow)
        {
            SlowDebuff slow = Instantiate(slowDebuff);
            slow.slowMultiplier = slowStrength;
            skillDamageCollider.SetStatusEffect(slow);
        }

        caramelPuddle.slowMultiplier = slowMultiplier;

        // Instantiate clones the debuff, so writing slowStrength affects this puddle only. The
        // puddle slow uses slowMultiplier, while the hit slow above uses slowStrength.
        caramelPuddle.caramelizedDebuff = Instantiate(caramelPuddle.caramelizedDebuff);
        caramelPuddle.caramelizedDebuff.slowStrength = slowMultiplier;

        shouldCauseSlow = _shouldCauseSlow;

        if(!isExtraBall)
            soundEffectsManager.PlaySound("event:/SFX/Player/Chef/CaramelBall_Spawn");

        isGoingToDestination = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(isPuddleActive)
        {
            elapsedPuddleTime += Time.deltaTime;
            // Timing starts only once the ball has landed, so the puddle lasts puddleDuration
            // after landing, not after the throw.
            if(elapsedPuddleTime > puddleDuration)
            {
                isPuddleActive = false;
                caramelPuddle.ClearList();
                puddleColliderArea.enabled = false;
                animator.Play("Finish");
            }
        }    
    }

    private void FixedUpdate()
    {
        ProcessMovement();
    }

    private void ProcessMovement()
    {
        if (isGoingToDestination)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. For example, thrownDuration
            // 0.5 with a 0.02 step reaches t = 1 after 25 steps. Lerp clamps t at 1, so the ball
            // ends exactly on the destination and the check below passes. A thrownDuration of 0
            // lands it on the first step.
            elapsedThrownTime += Time.deltaTime;

            transform.position = Vector3.Lerp(startPosition, destination, (elapsedThrownTime / thrownDuration));

            // Verifica se a bola chegou perto o suficiente do destino (há erro de precisão nos números flutuantes, por isso tem que ser menor que 0.01)
            if (Vector3.Distance(transform.position, destination) < 0.01f)
            {
                isGoingToDestination = false;
                isPuddleActive = true;
                puddleColliderArea.enabled = true;
                transform.position = destination;

                if (isExtraBall)
                    soundEffectsManager.PlaySound("event:/SFX/Player/Chef/CaramelBall_Landing");
                else
                    soundEffectsManager.PlaySound("event:/SFX/Player/Chef/CaramelBall_MaxLanding");


                if (isPoweredUp)
                {
                    soundEffectsManager.PlaySound("event:/SFX/Player/Chef/CaramelBall_MaxSpawn");

                    // Eight balls at 45 degree steps form a full ring. Extra balls get isPoweredUp
                    // false, so they do not spawn rings of their own.
                    SummonExtraBall(0f, false);
                    SummonExtraBall(45f, false);
                    SummonExtraBall(90f, false);
                    SummonExtraBall(135f, false);
                    SummonExtraBall(180f, false);
                    SummonExtraBall(225f, false);
                    SummonExtraBall(270f, false);
                    SummonExtraBall(315f, false);
                }
            }
        }
    }

    protected void SummonExtraBall(float angle, bool isOppositeDirection)
    {
        GameObject skill = Instantiate(ballPrefab, transform.position, Quaternion.identity);
        CaramelBall skillScript = skill.GetComponent<CaramelBall>();

        Vector3 newDestination;
        if (isOppositeDirection)
        {            
            newDestination = new Vector3(transform.position.x - Mathf.Cos(angle * Mathf.Deg2Rad) * 1.2f, transform.position.y - Mathf.Sin(angle * Mathf.Deg2Rad) * 0.8f, 0);
        }
        else
        {
            // The offsets trace an ellipse 1.2 wide and 0.8 tall around this ball; at 45 degrees
            // the offset is about (+0.85, +0.57).
            newDestination = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * 1.2f, transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * 0.8f, 0);
        }

        // Extra balls copy this ball's stats but pass isExtraBall true, which picks the plain
        // landing sound and skips the spawn sound.
        skillScript.DefineParameters(newDestination, puddleDuration, thrownDuration, skillDamage, skillKnockback, critChance, false, slowMultiplier, shouldCauseSlow, slowStrength, true);
    }

    void ChangeSortingLayer()
    {
        // Puts the sprite on the Background sorting layer at order -5, beneath renderers of that
        // layer with a higher order.
        spriteRenderer.sortingLayerName = "Background";
        spriteRenderer.sortingOrder = -5;
    }

}
