/*
 * Drives a player's Unity Animation component from game state. Prepare stores the component and
 * the player controller and sets wrap modes and playback speeds per clip, so it must run before
 * any other method. PlayAction picks the clip for an attack, hit, death or effect type, remembers
 * it as the current action, raises the player's attack flag and plays it. PlayAnimation is then
 * called with the player's state; for action states it waits until that stored clip stops, then
 * clears the flag and returns the player to idle. For idle states it steps through a chain of idle
 * clips and writes the next state back onto the player.
 */
using UnityEngine;

public class PlayerAnimation
{
    #region Moves const animation
    /// <summary>
    /// Movement clip names. Every method looks clips up by these strings, so they must match clip
    /// names on the Animation component.
    /// </summary>
    private const string strafeLeft = "strafe_left";
    private const string walk = "walk";
    private const string straferight = "strafe_right";
    private const string walkback = "walk_back";

    /// <summary>
    /// Idle animation
    /// </summary>
    private const string idle1 = "idle1";

    /// <summary>
    /// Idle animation
    /// </summary>
    private const string idle2 = "idle2";

    /// <summary>
    /// Idle animation
    /// </summary>
    private const string idle3 = "idle3";

    #endregion

    #region Battle const animation
    /// <summary>
    /// Attack animation
    /// </summary>
    private const string attack1 = "action1";

    /// <summary>
    /// Attack animation
    /// </summary>
    private const string attack2 = "action2";

    /// <summary>
    /// Attack animation
    /// </summary>
    private const string attack3 = "action3";

    /// <summary>
    /// Strong Attack animation
    /// </summary>
    private const string strongAttack1 = "action5";

    /// <summary>
    /// Strong Attack animation
    /// </summary>
    private const string strongAttack2 = "action11";

    /// <summary>
    /// Strong Attack animation
    /// </summary>
    private const string strongAttack3 = "action12";

    /// <summary>
    /// Special combo Attack animation
    /// </summary>
    private const string combo1 = "action4";

    /// <summary>
    /// Special combo Attack animation
    /// </summary>
    private const string combo2 = "action6";

    /// <summary>
    /// Player hit animation
    /// </summary>
    private const string hitFront = "gethit_front";

    /// <summary>
    /// Player dead animation
    /// </summary>
    private const string death1 = "death1";

    /// <summary>
    /// Player dead animation
    /// </summary>
    private const string death2 = "death2";

    /// <summary>
    /// Cast special effect to enemy animation
    /// </summary>
    private const string specialEffect = "defend2";

    #endregion

    //attack 1 = action1
    //attack 2 = action2
    //attack 3 = action3
    //special attack 1 = action5
    //special attack 2 = action11
    //special attack 3 = action12
    //combo 1 = action4
    //combo  2 = action6

    /// <summary>
    /// The player animation
    /// </summary>
    private UnityEngine.Animation playerAnimation;

    /// <summary>
    /// The player controller
    /// </summary>
    private PlayerController player;

    /// <summary>
    /// Current attack animation (can be normal attack or special attack)
    /// </summary>
    private string currentAttackAnimation;

