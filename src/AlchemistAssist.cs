/*
 * Drives a helper figure that appears at a random spot near the player and throws a buff or
 * healing flask at them, or creates a refuge when PrepareForMaelstrom is called. Initialize must
 * run first: it caches the player's transform and moves the state from Deactivated to Waiting, and
 * until then Update does nothing. While Waiting, each frame adds to a timer, and once timeToAppear
 * is passed a weighted roll picks a flask type and the figure appears. The state returns to
 * Waiting only when FinishedVanishing runs, which restarts the cycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlchemistAssist : MonoBehaviour
{
    public Animator animator;

    private float elapsedTime;

    public float timeToAppear;

    public float appearenceRadius;

    private Transform playerTransform;

    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Starts as Deactivated, the first enum member, so Update does no work until Initialize has
    /// cached the player transform.
    /// </summary>
    BattleState currentState;

    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Relative weights for indices 0 to 4, which map in order to AttackBuff, Healing, ShieldBuff,
    /// CooldownReductionBuff and MovementSpeedBuff. For example, {1,1,2,0,0} picks ShieldBuff half
    /// the time and never picks the last two.
    /// </summary>
    public List<float> attackWeights = new List<float>();

    public GameObject attackBuffFlaskPrefab;

    public GameObject shieldFlaskPrefab;

    public GameObject cooldownReductionFlaskPrefab;

    public GameObject movementSpeedFlaskPrefab;

    public GameObject healingFlaskPrefab;

    public GameObject invulnerabilityRefugePrefab;

    enum BattleState
    {
        Deactivated,
        Waiting,
        AttackBuff,
        Healing,
        ShieldBuff,
        CooldownReductionBuff,
        MovementSpeedBuff,
        InvulnerableRefuge
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Only Waiting has per-frame work; every other state stays as it is until an outside call
        // changes it.
        switch (currentState)
        {
            case BattleState.Waiting:
                DecideNextAttack();
                break;
        }
    }

    public void Initialize()
    {
        playerTransform = StageManager.instance.player.transform;

        // The helper is tinted black when the player is playing the Alchemist class.
        if (StageManager.instance.player.characterClass.Equals(CharacterClass.Alchemist))
        {
            spriteRenderer.color = Color.black;
        }

        currentState = BattleState.Waiting;
    }

    public void PrepareForMaelstrom()
    {
        elapsedTime = 0f;
        // The old state is read before it is overwritten. From Waiting, the figure first relocates
        // near the player and plays AppearRefuge; from any other state it stays in place and plays
        // CreateRefuge. Zeroing elapsedTime means the appearance countdown restarts after the
        // refuge.
        bool wasWaiting = currentState == BattleState.Waiting;
        currentState = BattleState.InvulnerableRefuge;

        if (wasWaiting)
        {
            AppearNearPlayer(true);
        }
        else
        {
            animator.Play("CreateRefuge");
        }
    }

    /// <summary>
    /// Defines where the Alchemist should appear in the arena.
    /// It is randomic according to a circle set with the appearence radius.
    /// </summary>
    void AppearNearPlayer(bool isMaelstrom)
    {
        // insideUnitCircle gives a point within radius 1, which is then scaled. With a radius of 3
        // and the player at (10,5), the figure lands anywhere within 3 units of that point, with z
        // set to 0.
        Vector2 randomizedPosition = new Vector2(playerTransform.position.x, playerTransform.position.y) + Random.insideUnitCircle * appearenceRadius;

        transform.position = new Vector3(randomizedPosition.x, randomizedPosition.y);
        
        if (isMaelstrom)
            animator.Play("AppearRefuge");
        else
            animator.Play("Appear");
    }

    /// <summary>
    /// Decides the next attack of Alchemist.
    /// Attacks are rolled randomly acording to weights that can be set in the editor.
    /// </summary>
    void DecideNextAttack()
    {
        // Time only accumulates while the state is Waiting, because Update calls this method in no
        // other state.
        elapsedTime += Time.deltaTime;

        if (elapsedTime > timeToAppear)
        {
            elapsedTime = 0;

            float weightSum = 0;
            // This local int hides the field of the same name and defaults to 0. If no bucket is
            // matched, for example because every weight is zero, the roll resolves to AttackBuff.
            int currentState = 0;

            for (int i = 0; i < attackWeights.Count; ++i)
            {
                weightSum += attackWeights[i];
            }

            // Unity's float Random.Range can return either endpoint, so the roll lies in [0,
            // weightSum].
            float rndWeight = Random.Range(0, weightSum);

            float tmpWeightSum = 0;
            for (int i = 0; i < attackWeights.Count; ++i)
            {
                tmpWeightSum += attackWeights[i];

                // Walks the cumulative sums. With weights {2,1,1}, the sum is 4 and a roll of 2.5
                // fails at 2 but passes at 3, so index 1 (Healing) is chosen. A roll equal to
                // weightSum matches nothing and leaves index 0.
                if (rndWeight < tmpWeightSum)
                {
                    currentState = i;
                    break;
                }
            }

            AppearNearPlayer(false);

            // An index of 5 or more matches none of these checks, so the state stays Waiting and
            // the timer, already zeroed, starts counting again.
            if (currentState == 0)
            {
                this.currentState = BattleState.AttackBuff;
            }
            if (currentState == 1)
            {
                this.currentState = BattleState.Healing;
            }
            if (currentState == 2)
            {
                this.currentState = BattleState.ShieldBuff;
            }
            if (currentState == 3)
            {
                this.currentState = BattleState.CooldownReductionBuff;
            }
            if (currentState == 4)
            {
                this.currentState = BattleState.MovementSpeedBuff;
            }
        }
    }

    public void SpawnRefuge()
    {
        // The refuge spawns unrotated at the helper's own position.
        Instantiate(invulnerabilityRefugePrefab, transform.position, Quaternion.identity);
    }

    public void ThrowFlask()
    {
        // The player's position is sampled at the moment of the throw and becomes the flask's
        // landing point.
        Vector3 playerPosition = playerTransform.position;

        GameObject flaskPrefab = null;

        switch(currentState)
        {
            case BattleState.AttackBuff:
                flaskPrefab = attackBuffFlaskPrefab;
                break;
            case BattleState.Healing:
                flaskPrefab = healingFlaskPrefab;
                break;
            case BattleState.ShieldBuff:
                flaskPrefab = shieldFlaskPrefab;
                break;
            case BattleState.CooldownReductionBuff:
                flaskPrefab = cooldownReductionFlaskPrefab;
                break;
            case BattleState.MovementSpeedBuff:
                flaskPrefab = movementSpeedFlaskPrefab;
                break;
        }
        // Defines position of touching the ground.
        GameObject flask = Instantiate(flaskPrefab, transform.position, Quaternion.identity);
        // The flask prefab must carry a PlayerArchProjectile, which receives the landing point.
        flask.GetComponent<PlayerArchProjectile>().DefineProjectileDestination(playerPosition);
    }

    /// <summary>
    /// Defines the end of the animation.
    /// </summary>
    void FinishedVanishing()
    {
        // Setting Waiting resumes the per-frame countdown, which was zeroed when the last flask
        // type was rolled.
        currentState = BattleState.Waiting;
    }
}
