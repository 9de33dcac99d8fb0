/*
 * Runs the large spear that lands at the end of the heroic skill. DefineParameters sets up an
 * outer collider and a centre collider that hits twice as hard, optional healing, a copy of the
 * dodge cooldown buff, and the legendary or holy sound. FallAnimationFinished marks the landing
 * and, if the spear stays, turns on the buff area. Update then waits out the stay time, or
 * vanishes at once if the spear does not stay.
 */
using UnityEngine;

public class SpearHeroicBig : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public SkillDamageCollider centerSkillDamageCollider;
    public BuffAreaCollider buffArea;
    public SoundEffectsManager soundEffectsManager;
    public Animator animator;
    public StatBuff dodgeCooldownBuff;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float skillDuration;

    private float elapsedTime;
    private bool fallAnimationFinished;
    private bool shouldStay;
    
    private ElementalAugmentType augmentType;

    private bool isLegendary;

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float duration, bool shouldBigSpearStay, bool shouldHeal, ElementalAugmentType augmentType, bool _isLegendary)
    {
        isLegendary = _isLegendary;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillDuration = duration;
        shouldStay = shouldBigSpearStay;

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, true);
        // The centre deals double damage. SpearHeroicAttack already doubles its own damage, so 10
        // in the pulse phase becomes 20 on the outer collider and 40 in the centre.
        centerSkillDamageCollider.SetAttributes(skillDamage * 2, skillKnockback, critChance, true);

        if (shouldHeal)
        {
            // With healing on, the centre collider's PlayerHealingCollider heals on every hit,
            // because its chance is set to 1.
            centerSkillDamageCollider.GetComponent<PlayerHealingCollider>().healingChance = 1f;
        }

        // The field is replaced by a copy, so setting its strength to 0.2 does not change the
        // shared buff asset.
        dodgeCooldownBuff = Instantiate(dodgeCooldownBuff);
        dodgeCooldownBuff.effectStrength = 0.2f;

        if (isLegendary)
        {
            // The legendary path plays its own fall state and returns early, which skips the holy
            // sound.
            animator.Play("LegendaryFall");
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Dark_Spear_Big");
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Holy_Spear_Big");

    }

    private void Update()
    {
        if (fallAnimationFinished)
        {
            if (shouldStay)
            {
                elapsedTime = elapsedTime + Time.deltaTime;
                // While the spear stays, this timer counts up to skillDuration. Then the buff
                // area's parent is hidden, the vanish state plays, and shouldStay turns false.
                if (elapsedTime > skillDuration)
                {
                    shouldStay = false;
                    buffArea.transform.parent.gameObject.SetActive(false);
                    if (isLegendary)
                    {
                        animator.Play("LegendaryVanish");
                        return;
                    }
                    animator.Play("Vanish");
                }
            }
            else
            {
                // Without staying, the spear vanishes in the first Update after the fall. Clearing
                // the flag stops this branch from running again on later frames.
                fallAnimationFinished = false;
                buffArea.transform.parent.gameObject.SetActive(false);
                if (isLegendary)
                {
                    animator.Play("LegendaryVanish");
                    return;
                }
                animator.Play("Vanish");
            }
        }
    }

    private void FallAnimationFinished()
    {
        // Marks the fall as finished. If the spear stays, the dodge buff is set on the buff area
        // and its parent object is shown.
        fallAnimationFinished = true;
        if (shouldStay)
        {
            buffArea.SetStatusEffect(dodgeCooldownBuff, true);
            buffArea.transform.parent.gameObject.SetActive(true);
        }
    }
}
