/*
 * Lies on the ground until its lifetime runs out or the player touches it. A touch applies a timed
 * movement-speed buff, plays a slip sound and removes the peel. BananaProjectile spawns it and
 * calls DefineParameters at once, before Start runs.
 */
using UnityEngine;

public class BananaPeel : MonoBehaviour
{
    public StatBuff movementSpeedBuff;
    public SpriteRenderer spriteRenderer;
    public Sprite blueBananaPeelSprite;
    public SoundEffectsManager soundEffectsManager;


    float elapsedTime;
    float duration;

    void Start()
    {
        // Works on a copy so the timing set below stays on this peel's buff. The strength already
        // written by DefineParameters is carried into the copy.
        movementSpeedBuff = Instantiate(movementSpeedBuff);

        movementSpeedBuff.hasDuration = true;
        // The buff always lasts 2 seconds, however long the peel stays on the ground.
        movementSpeedBuff.effectDuration = 2f;
    }

    public void DefineParameters(float _duration, float movementSpeedBuffStrenght, bool isBlueBanana)
    {
        movementSpeedBuff.effectStrength = movementSpeedBuffStrenght;
        duration = _duration;

        if (isBlueBanana)
        {
            spriteRenderer.sprite = blueBananaPeelSprite;
        }
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        // duration stays 0 without DefineParameters, so the peel would vanish on its first frame.
        if (elapsedTime > duration)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.GetComponent<Character>().ApplyStatusEffect(movementSpeedBuff);
            soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Peel_Slip");
            Destroy(gameObject);
        }
    }
}
