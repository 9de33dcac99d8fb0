/*
 * A knife that sweeps from an initial to a final Z angle over rotationDuration and repeats the
 * sweep rotationAmount times before playing its stop animation. It can optionally stay pinned just
 * above the player. SetParameters must be called right after spawning, because it supplies the
 * player transform that Update reads and starts the rotation.
 */
using UnityEngine;

public class SwirlingKnife : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;

    Vector3 initialRotation;
    Vector3 finalRotation;
    float rotationDuration;
    float rotationElapsedTime;
    bool isRotating;
    int rotationAmount;
    public Animator animator;
    Transform playerTransform;
    bool followsPlayer = true;

    private void Update()
    {
        if (followsPlayer)
        {
            // Sits 0.16 units above the player, at z 0.
            transform.position = new Vector3(playerTransform.position.x, playerTransform.position.y + 0.16f, 0f);
        }
    }

    private void FixedUpdate()
    {
        if (!isRotating)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime returns the fixed time step.
        rotationElapsedTime += Time.deltaTime;
        // Lerp clamps t at 1, so the angle never passes finalRotation.
        transform.eulerAngles = Vector3.Lerp(initialRotation, finalRotation, rotationElapsedTime / rotationDuration);

        if (rotationElapsedTime > rotationDuration)
        {
            transform.eulerAngles = finalRotation;
            rotationAmount--;
            if (rotationAmount > 0)
            {
                // Each repeat restarts from initialRotation: 0 to 360 degrees over 0.5 seconds
                // with an amount of 3 gives three full turns in 1.5 seconds.
                rotationElapsedTime = 0f;
            }
            else
            {
                animator.Play("Stop");
                isRotating = false;
            }
        }
    }

    public void SetParameters(int _damage, float _critChance, float _rotationDuration, float _initialRotation, float _finalRotation, Transform _playerTransform, int _rotationAmount = 1, bool _followsPlayer = true)
    {
        rotationAmount = _rotationAmount;
        initialRotation = new Vector3(0f, 0f, _initialRotation);
        finalRotation = new Vector3(0f, 0f, _finalRotation);
        playerTransform = _playerTransform;
        followsPlayer = _followsPlayer;
        rotationDuration = _rotationDuration;

        // Knockback is fixed at 0 for every knife.
        skillDamageCollider.SetAttributes(_damage, 0f, _critChance, true);
        transform.eulerAngles = initialRotation;
        isRotating = true;

    }
}
