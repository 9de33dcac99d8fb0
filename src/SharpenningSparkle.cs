using UnityEngine;

/// <summary>
/// Skill projectile that pushes its damage values into its collider and keeps moving straight along
/// its facing direction.
/// </summary>
public class SharpenningSparkle : MonoBehaviour
{
    public float movingSpeed;
    private int damage;
    private float critChance;
    private float knockbackStrength;
    public SkillDamageCollider skillDamageCollider;
    public Rigidbody2D rigidBody;
    

    public void DefineParameters(int _damage, float _knockbackStrength, float _critChance)
    {
        damage = _damage;
        knockbackStrength = _knockbackStrength;
        critChance = _critChance;
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, true);
    }


    private void FixedUpdate()
    {
        // Velocity is reset every physics step along the object's right axis, so the rotation set
        // at spawn fixes its path and its speed stays constant.
        rigidBody.velocity = movingSpeed * transform.right;
    }

    
}
