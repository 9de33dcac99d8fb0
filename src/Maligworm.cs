using UnityEngine;

/// <summary>
/// Enemy that always moves and never collides with other enemies.
/// </summary>
public class Maligworm : Enemy
{
    private void Awake() {
        InitializeEnemy();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();
        CheckOffScreenStatus();
    }

    private void FixedUpdate() {
        enemyMovement.Move();
    }

    // This enemy does not collide with other enemies
    public override void ToggleCrowdCollision(bool isActive)
    {
    }
}
