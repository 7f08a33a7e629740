/*
 * Moves the player from the horizontal and vertical input stored on PlayerController, and checks
 * enemy ranges. Prepare must be called with the player first, because every method reads that
 * reference. Move first turns the player and clamps input at the level bounds and at the point the
 * mission allows. It then picks a walk or strafe state, moves player.controller at 3 units per
 * second, clears the input and pins y to 0. Last, it plays the animation. The range checks compare
 * positions against the GlobalSettings attack constants, using strict bounds.
 */
using UnityEngine;

public class PlayerMovement
{
    private PlayerController player;

    public PlayerMovement()
    {

    }

    public void Prepare(PlayerController Player)
    {
        player = Player;
    }

    /// <summary>
    /// True when the player's z lies strictly within zAttackConstant of the enemy's z, on either
    /// side.
    /// </summary>
    private bool IsInZRange(BaseEnemy enemy)
    {
        if (player.transform.position.z < enemy.transform.position.z + GlobalSettings.zAttackConstant)
        {
            if (player.transform.position.z > enemy.transform.position.z - GlobalSettings.zAttackConstant)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The enemy must also be in front: facing Left, its x must lie between the player's x minus
    /// xAttackConstant and the player's x minus 0.5, and the mirror rule applies for Right. For
    /// example, with the player at x 10 facing Left, an enemy at 9.6 is too close to count.
    /// </summary>
    public bool IsInAttackRange(BaseEnemy enemy)
    {
        if (!IsInZRange(enemy))
            return false;
        
        // This dead zone means an enemy overlapping the player's x is not in attack range.
        float playerPosConst = 0.5f;
        // check the range for X position 
        if (player.Direction == DirectionEnum.Left)
        {
            if (player.transform.position.x - playerPosConst > enemy.transform.position.x)
            {
                if (player.transform.position.x - GlobalSettings.xAttackConstant < enemy.transform.position.x)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            if (player.transform.position.x + playerPosConst < enemy.transform.position.x)
            {
                if (player.transform.position.x + GlobalSettings.xAttackConstant > enemy.transform.position.x)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Direction-free box: within twice zAttackConstant in z and 1.2 times xAttackConstant in x, on
    /// either side.
    /// </summary>
    public bool IsInComboRange(BaseEnemy enemy)
    {
        // check the range for Z position 
        if (player.transform.position.z < enemy.transform.position.z + GlobalSettings.zAttackConstant * 2f)
        {
            if (player.transform.position.z > enemy.transform.position.z - GlobalSettings.zAttackConstant * 2f)
            {
                // check the range for X position 
                if (player.transform.position.x < enemy.transform.position.x + GlobalSettings.xAttackConstant * 1.2f)
                {
                    if (player.transform.position.x > enemy.transform.position.x - GlobalSettings.xAttackConstant * 1.2f)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Checks only x, on both sides, ignoring facing and z.
    /// </summary>
    public bool IsInAttackXRange(BaseEnemy enemy)
    {
        // check the range for X position 
        if (player.transform.position.x < enemy.transform.position.x + GlobalSettings.xAttackConstant)
        {
            if (player.transform.position.x > enemy.transform.position.x - GlobalSettings.xAttackConstant)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    public bool Move()
    {
        // With no input, only walk and strafe states fall back to Idle, so other states such as
        // attacks are left as they are.
        if (player.horizontal == 0 && player.vertical == 0)
        {
            SetIdle();
            return false;
        }

        // check if he can move
        if (!player.CanMove)
            return false;

        // turn the player around if he's going 
        bool isTurn = RotatePlayer();

        #region check normal xz bounds
        // The bounds keep x at or above 0 and z between -6 and 7. Only input of exactly -1 or 1 is
        // blocked. Turning already happened above, so pressing left at x 0 still turns the player
        // without moving it.
        if (player.transform.position.x <= 0 && player.horizontal == -1)
        {
            player.horizontal = 0;
        }

        if (player.transform.position.z >= 7 && player.vertical == 1)
        {
            player.vertical = 0;
        }

        if (player.transform.position.z <= -6 && player.vertical == -1)
        {
            player.vertical = 0;
        }
        #endregion

        #region check if went to the next mission
        // The mission gates rightward movement at the current x. When CanContinue returns false,
        // only x movement stops and vertical input still applies.
        if (player.horizontal == 1)
        {
            if (!player.mission.CanContinue(player.transform.position.x))
            {
                player.horizontal = 0;
            }
        }
        #endregion

        // Built after clamping, so a blocked axis adds nothing. A diagonal vector has a length of
        // about 1.41, so it covers more ground per frame than a straight move.
        var dir = new Vector3(player.horizontal, 0, player.vertical);

        #region depends on direction the player will have different animations
        // Vertical-only input picks a strafe, and horizontal input of ±1 overrides it with
        // WalkForward, including diagonals. If both axes were clamped to 0, nothing moves, but
        // Move still returns true and replays the current status.
        if (player.horizontal == 0 && player.vertical == 1)
        {
            player.status = PlayerGameStateEnum.StrafeRight;
        }

        if (player.horizontal == 0 && player.vertical == -1)
        {
            player.status = PlayerGameStateEnum.StrafeLeft;
        }

        if (player.horizontal == 1 || player.horizontal == -1)
        {
            player.status = PlayerGameStateEnum.WalkForward;
        }
        #endregion

        // move the character
        player.controller.Move(dir * 3f * Time.deltaTime);

        // no care if we're goint diagonal or straight
        // just make the horizontal = 0 and next time update will be repeted
        // for the current position
        player.horizontal = 0;
        // Input is used up by each call, so the player moves again only when new input is written
        // before the next call.
        player.vertical = 0;

        // Forces y back to 0 after the move so the player stays on the ground plane.
        var pos = player.transform.position;
        pos.y = 0;
        player.transform.position = pos;

        // isTurn tells the animation whether this call flipped the facing.
        player.anim.PlayAnimation(player.status, isTurn);
        return true;
    }

    /// <summary>
    /// Flips facing only on opposite input, rotating to 270 degrees around y for Left or 90 for
    /// Right and updating Direction. Returns true when it turned.
    /// </summary>
    private bool RotatePlayer()
    {
        if (player.Direction == DirectionEnum.Right && player.horizontal == -1)
        {
            player.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            player.Direction = DirectionEnum.Left;
            return true;
        }

        if (player.Direction == DirectionEnum.Left && player.horizontal == 1)
        {
            player.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            player.Direction = DirectionEnum.Right;
            return true;
        }

        return false;
    }

    public void SetIdle()
    {
        if (player.status == PlayerGameStateEnum.WalkBack ||
            player.status == PlayerGameStateEnum.WalkForward ||
            player.status == PlayerGameStateEnum.WalkLeft ||
            player.status == PlayerGameStateEnum.StrafeLeft ||
            player.status == PlayerGameStateEnum.StrafeRight)
        {
            player.status = PlayerGameStateEnum.Idle;
        }
    }
}
