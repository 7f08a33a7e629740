/*
 * Plays a looping showcase of character animations. Start sets wrap modes and speeds for the
 * clips, and Update waits for the current clip to finish before cross-fading to the next. The
 * cycle runs idle1, action1, idle2, action5, idle3, action6, action4, idle3, then back to idle1.
 * The status field records which clip is being waited on.
 */
using UnityEngine;

public class NinjaIntro : MonoBehaviour
{

    private const string strafeLeft = "strafe_left";
    private const string walk = "walk";
    private const string straferight = "strafe_right";
    private const string walkback = "walk_back";
    private const string idle1 = "idle1";
    private const string idle2 = "idle2";
    private const string idle3 = "idle3";
    private const string attack1 = "action1";
    private const string attack2 = "action2";
    private const string attack3 = "action3";
    private const string attack4 = "action11";
    private const string attack5 = "action12";
    private const string strongAttack1 = "action5";
    private const string strongAttack2 = "action8";
    private const string strongAttack3 = "action9";
    private const string combo1 = "action4";
    private const string combo2 = "action6";
    private const string hitFront = "gethit_front";
    private const string death1 = "death1";
    private const string death2 = "death2";
    private const string specialEffect = "defend2";

    private Animation anim;
    private NinjaMoveIntroEnum status;
    
	/// <summary>
	/// Walk and strafe clips loop, and Once clips stop at their end so IsPlaying turns false, which
	/// is what advances Update. Death clips use ClampForever and hold their last frame. Speeds
	/// below 1 slow a clip: 0.5 plays at half speed and doubles its length.
	/// </summary>
	void Start ()
	{
        anim = animation;
        anim[walk].wrapMode = WrapMode.Loop;
        anim[straferight].wrapMode = WrapMode.Loop;
        anim[straferight].speed = 0.85f;
        anim[strafeLeft].wrapMode = WrapMode.Loop;
        anim[strafeLeft].speed = 0.85f;
        anim[walkback].wrapMode = WrapMode.Loop;
        anim[idle1].wrapMode = WrapMode.Once;
        anim[idle2].wrapMode = WrapMode.Once;
        anim[attack1].wrapMode = WrapMode.Once;
        anim[attack1].speed = 0.55555f;
        anim[attack2].wrapMode = WrapMode.Once;
        anim[attack2].speed = 0.555555f;
        anim[attack3].wrapMode = WrapMode.Once;
        anim[attack3].speed = 0.740f;
        anim[attack4].wrapMode = WrapMode.Once;
        anim[attack4].speed = 0.740f;
        anim[attack5].wrapMode = WrapMode.Once;
        anim[attack5].speed = 0.740f;
        anim[strongAttack1].wrapMode = WrapMode.Once;
        anim[strongAttack1].speed = 1f;
        anim[strongAttack2].wrapMode = WrapMode.Once;
        anim[strongAttack2].speed = 0.5f;
        anim[strongAttack3].wrapMode = WrapMode.Once;
        anim[strongAttack3].speed = 0.5f;
        anim[combo1].wrapMode = WrapMode.Once;
        anim[combo1].speed = 0.5f;
        anim[combo2].wrapMode = WrapMode.Once;
        anim[combo2].speed = 1.0f;
        anim[death1].wrapMode = WrapMode.ClampForever;
        anim[death2].wrapMode = WrapMode.ClampForever;
        // Starts on idle1, the clip the Idle11 case waits on.
        anim.Play(idle1);
	}

	/// <summary>
	/// Each case polls whether its awaited clip is still playing; once it stops, status moves on
	/// and the next clip cross-fades in. State names do not match the clips: Attack2 waits on a
	/// strong attack, Attack3 on combo2, and Idle21 on combo1.
	/// </summary>
	void Update ()
	{
	    switch (status)
	    {
            case NinjaMoveIntroEnum.Idle11:
                {
                    if (!anim.IsPlaying(idle1))
                    {
                        status = NinjaMoveIntroEnum.Attack1;
                        anim.CrossFade(attack1);
                    }
                    break;
                }
            case NinjaMoveIntroEnum.Attack1:
                {
                    if (!anim.IsPlaying(attack1))
                    {
                        status = NinjaMoveIntroEnum.Idle12;
                        anim.CrossFade(idle2);
                    }
                    break;
                }
            case NinjaMoveIntroEnum.Idle12:
                {
                    if (!anim.IsPlaying(idle2))
                    {
                        status = NinjaMoveIntroEnum.Attack2;
                        anim.CrossFade(strongAttack1);
                    }
                    break;
                }
            case NinjaMoveIntroEnum.Attack2:
                {
                    if (!anim.IsPlaying(strongAttack1))
                    {
                        status = NinjaMoveIntroEnum.Idle31;
                        anim.CrossFade(idle3);
                    }
                    break;
                }
            case NinjaMoveIntroEnum.Idle31:
                {
                    if (!anim.IsPlaying(idle3))
                    {
                        status = NinjaMoveIntroEnum.Attack3;
                        anim.CrossFade(combo2);
                    }
                    break;
                }
            case NinjaMoveIntroEnum.Attack3:
                {
                    if (!anim.IsPlaying(combo2))
                    {
                        status = NinjaMoveIntroEnum.Idle21;
                        anim.CrossFade(combo1);
                    }
                    break;
                }
            case NinjaMoveIntroEnum.Idle21:
                {
                    if (!anim.IsPlaying(combo1))
                    {
                        status = NinjaMoveIntroEnum.Idle32;
                        anim.CrossFade(idle3);
                    }
                    break;
                }
            case NinjaMoveIntroEnum.Idle32:
                {
                    if (!anim.IsPlaying(idle3))
                    {
                        // Returning to Idle11 repeats the sequence without end.
                        status = NinjaMoveIntroEnum.Idle11;
                        anim.CrossFade(idle1);
                    }
                    break;
                }
	    }
	}
}
