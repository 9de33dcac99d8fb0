/*
 * Controls a poison snake that slides in a fixed direction each physics step until its lifetime
 * runs out, then plays Vanish and stops moving. DefineParameters sets damage, a per-instance
 * poison debuff and the travel angle, and flips the sprite when the snake heads left.
 * SpawnPoisonCloud drops a short poison cloud that shares the snake's debuff.
 */
using UnityEngine;

public class PoisonSnake : MonoBehaviour
{
    public PoisonDebuff poisonDebuff;
    public Transform directionIndicator;
    public float movingSpeed;
    public float timeToDisappear;
    public GameObject poisonCloudPrefab;
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;
    
    private float elapsedTime;
    private bool isVanishing;
    private int damage;
    private float critChance;

    

    public void DefineParameters(int _damage, float knockbackStrength, float _critChance, float angle)
    {
        damage = _damage;
        critChance = _critChance;

        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, true);

        this.poisonDebuff = Instantiate(this.poisonDebuff);
        this.poisonDebuff.healthPercentageDamage = 0.1f;

        this.skillDamageCollider.SetStatusEffect(poisonDebuff, 1);

        this.directionIndicator.localEulerAngles = new Vector3(0, 0, angle);

        // Only angles strictly between 90 and 270 point left and flip the sprite on X; 90 and 270
        // keep their facing.
        if (angle > 90 && angle < 270)
        {
            this.transform.localScale = new Vector3(this.transform.localScale.x * -1, this.transform.localScale.y, this.transform.localScale.z);
        }
    }

    private void Update()
    {
        if(!isVanishing)
        {
            elapsedTime += Time.deltaTime;
            if (this.elapsedTime > timeToDisappear)
            {
                elapsedTime = 0;
                isVanishing = true;
                animator.Play("Vanish");
            }
        }
    }

    private void FixedUpdate()
    {
        if (!isVanishing)
            transform.position = transform.position + ((movingSpeed * Time.fixedDeltaTime) * directionIndicator.right);
    }    

    private void SpawnPoisonCloud()
    {
        DamageOverTimeAttack poisonCloud = Instantiate(poisonCloudPrefab, transform.position, Quaternion.identity).GetComponent<DamageOverTimeAttack>();
        // The cloud gets half the snake's damage rounded down, so 5 gives 2, and lasts 5 s with
        // area 1 and a 0.5 s interval.
        poisonCloud.DefineParameters(this.damage / 2, 0, critChance, 5, 1, 0.5f);

        poisonCloud.skillDamageCollider.SetStatusEffect(poisonDebuff, 1);
    }
}