    #region Public methods
    /// <summary>
    /// Prepares the animation
    /// </summary>
    /// <param name="animation">Animation</param>
    /// <param name="Player">Player controller</param>
    public void Prepare(UnityEngine.Animation animation, PlayerController Player)
    {
        // Both references are kept for later calls. Every other method dereferences them, so
        // Prepare has to run first.
        this.playerAnimation = animation;
        this.player = Player;

        //Move
        this.playerAnimation[walk].wrapMode = WrapMode.Loop;

        // Speed 0.85 plays the strafe clips at 85 percent of their rate, so a one-second clip
        // takes about 1.18 seconds.
        this.playerAnimation[straferight].wrapMode = WrapMode.Loop;
        this.playerAnimation[straferight].speed = 0.85f;

        this.playerAnimation[strafeLeft].wrapMode = WrapMode.Loop;
        this.playerAnimation[strafeLeft].speed = 0.85f;

        this.playerAnimation[walkback].wrapMode = WrapMode.Loop;

        //Idle
        this.playerAnimation[idle1].wrapMode = WrapMode.Once;
        // Once makes the idle clips stop at their end, so IsPlaying turns false and PlayAnimation
        // can move on to the next idle step.
        this.playerAnimation[idle2].wrapMode = WrapMode.Once;

        //Combat
        this.playerAnimation[attack1].wrapMode = WrapMode.Once;
        // Action clips use Once for the same reason: PlayAnimation treats IsPlaying turning false
        // as the end of the action. At speed 0.55555 a one-second attack clip lasts about 1.8
        // seconds.
        this.playerAnimation[attack1].speed = 0.55555f;

        this.playerAnimation[attack2].wrapMode = WrapMode.Once;
        this.playerAnimation[attack2].speed = 0.555555f;

        this.playerAnimation[attack3].wrapMode = WrapMode.Once;
        this.playerAnimation[attack3].speed = 0.74f;

        this.playerAnimation[strongAttack1].wrapMode = WrapMode.Once;
        this.playerAnimation[strongAttack1].speed = 1f;

        // Speed 1 is the clip's own rate. Half speed here and on strongAttack3 and combo1 doubles
        // those clips' length.
        this.playerAnimation[strongAttack2].wrapMode = WrapMode.Once;
        this.playerAnimation[strongAttack2].speed = 0.5f;

        this.playerAnimation[strongAttack3].wrapMode = WrapMode.Once;
        this.playerAnimation[strongAttack3].speed = 0.5f;

        this.playerAnimation[combo1].wrapMode = WrapMode.Once;
        this.playerAnimation[combo1].speed = 0.5f;

        this.playerAnimation[combo2].wrapMode = WrapMode.Once;
        this.playerAnimation[combo2].speed = 1f;

        // ClampForever holds the death clips on their last frame instead of letting them end and
        // reset.
        this.playerAnimation[death1].wrapMode = WrapMode.ClampForever;
        this.playerAnimation[death2].wrapMode = WrapMode.ClampForever;
    }

    /// <summary>
    /// Plays the animation
    /// </summary>
    /// <param name="status">Player status</param>
    public void PlayAnimation(PlayerGameStateEnum status)
    {
        // Passes false, so this overload only starts movement clips and never stops them.
        this.PlayAnimation(status, false);
    }

