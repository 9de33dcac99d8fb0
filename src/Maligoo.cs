using UnityEngine;

/// <summary>
/// Enemy with no attack that always moves, even while hurt or off screen.
/// </summary>
public class Maligoo : Enemy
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
}
