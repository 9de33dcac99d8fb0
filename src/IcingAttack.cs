/*
 * Runs one icing spray that follows the character. DefineParameters stores the settings and fires
 * the first shot at once. Update then keeps the object on the character, fires a projectile each
 * time shootingDelay passes, and destroys the object after skillDuration. Each shot aims at the
 * gamepad crosshair or the mouse, plus angleOffset, and plays shot sounds at a rate that depends
 * on piercing. Update reads characterTransform, so DefineParameters has to run before the next
 * frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class IcingAttack : MonoBehaviour
{
    public GameObject projectilePrefab;

    public GameObject damageEffect;

    public StatusEffect frostedDebuff;

    public FreezeDebuff freezeDebuff;

    public Transform firingPoint;

    public Transform firingPointHolder;

    public SoundEffectsManager soundEffectsManager;

    private Transform characterTransform;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;

    private float skillDuration;
    private float shootingDelay;
    private float freezeChance;

    private bool isPiercingActivated;

    private bool shouldCauseFreeze;

    private float elapsedTime;
    private float elapsedTimeBetweenShots;

    int shotCounter;

    bool shouldCallSound = true;

    private float angleOffset;

    private bool isSizeIncreased;

    /// <summary>
    /// Stops loop sounds whether the spray is disabled or destroyed.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float duration, float _shootingDelay, Transform _characterTransform, 
        bool _isPiercingActivated, bool _shouldCauseFreeze, float _freezeChance, float _angleOffset, bool _isSizeIncreased)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        characterTransform = _characterTransform;
        skillDuration = duration;
        shootingDelay = _shootingDelay;
        isPiercingActivated = _isPiercingActivated;
        shouldCauseFreeze = _shouldCauseFreeze;
        freezeChance = _freezeChance;
        angleOffset = _angleOffset;
        isSizeIncreased = _isSizeIncreased;

        if (isPiercingActivated)
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Blizzard");

        ShootIcing();
    }

    private void Update()
    {
        // Following the character makes shots leave from its current position.
        transform.position = characterTransform.position;

        elapsedTime += Time.deltaTime;
        elapsedTimeBetweenShots += Time.deltaTime;

        if(elapsedTime > skillDuration)
        {   
            if (isPiercingActivated)
                soundEffectsManager.StopLoopSound();

            // Destroy takes effect at the end of the frame, so the shot check below can still fire
            // once more in this frame.
            Destroy(gameObject);
        }

        if(elapsedTimeBetweenShots > shootingDelay)
        {
            // Resetting to 0 drops any overshoot, which allows at most one shot per frame.
            elapsedTimeBetweenShots = 0;
            ShootIcing();
        }
    }

    private void ShootIcing()
    {
        Vector3 mousePosition;

        if (StageManager.instance.IsCharacterBeingControlledByGamedpad())   
            mousePosition = StageManager.instance.GetCrosshairPosition();       
        else      
            mousePosition = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());

        // Only x and y of the direction reach Atan2, and normalizing scales both alike, so any
        // depth from ScreenToWorldPoint does not change the angle.
        Vector3 direction = (mousePosition - transform.position).normalized;

        // The holder is turned before firingPoint.position is read for the spawn point.
        firingPointHolder.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + angleOffset);

        GameObject projectile = Instantiate(projectilePrefab, firingPoint.position, Quaternion.identity);
        IcingthrowerProjectile projectileScript = projectile.GetComponent<IcingthrowerProjectile>();
        projectile.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + angleOffset);
        

        projectileScript.DefineParameters(skillDamage, skillKnockback, critChance, frostedDebuff, freezeDebuff, damageEffect, isPiercingActivated, shouldCauseFreeze, 
            freezeChance, isSizeIncreased);


        if(isPiercingActivated)
        {
            if (shouldCallSound)
            {
                soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Ice_Shots");
                shouldCallSound = false;
            }
            else
            {
                // With piercing, the shot sound plays on shots 1, 5, 9 and so on. After each play,
                // three more shots raise shotCounter to 3, which resets it and allows the next
                // play.
                shotCounter++;

                if(shotCounter > 2)
                {
                    shotCounter = 0;
                    shouldCallSound = true;
                }
            }
                
        }
        else
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Ice_Shots");
    }

    
}