    /// <summary>
    /// Plays the animation
    /// </summary>
    /// <param name="status">Player status</param>
    /// <param name="changeWalkDirection">True if should change move status, otherwise false</param>
    public void PlayAnimation(PlayerGameStateEnum status, bool changeWalkDirection)
    {
        // Meant to be called repeatedly. Each case starts a clip only when it is not already
        // playing, so repeated calls leave a running clip alone.
        switch (status)
        {
            //Move
            case PlayerGameStateEnum.StrafeLeft:
                {
                    // With changeWalkDirection true, a running strafe clip is stopped, and a clip
                    // that is not running is started just as with false. With false, a clip that
                    // is already playing is left untouched.
                    if (changeWalkDirection && this.playerAnimation.IsPlaying(strafeLeft))
                    {
                        this.playerAnimation.Stop(strafeLeft);
                    }
                    else if (!this.playerAnimation.IsPlaying(strafeLeft))
                    {
                        this.playerAnimation.Play(strafeLeft);
                    }
                }
                break;
            case PlayerGameStateEnum.StrafeRight:
                {
                    if (changeWalkDirection && this.playerAnimation.IsPlaying(straferight))
                    {
                        this.playerAnimation.Stop(straferight);
                    }
                    else if (!this.playerAnimation.IsPlaying(straferight))
                    {
                        this.playerAnimation.Play(straferight);
                    }
                }
                break;
            case PlayerGameStateEnum.WalkForward:
            // WalkLeft shares the forward walk clip; no separate clip is used for it.
            case PlayerGameStateEnum.WalkLeft:
                {
                    if (changeWalkDirection && this.playerAnimation.IsPlaying(walk))
                    {
                        this.playerAnimation.Stop(walk);
                    }
                    else if (!this.playerAnimation.IsPlaying(walk))
                    {
                        this.playerAnimation.Play(walk);
                    }
                }
                break;
            case PlayerGameStateEnum.WalkBack:
                {
                    // Walking back blends into the walkback clip with CrossFade. The flag
                    // changeWalkDirection has no effect in this case.
                    if (!this.playerAnimation.IsPlaying(walkback))
                    {
                        this.playerAnimation.CrossFade(walkback);
                    }
                }
                break;

            //Idle
            case PlayerGameStateEnum.Idle3:
                {
                    // This is the last idle step: once idle3 has finished, the cycle restarts with
                    // idle1. StartIdle sets the status to Idle3, but the assignment below replaces
                    // it with Idle, so the next call follows the Idle case.
                    if (!this.playerAnimation.IsPlaying(idle3))
                    {
                        this.StartIdle();

                        //Update player status
                        this.player.status = PlayerGameStateEnum.Idle;
                    }
                }
                break;
            case PlayerGameStateEnum.Idle2:
                {
                    // When idle2 has finished, blend into idle3 and advance the player to Idle3,
                    // so the next call waits for idle3 instead.
                    if (!this.playerAnimation.IsPlaying(idle2))
                    {
                        this.playerAnimation.CrossFade(idle3);

                        //Update player status
                        this.player.status = PlayerGameStateEnum.Idle3;
                    }
                }
                break;
            case PlayerGameStateEnum.Idle:
                {
                    // The Idle case only keeps idle1 running; nothing in this class moves the
                    // state on to Idle2.
                    if (!this.playerAnimation.IsPlaying(idle1))
                    {
                        this.playerAnimation.CrossFade(idle1);
                    }
                }
                break;

            //Combat
            case PlayerGameStateEnum.Dying:
                {
                    // Dying waits on whichever clip PlayAction last stored, normally a death clip.
                    // When that clip stops, the attack flag is cleared, the status goes to Idle
                    // and the mission is marked failed.
                    if (!this.playerAnimation.IsPlaying(currentAttackAnimation))
                    {
                        this.player.IsAttack = false;

                        //Update player status
                        this.player.status = PlayerGameStateEnum.Idle;

                        this.player.gameStatus = GameStatusEnum.FailedMission;
                    }
                }
                break;
            // Every action state, including Hit and Magic, finishes the same way. The check reads
            // only currentAttackAnimation, not which status was passed in.
            case PlayerGameStateEnum.Attack:
            case PlayerGameStateEnum.StrongAttack:
            case PlayerGameStateEnum.Magic:
            case PlayerGameStateEnum.Combo:
            case PlayerGameStateEnum.Hit:
                {
                    //Checking for finished the attack
                    if (!this.playerAnimation.IsPlaying(currentAttackAnimation))
                    {
                        // The current action has ended: clearing the flag allows the next action
                        // to start.
                        this.player.IsAttack = false;

                        //Update player status
                        this.player.status = PlayerGameStateEnum.Idle;

                        //Change collider to small size
                        this.player.playerSword.ChangeCollider(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Plays battle animation
    /// </summary>
    /// <param name="attackType"></param>
    public void PlayAction(AttackTypeEnum attackType)
    {
        // Each attack type maps to one clip name. A value with no matching case leaves
        // currentAttackAnimation unchanged, so the clip from the previous call is passed to Play
        // below.
        switch (attackType)
        {
            case AttackTypeEnum.Attack1:
                {
                    currentAttackAnimation = attack1;
                }
                break;
            case AttackTypeEnum.Attack2:
                {
                    currentAttackAnimation = attack2;
                }
                break;
            case AttackTypeEnum.Attack3:
                {
                    currentAttackAnimation = attack3;
                }
                break;
            case AttackTypeEnum.Combo1:
                {
                    currentAttackAnimation = combo1;
                }
                break;
            case AttackTypeEnum.Combo2:
                {
                    currentAttackAnimation = combo2;
                }
                break;
            case AttackTypeEnum.Strong1:
                {
                    currentAttackAnimation = strongAttack1;
                }
                break;
            case AttackTypeEnum.Strong2:
                {
                    currentAttackAnimation = strongAttack2;
                }
                break;
            case AttackTypeEnum.Strong3:
                {
                    currentAttackAnimation = strongAttack3;
                }
                break;
            // Hit, death and effect types take the same path as attacks, so PlayAnimation later
            // waits on them the same way.
            case AttackTypeEnum.HitFront:
                {
                    currentAttackAnimation = hitFront;
                }
                break;
            case AttackTypeEnum.Dead1:
                {
                    currentAttackAnimation = death1;
                }
                break;
            case AttackTypeEnum.Dead2:
                {
                    currentAttackAnimation = death2;
                }
                break;
            case AttackTypeEnum.SpecialEffect:
                {
                    currentAttackAnimation = specialEffect;
                }
                break;
        }

        // The flag is raised here and lowered by PlayAnimation once this clip stops. The name
        // stored above is what that check reads.
        this.player.IsAttack = true;
        this.playerAnimation.Play(currentAttackAnimation);
    }

    /// <summary>
    /// Starting idle
    /// </summary>
    public void StartIdle()
    {
        // Play starts idle1 at once instead of blending into it. Setting Idle3 means a following
        // PlayAnimation call enters the Idle3 case, and while idle3 is not playing, that case
        // calls StartIdle again and then sets Idle.
        this.playerAnimation.Play(idle1);

        //Update player status
        this.player.status = PlayerGameStateEnum.Idle3;
    }
    #endregion
}
