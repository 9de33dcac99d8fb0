/*
 * Runs one summoned moon statue. Once complete, it pulls enemies in with a point effector over a
 * circle the size of the skill's range and spins up to two damaging meteorites around itself; on
 * timeout it either plays Eclipse or stops the meteorites and plays Vanish. DefineParameters must
 * run right after instantiation, because it sets the collider radius, the pull force and a private
 * copy of the slow debuff. Damage changes update the stored damage and are pushed to every live
 * meteorite. VanishFinished hands the use back to the owning MoonAllure and then destroys the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoonStatue : SculptorStatue {
    public GameObject meteoritePrefab;
    public GameObject damageEffect;
    public SuctionCollider suctionCollider;
    public PointEffector2D pointEffector;
    public SlowDebuff slowDebuff;

    public SoundEffectsManager soundEffectsManager;
    private float elapsedTime;
    private float skillDuration;
    private float skillRange;
    private int skillDamage;
    private float skillKnockback;
    private int baseSkillDamage;
    private MoonAllure statueSkill;
    private bool isSucking;
    private bool isOnEclipse;
    private bool isFirstMeteoriteActive;
    private bool isSecondMeteoriteActive;
    private bool shouldCauseSlow;
    private float meteoriteRotationSpeed;
    private float critChance;

    /// <summary>
    /// Holds the meteorites spawned by StartSuction; the list is cleared once they are told to
    /// stop, so later damage updates no longer reach them.
    /// </summary>
    private List<MoonStatueAsteroid> meteorites = new List<MoonStatueAsteroid>();
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }
    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }
    void Update()
    {
        // Until the statue is complete, only the inherited fade timer runs.
        if (!isComplete)
        {
            ProcessFadeTimer();
            return;
        }
        if (isSucking)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > skillDuration)
            {
                isSucking = false;
                soundEffectsManager.StopLoopSound();
                // With the slow active, the meteorites keep running through the Eclipse animation;
                // PerformEclipseEffect is the step that slows the enemies and then stops the
                // meteorites.
                if (shouldCauseSlow)
                {
                    animator.Play("Eclipse");
                    return;
                }
                DestroyMeteorites();
                animator.Play("Vanish");
            }
        }
    }
    public void DefineParameters(MoonAllure _statueSkill, int _skillDamage, float _skillKnockback, float _critChance, int _sculptsNeededToComplete, float suctionPower, bool _isFirstMeteoriteActive, float _skillDuration, bool _isSecondMeteoriteActive, bool _shouldCauseSlow, float _meteoriteRotationSpeed, float _skillRange)
    {
        statueSkill = _statueSkill;
        sculptsNeededToComplete = _sculptsNeededToComplete;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillDuration = _skillDuration;
        skillRange = _skillRange;
        shouldCauseSlow = _shouldCauseSlow;
        //Eclipse means slow
        isFirstMeteoriteActive = _isFirstMeteoriteActive;
        isSecondMeteoriteActive = _isSecondMeteoriteActive;
        // This base lets each increase or decrease add or remove a fixed share instead of
        // compounding: with a base of 10 and a multiplier of 0.5, damage goes to 15, then 20, and
        // one decrease brings it back to 15.
        baseSkillDamage = skillDamage;
        meteoriteRotationSpeed = _meteoriteRotationSpeed;
        // Range is read only here, so later range bonuses on the skill affect new statues but not
        // this one.
        suctionCollider.GetComponent<CircleCollider2D>().radius = skillRange;
        pointEffector.forceMagnitude = suctionPower;
        // The debuff is cloned so the 0.5 slow multiplier is written to this statue's own copy and
        // not to the referenced asset.
        slowDebuff = Instantiate(slowDebuff);
        slowDebuff.slowMultiplier = 0.5f;
        completionUI.UpdateIndicator(true, 0);
        (StageStatsManager.instance as SculptorStageStatsManager).IncreaseAmountOfStatuesPlaced(1, false);
    }
    public void StartSuction()
    {
        // This guard stops repeated calls from spawning extra meteorites or restarting the loop
        // sound.
        if (!isSucking)
        {
            if (isFirstMeteoriteActive)
            {
                SpawnMeteorite(meteoriteRotationSpeed, 0, 360, 1.3f);
            }
            if (isSecondMeteoriteActive)
            {
                // Starting at 180 puts the inner meteorite opposite the outer one, and the halved
                // duration makes it circle twice as fast.
                SpawnMeteorite(meteoriteRotationSpeed * 0.5f, 180, 540, 0.6f);
            }
            isSucking = true;
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chiselo/Moon_Gravity_Pull_Loop");
        }
    }
    void DestroyMeteorites()
    {
        foreach (MoonStatueAsteroid meteorite in meteorites)
        {
            meteorite.StopMeteorite();
        }
        meteorites.Clear();
    }
    void SpawnMeteorite(float rotationDuration, float initialRotation, float finalRotation, float distanceToMoon)
    {
        MoonStatueAsteroid meteorite = Instantiate(meteoritePrefab, new Vector3(transform.position.x, transform.position.y + 0.16f, 0), Quaternion.identity).GetComponent<MoonStatueAsteroid>();
        meteorite.SetParameters(skillDamage, critChance, skillKnockback, damageEffect, rotationDuration, initialRotation, finalRotation, transform, distanceToMoon);
        meteorites.Add(meteorite);
    }
    void PerformEclipseEffect()
    {
        // Only enemies currently listed in the suction collider receive the slow; null entries are
        // skipped.
        for (int j = 0; j < suctionCollider.enemiesInside.Count; j++)
        {
            if (suctionCollider.enemiesInside[j] != null)
            {
                suctionCollider.enemiesInside[j].ApplyStatusEffect(slowDebuff);
            }

        }
        DestroyMeteorites();
    }
    protected override void VanishFinished()
    {
        base.VanishFinished();
        // The use is returned to MoonAllure before the object is destroyed.
        statueSkill.DecreaseAmountOfSummonedStatues();
        Destroy(gameObject);
    }
    protected override void CompleteStatue()
    {
        base.CompleteStatue();
        soundEffectsManager.PlaySound("event:/SFX/Player/Chiselo/Moon_Complete");
    }
    public override void IncreaseStatueDamage(float damageMultiplier)
    {
        base.IncreaseStatueDamage(damageMultiplier);
        skillDamage += Mathf.RoundToInt(baseSkillDamage * damageMultiplier);
        for (int i = 0; i < meteorites.Count; i++)
        {
            meteorites[i].UpdateMeteoriteDamage(skillDamage);
        }
    }
    public override void DecreaseStatueDamage(float damageMultiplier)
    {
        base.DecreaseStatueDamage(damageMultiplier);
        skillDamage -= Mathf.RoundToInt(baseSkillDamage * damageMultiplier);
        for (int i = 0; i < meteorites.Count; i++)
        {
            meteorites[i].UpdateMeteoriteDamage(skillDamage);
        }
    }
}
