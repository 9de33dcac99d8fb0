using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Attack effect that either follows the character and turns toward the aim point, or flies on its
/// own as a projectile, then plays "Stop" after its duration.
/// </summary>
public class CarrodrillEffect : MonoBehaviour
{
    public Transform firingPoint; //Point where the projectile is instantiated but not where the muzzle flash is
    public Transform firingPointHolder; //Point where the projectile is instantiated but not where the muzzle flash is
    public WeaponDamageCollider damageCollider;
    public Transform attackSpriteTransform;
    private Animator animator;
    private Transform characterTransform;
    private float elapsedTime;
    private float duration;
    private bool isVanishing;
    private bool isProjectileEffect;
    private float movingSpeed = 1.0f; //Since this is a projecile that doesnt have an effect to collide, so it dash, this is its equivalent
    private float damageBonusPerHit;
    private int currentDamage;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void DefineParameters(float _duration, Transform _characterTransform, int weaponDamage, float weaponKnockback, float critChance, GameObject weaponHitEffect, bool shouldHitEffectRotate, float attackSizeMultiplier, bool _isProjectileEffect, bool isDashShot, Vector3 _direction, float _damageBonusPerHit)
    {
        duration = _duration;
        characterTransform = _characterTransform;
        isProjectileEffect = _isProjectileEffect;
        damageBonusPerHit = _damageBonusPerHit;
        currentDamage = weaponDamage;
        // Multiplies the current scale, so this must be called once per instance or the size
        // compounds.
        attackSpriteTransform.localScale *= attackSizeMultiplier;
        damageCollider.SetAttributes(currentDamage, weaponKnockback, critChance, weaponHitEffect, shouldHitEffectRotate);

        //Update its position without it being a child of the player
        Vector3 mousePosition;
        // Aim comes from the gamepad crosshair or from the mouse converted to world space,
        // whichever is controlling the character.
        if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
        {
            mousePosition = StageManager.instance.GetCrosshairPosition();
        }
        else
        {
            mousePosition = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        }
        //Update its rotation so it points to the mouse
        if (!isDashShot)
        {
            Vector3 firingDirection = (mousePosition - transform.position).normalized;
            firingPointHolder.transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(firingDirection.y, firingDirection.x) * Mathf.Rad2Deg);
        }
        else
        {
            // Dash shots move three times faster and face the dash direction instead of the aim
            // point.
            movingSpeed = 3.0f;
            firingPointHolder.transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg);
        }

        //Play activation animation
        if (isProjectileEffect)
        {
            animator.Play("Loop");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isProjectileEffect)
        {
            // Position is copied every frame because the effect is not parented to the player.
            transform.position = characterTransform.position;

            if (!isVanishing)
            {
                //Update its position without it being a child of the player
                Vector3 mousePosition;
                if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
                {
                    mousePosition = StageManager.instance.GetCrosshairPosition();
                }
                else
                {
                    mousePosition = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
                }
                //Update its rotation so it points to the mouse
                Vector3 firingDirection = (mousePosition - transform.position).normalized;
                firingPointHolder.transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(firingDirection.y, firingDirection.x) * Mathf.Rad2Deg);

                elapsedTime += Time.deltaTime;
                // Once past its duration the effect plays "Stop" only once, because isVanishing
                // blocks later checks and aiming stops.
                if (elapsedTime > duration)
                {
                    animator.Play("Stop");
                    isVanishing = true;
                }
            }
        }
        else
        {
            if (!isVanishing)
            {
                elapsedTime += Time.deltaTime;
                if (elapsedTime > duration)
                {
                    animator.Play("Stop");
                    isVanishing = true;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (isProjectileEffect)
        {
            // Only projectile effects move, along the holder's facing set when parameters were
            // defined.
            transform.position += firingPointHolder.transform.right * movingSpeed * Time.fixedDeltaTime;
        }
    }

    //Called by the animation to finish its effects
    public void Vanish()
    {
        animator.Play("Stop");
    }

    public void AddDamageBonus()
    {
        // Each hit compounds the damage and rounds up. Example: 10 with a 0.1 bonus becomes 11,
        // then 13.
        currentDamage += Mathf.CeilToInt(currentDamage * damageBonusPerHit);
        damageCollider.UpdateColliderDamage(currentDamage);
    }
}
