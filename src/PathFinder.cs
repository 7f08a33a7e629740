using UnityEngine;

/// <summary>
/// Walks its enemy toward the point last given to GoTo, on x and z, at the enemy's MovementSpeed,
/// while the game is played and the enemy is in its Walk state; it stops at the point.
/// </summary>
public class PathFinder : MonoBehaviour
{
    public BaseEnemy enemy;
    private Vector3 target;
    private bool hasTarget;

    public void GoTo(Vector3 point)
    {
        target = point;
        hasTarget = true;
    }

    void Update()
    {
        if (!hasTarget || enemy.mission.player.gameStatus != GameStatusEnum.Game || enemy.status != EnemyStateEnum.Walk)
            return;

        Vector3 offset = target - transform.position;
        offset.y = 0;
        float step = enemy.MovementSpeed * Time.deltaTime;
        if (offset.magnitude > step)
            offset = offset * (step / offset.magnitude);

        if (enemy.controller != null)
            enemy.controller.Move(offset);
        else
            transform.position = transform.position + offset;
    }
}
