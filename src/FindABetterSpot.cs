/*
 * A skill that moves the player's FishingBobber to a new spot. It finds the bobber, places an
 * indicator either range units along the aim direction or, with mouse control, at the crosshair,
 * and asks the bobber to travel there at repositionSpeed. Each use first removes the previous
 * indicator. The cooldown starts only when the bobber exists and accepts repositioning.
 */
using UnityEngine;

public class FindABetterSpot : CharacterSkill
{
    public GameObject indicatorPrefab;
    public float repositionSpeed = 2f;

    public float range;

    private Fisherman fisherman;
    private FishingBobber fishingBobber;

    private GameObject currentIndicator;
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Speed rises to 3 at level 2 and to 4 at level 5; other levels keep the current speed.
        if (currentLevel== 2)
        {
            this.repositionSpeed = 3f;

        } else if (currentLevel == 5)
        {
            this.repositionSpeed = 4f;
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        fisherman = StageManager.instance.player as Fisherman;
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // The bobber is searched for only while no reference is held or the cached one has been
        // destroyed. The search scans the PlayerObject layer in a very wide circle around the
        // fisherman.
        if (fishingBobber == null)
        {
            var playerTarget = Physics2D.OverlapCircleAll(fisherman.transform.position, 10000f, LayerMask.GetMask("PlayerObject"));
            if (playerTarget.Length > 0)
            {
                foreach (var target in playerTarget)
                {
                    fishingBobber = target.gameObject.GetComponent<FishingBobber>();
                    if (fishingBobber != null)
                    {
                        break;
                    }
                }
            }
        }

        if (currentIndicator != null)
        {
            Destroy(currentIndicator);
        }

        if (fishingBobber != null)
        {
            if (fishingBobber.canReposition)
            {
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                // Taking cos and sin of the angle gives a unit direction, so the indicator sits
                // exactly range units from the character.
                Vector3 indicatorPosition = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0f);

                if (!fisherman.IsBeingControlledByGamepad())
                {
                    Vector3 targetPosition = fisherman.GetCrosshairPosition();
                    Vector3 updatedDirection = (targetPosition - characterTransform.position).normalized;
                    angle = Mathf.Atan2(updatedDirection.y, updatedDirection.x) * Mathf.Rad2Deg;
                    indicatorPosition = new Vector3(targetPosition.x, targetPosition.y, 0f);
                }

                GameObject getABetterSpotIndictor =  Instantiate(indicatorPrefab, indicatorPosition, Quaternion.identity);

                this.currentIndicator = getABetterSpotIndictor;
                fishingBobber.RepositionBobber(getABetterSpotIndictor, indicatorPosition, repositionSpeed, this.currentLevel);
                isInCooldown = true;
            }
        }

    }

}
