/*
 * Drives a player character in a Unity scene: it reads upgrade values from the level's Mission
 * component to set health, damage and cooldowns. Each frame it then advances timers, resolves
 * sword and combo hits against the mission's enemies, checks the mission's end condition and hands
 * movement and animation to PlayerMovement and PlayerAnimation. Attack, StrongAttack, Combo and
 * SpecialEffect start an action and set status and IsAttack, while Update applies the damage
 * later. The attack cooldown, strong-attack timer and combo charge are shared counters that gate
 * these entry points and the Can* properties.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerController : MonoBehaviour
{
    public GameStatusEnum gameStatus;

    /// <summary>
    /// Current action of the character; Update, DealDamage and ReceiveDamage branch on it.
    /// </summary>
    public PlayerGameStateEnum status;
    public float horizontal;
    public float vertical;
    public DirectionEnum Direction;
    public CharacterController controller;
    public PlayerAnimation anim;
    public PlayerMovement movement;
    public Mission mission;
    public Collision SwordHit;
    public GameObject SlimeEffect;
    public PlayerSword playerSword;
    public int MaximumHp;
    public int CurrentHp;
    /// <summary>
    /// True while an action is under way; it blocks movement, every attack and spell start, and it
    /// is also set on being hit and on death.
    /// </summary>
    public bool IsAttack;


    /// <summary>
    /// Variant number of the last normal, strong and combo attack; each raises that attack's
    /// damage, e.g. strong variant 3 adds 4 * 2 = 8.
    /// </summary>
    private int lastAttack;
    private int lastStrongAttack;
    private int lastComboAttack;
    /// <summary>
    /// Set once the combo's single damage pass has run, so later frames of the same combo deal
    /// nothing more.
    /// </summary>
    private bool isComboDamage;

    /// <summary>
    /// Seconds since the last attack started; compared with globalCooldown (1.4 s) for the next
    /// attack and with the combo damage delay.
    /// </summary>
    private float attackTimer;
    /// <summary>
    /// Charge toward a combo: +1 per normal swing and +2 per strong swing that hits, so five normal
    /// hits, or two strong and one normal, reach the 5 a combo needs.
    /// </summary>
    public int comboCharge;
    public float currentComboTimer;
    /// <summary>
    /// Enemies already hit by the current swing; a new list is made at each attack start so no
    /// enemy is hit twice per swing.
    /// </summary>
    List<BaseEnemy> damagedEnemies;
    public float comboTimer=10;
    private float globalCooldown = 1.4f;
    private float strongTimer = 12;
    int normalAttackDamage;
    int strongAttackDamage;
    int comboAttackDamage;
    float deadTimer;
    /// <summary>
    /// Threshold compared with a random roll to knock an enemy down; with no bonus it is 20.
    /// </summary>
    float chanceOnTheGround;
    float currentStrongTimer;
    /// <summary>
    /// Index of the spell waiting to be cast, or -1 when none is pending.
    /// </summary>
    int currentSpecialEffectIndex = -1;

    //audio
    AudioClip NinjaHit;
    AudioClip NinjaDead;
    AudioClip NinjaAttack;

    public int TotalPoints;

    void Start()
    {
        anim = new PlayerAnimation();
        anim.Prepare(animation, this);
        movement = new PlayerMovement();
        movement.Prepare(this);
        // Requires an object named LEVEL with a Mission component; every stat below reads
        // mission.playerData, so this must come first.
        mission = GameObject.Find("LEVEL").GetComponent<Mission>();
        mission.Prepare();



        // Reuses an existing CharacterController or adds one, so controller is not left null.
        if (gameObject.GetComponent<CharacterController>() == null)
        {
            controller = gameObject.AddComponent<CharacterController>();
        }
        else
        {
            controller = gameObject.GetComponent<CharacterController>();
        }

        gameStatus = GameStatusEnum.Game;
        status = PlayerGameStateEnum.Idle;
        Direction = DirectionEnum.Right;
        CurrentHp = 3 + mission.playerData.BonusHP;
        MaximumHp = 3 + mission.playerData.BonusHP;
        IsAttack = false;
        // Starting above the default strongTimer of 15 makes the strong attack ready at once; with
        // StrongTimeBonus 4 the wait becomes 15 - 2 = 13 s.
        currentStrongTimer =20;

        // 3 exceeds the 1.4 s cooldown, so the first attack is allowed immediately.
        attackTimer = 3;
        comboCharge = 0;
        chanceOnTheGround = 20 + mission.playerData.ChanceOnTheGround * 2;
        // Each bonus point scales differently: a bonus of 2 gives 12 normal, 21 strong and 14
        // combo damage.
        normalAttackDamage = 10 + mission.playerData.NormalAttackBonus * 1;
        strongAttackDamage = 15 + mission.playerData.StrongAttackBonus * 3;
        comboAttackDamage = 10 + mission.playerData.ComboAttackBonus * 2;
        strongTimer = 15- mission.playerData.StrongTimeBonus*0.5f;


        playerSword = GameObject.Find("SwordCollider").GetComponent<PlayerSword>();
        // The sword collider stays off until an attack turns it on in ResetAttackStats.
        playerSword.ChangeCollider(false);

        currentSpecialEffectIndex = -1;
        // Ends in StartMenu, so Update does nothing until gameStatus is set to Game from outside
        // this class.
        gameStatus = GameStatusEnum.StartMenu;
        mission.player = this;
        PlayerGUI p = gameObject.AddComponent<PlayerGUI>();
        p.Prepare();
        p.playerData = mission.playerData;

        NinjaHit = (AudioClip)Resources.Load("Audio/NinjaHit/Hit7");
        NinjaDead = (AudioClip)Resources.Load("Audio/NinjaDead/Dead3");
        NinjaAttack = (AudioClip)Resources.Load("Audio/SwordAttack/Sword8");
        if (Application.isEditor == false && !mission.playerData.IsPaid)
        {
            AdMobUnityPlugin.StartAds();
            DisplayAds();
        }
        // Scenes with build index 11 or above return here and get no SUN object.
        if (Application.loadedLevel >= 11)
            return;
        GameObject sun = (GameObject)Instantiate(Resources.Load("SUN"));
        sun.transform.rotation = Quaternion.Euler(new Vector3(30, 0, 0));
    }

    public void DisplayAds()
    {
        if (Application.isEditor == false && !mission.playerData.IsPaid)
        {
            // Screens narrower than 900 pixels get the smart banner, wider ones the leaderboard
            // size; both are placed top right.
            if (Screen.width < 900)
            {
                AdMobUnityPlugin.SetBanner("SMART_BANNER");
            }
            else
            {
                AdMobUnityPlugin.SetBanner("IAB_LEADERBOARD");
            }
            AdMobUnityPlugin.SetPosition("right", "top");
            AdMobUnityPlugin.ShowAds();
        }
    }

    public void HideAds()
    {
        if (Application.isEditor == false && !mission.playerData.IsPaid)
        {
            AdMobUnityPlugin.HideAds();
        }
    }

    void Update()
    {
        // Nothing runs outside the Game state, including the death timer below.
        if (gameStatus != GameStatusEnum.Game)
        {
            return;
        }
        // After death, 2.5 s pass before the mission is marked failed; the rest of the frame still
        // runs meanwhile.
        if (status == PlayerGameStateEnum.Dying)
        {
            deadTimer += Time.deltaTime;
            if (deadTimer > 2.5f)
            {
                gameStatus = GameStatusEnum.FailedMission;
            }

        }
        Timers();
        ComboChargeTimer();

        if (status == PlayerGameStateEnum.Combo)
        {
            DealComboDamage();
        }
        if (mission.CanContinue(transform.position.x))
        {
            mission.UpdateLevelPart(transform.position.x);
        }
        CheckEnd();

        // Sword damage is checked only while an action runs and a collision has been recorded
        // since the swing started.
        if (IsAttack)
        {
            if (SwordHit != null)
            {
                DealDamage();
            }

        }
        // When movement reports it handled the frame, the state animation is skipped.
        if (movement.Move())
        {
            return;
        }
        anim.PlayAnimation(status);

    }

    private void CheckEnd()
    {
        // KillEnemies finishes once no level part remains and the enemy list is empty; ReachEnd
        // finishes when the player's x reaches EndX. Either way gameStatus leaves Game, so Update
        // stops calling this.
        if (mission.mission.MissionEndType == MissionEndTypeEnum.KillEnemies)
        {
            if (mission.CurrentLevelPart == null && mission.CurrentEnemies.Count == 0)
            {
                DisplayAds();
                gameStatus = GameStatusEnum.EndMission;
            }
        }
        else if (mission.mission.MissionEndType == MissionEndTypeEnum.ReachEnd)
        {
            if (transform.position.x >= mission.mission.EndX)
            {
                DisplayAds();
                gameStatus = GameStatusEnum.EndMission;
            }
        }
    }

    private void ComboChargeTimer()
    {
        // The timer runs only while some charge exists; once it reaches comboTimer (10 s by
        // default) the charge drops to zero whatever its size. Hits in DealDamage and spell starts
        // reset the timer, so charge survives while the player keeps landing them.
        if (comboCharge > 0)
        {
            currentComboTimer += Time.deltaTime;
            if (comboCharge < 5 && currentComboTimer >= comboTimer)
            {
                comboCharge = 0;
            }
            else if (currentComboTimer >= comboTimer)
            {
                comboCharge = 0;
            }
        }
    }

    private void DealComboDamage()
    {
        if (isComboDamage) return;

        // Damage lands after a delay counted from the combo start, when ResetAttackStats zeroed
        // attackTimer: 0.5 s for combo 1, 1 s for combo 2.
        if (lastComboAttack == 1 && attackTimer >= 0.5f || lastComboAttack == 2 && attackTimer >= 1)
        {
            isComboDamage = true;
            // One pass hits every current enemy in combo range; with ComboAttackBonus 0, combo 2
            // deals 10 + 6 = 16.
            foreach (var enemy in mission.CurrentEnemies)
            {
                if (movement.IsInComboRange(enemy))
                {
                    bool isKilled=enemy.ReceiveDamage(comboAttackDamage+6*(lastComboAttack-1));
                    // Subtracting 10 from the roll makes knockdown likelier than in DealDamage:
                    // with chanceOnTheGround 20, any roll below 30 knocks down.
                    int r = GlobalSettings.GetRandom(100, 0) - 10;
                    if (!isKilled && chanceOnTheGround > r)
                    {
                        enemy.HitOnGround();
                    }
                    Vector3 position = enemy.transform.position;
                    position.y = 1;
                    if (mission.playerData.IsEffects)
                    {
                        Instantiate(SlimeEffect, position, Quaternion.Euler(new Vector3(0, 0, 0)));
                    }
                    GivePoints(enemy, isKilled);
                }
            }
        }
    }

    void GivePoints(BaseEnemy enemy, bool isKilled)
    {
        // Points are added only for a kill; hits that leave the enemy alive give nothing.
        if (isKilled)
        {
            TotalPoints += enemy.GivePoints();
        }
    }

    private void DealDamage()
    {
        // Combo damage comes from DealComboDamage instead, so sword collisions are ignored in that
        // state.
        if (status == PlayerGameStateEnum.Combo)
        {
            return;
        }
        BaseEnemy enemy;


        // If reading the collision throws, the hit is dropped.
        try
        {
            enemy = SwordHit.gameObject.GetComponent<BaseEnemy>();
        }
        catch
        {
            return;
        }

        if (enemy == null)
        {
            return;
        }
        if (damagedEnemies.Contains(enemy))
        {
            return;
        }
        if (!movement.IsInAttackRange(enemy))
        {
            return;
        }
        bool isKilled = false;
        // Reset before the per-swing cap check, so even a hit refused by the cap keeps the combo
        // charge alive.
        currentComboTimer = 0;
        switch (status)
        {
            case PlayerGameStateEnum.StrongAttack: 
                // EnemiesPerHit caps how many enemies one swing can hurt; only the first enemy of
                // a swing adds combo charge.
                if(damagedEnemies.Count>=mission.playerData.EnemiesPerHit)
                {
                    return;
                }
                if (damagedEnemies.Count == 0)
                {
                    comboCharge += 2; 
                }
                // A strong hit also pulls the enemy's attackTimer back by 0.75 s, not below zero.
                enemy.attackTimer -= 0.75f;
                if(enemy.attackTimer<0)
                {
                    enemy.attackTimer = 0;
                }
                isKilled = enemy.ReceiveDamage(strongAttackDamage + 4 * (lastStrongAttack - 1));
                // Knockdown happens when the roll is below chanceOnTheGround, e.g. below 20 with
                // no bonus.
                int r = (GlobalSettings.GetRandom(100, 0));
                if (!isKilled && chanceOnTheGround > r)
                {
                    enemy.HitOnGround();
                }
                break;
            case PlayerGameStateEnum.Attack:
                if(damagedEnemies.Count>=mission.playerData.EnemiesPerHit)
                {
                    return;
                }
                if (damagedEnemies.Count == 0)
                {
                    comboCharge += 1; 
                }
                // With no bonus, variant 3 deals 10 + 2 * 2 = 14.
                isKilled = enemy.ReceiveDamage(normalAttackDamage + 2 * (lastAttack - 1),false);
                break;
        }
        // In any other status the switch deals no damage, but the enemy is still recorded and may
        // still get the effect.
        if (mission.playerData.IsEffects)
        {
            // The effect spawns at the first contact point of the recorded collision.
            Instantiate(SlimeEffect, SwordHit.contacts[0].point, Quaternion.Euler(new Vector3(0, 0, 0)));
        }
        
        damagedEnemies.Add(enemy);
        GivePoints(enemy, isKilled);
    }

    public void Timers()
    {
        currentStrongTimer += Time.deltaTime;

        attackTimer += Time.deltaTime;

        // Every selected spell's castTimer keeps growing; the pending spell is cast once 0.15 s
        // have passed since SpecialEffect zeroed its timer, and CastEffect then clears the index
        // so it fires once.
        foreach (var effect in mission.playerData.SelectedEffects)
        {
            effect.SpecialEffect.castTimer += Time.deltaTime;
            if (effect.SpecialEffect.castTimer >= 0.15f && currentSpecialEffectIndex == effect.Index)
            {
                CastEffect();
            }
        }
    }


    public void ReceiveDamage(int damage)
    {
        CurrentHp -= damage;
        // Death disables the collider and sets IsAttack, which blocks movement and further
        // actions; Update then counts toward FailedMission.
        if (CurrentHp <= 0)
        {
            status = PlayerGameStateEnum.Dying;
            collider.enabled = false;
            IsAttack = true;
            if (mission.playerData.IsSound)
            {
                audio.PlayOneShot(NinjaDead);
            }
            // Only results 1 and 2 pick a death animation; any other value plays none.
            switch (GlobalSettings.GetRandom(2, 0))
            {
                case 1:
                    anim.PlayAction(AttackTypeEnum.Dead1);
                    break;
                case 2:
                    anim.PlayAction(AttackTypeEnum.Dead2);
                    break;
            }
            DisplayAds();
        }

        else if (status != PlayerGameStateEnum.StrongAttack && status != PlayerGameStateEnum.Combo)
        {
            // The hit reaction is skipped during a strong attack or combo, though health is still
            // lowered above.
            status = PlayerGameStateEnum.Hit;
            IsAttack = true;
            if (mission.playerData.IsSound)
            {
                audio.PlayOneShot(NinjaHit);
            }
            anim.PlayAction(AttackTypeEnum.HitFront);
        }

    }




    public void CastEffect()
    {
        // Uses the index stored by SpecialEffect; Timers calls this once that spell's delay has
        // passed.
        PlayerSelectedEffect e = mission.playerData.GetByIndex(currentSpecialEffectIndex);
        switch (e.SpecialEffect.CastType)
        {
            case CastTypeEnum.Projectile:
                GameObject projectile =(GameObject) Instantiate(e.SpecialEffect.Prefab);
                Vector3 spawnPosition = transform.position;
                spawnPosition.y = 1.5f;
                // Projectiles spawn 0.5 units ahead in the facing direction at height 1.5 and are
                // given that direction.
                switch(Direction)
                {
                    case DirectionEnum.Right:
                        spawnPosition.x += 0.5f;
                    break;
                    case DirectionEnum.Left:
                        spawnPosition.x -= 0.5f;
                    break;
                }
                
                projectile.transform.position = spawnPosition;
                BaseProjectile b = projectile.GetComponent<BaseProjectile>();
                b.Prepare();
                b.effect = e.SpecialEffect;
                b.Direction = Direction;
            break;
            case CastTypeEnum.AOE:
                // Area effects spawn at the player at height 1.5 and call DealDamage at once with
                // the mission attached.
                GameObject explosion = (GameObject)Instantiate(e.SpecialEffect.Prefab);
                Vector3 position = transform.position;
                position.y = 1.5f;
                explosion.transform.position = position;
                BaseExplosion ex = explosion.GetComponent<BaseExplosion>();
                ex.effect = e.SpecialEffect;
                ex.mission = mission;
                ex.DealDamage();
                break;
            case CastTypeEnum.Self:
                GameObject selfEffect = (GameObject)Instantiate(e.SpecialEffect.Prefab);
                selfEffect.transform.position = transform.position;
                // Self effects are parented to the player so they follow it.
                selfEffect.transform.parent = transform;
                BaseSelfEffect self = selfEffect.GetComponent<BaseSelfEffect>();
                self.player = this;
                self.effect = e.SpecialEffect;
                self.DoEffect();
                break;
        }
        currentSpecialEffectIndex = -1;
    }

    public void SpecialEffect(int index)
    {
        // Refused during any action, or when the slot has no spell or CanCast is false.
        if (IsAttack)
            return;
        PlayerSelectedEffect e = mission.playerData.GetByIndex(index);
        if (e.SpecialEffect == null || !e.SpecialEffect.CanCast)
            return;
        // Zeroing castTimer starts the 0.15 s delay tracked in Timers; the cast itself happens
        // there, not here.
        e.SpecialEffect.castTimer = 0f;
        currentComboTimer = 0;
        currentSpecialEffectIndex = index;
       
        status = PlayerGameStateEnum.Magic;
        anim.PlayAction(AttackTypeEnum.SpecialEffect);
    }

    public void Attack()
    {
        // attackTimer must reach globalCooldown, 1.4 s, since the last attack start.
        if (IsAttack || attackTimer < globalCooldown)
        {
            return;
        }
        attackTimer = 0;
        // The previous variant is passed in with the count of normal attacks; only variants 1 to 3
        // play an animation.
        lastAttack = GlobalSettings.GetRandom(mission.playerData.NormalAttack, lastAttack);
        switch (lastAttack)
        {
            case 1:
                anim.PlayAction(AttackTypeEnum.Attack1);
                break;
            case 2:
                anim.PlayAction(AttackTypeEnum.Attack2);
                break;
            case 3:
                anim.PlayAction(AttackTypeEnum.Attack3);
                break;
        }
        ResetAttackStats(PlayerGameStateEnum.Attack, false);
    }

    private void ResetAttackStats(PlayerGameStateEnum s,bool biggerCollider)
    {
        // Shared start of every attack: clears the last collision, restarts attackTimer and makes
        // a new damagedEnemies list so the coming swing can hit fresh enemies.
        SwordHit = null;
        attackTimer = 0;
        status = s;
        IsAttack = true;
        damagedEnemies = new List<BaseEnemy>();
        AudioClip clip=null;
        // A null clip is passed when sound is off.
        if (mission.playerData.IsSound)
        {
            clip = NinjaAttack;
        }
        playerSword.ChangeCollider(true, clip, true);
    }

    public void StrongAttack()
    {
        // A StrongAttack value of 0 disables it entirely.
        if (IsAttack||mission.playerData.StrongAttack==0)
        {
            return;
        }
        // Needs both the strong timer and the shared cooldown; starting it zeroes
        // currentStrongTimer.
        if (currentStrongTimer < strongTimer||attackTimer<globalCooldown)
        {
            return;
        }
        lastStrongAttack = GlobalSettings.GetRandom(mission.playerData.StrongAttack, lastStrongAttack);
        switch (lastStrongAttack)
        {
            case 1:
                anim.PlayAction(AttackTypeEnum.Strong1);
                break;
            case 2:
                anim.PlayAction(AttackTypeEnum.Strong2);
                break;
            case 3:
                anim.PlayAction(AttackTypeEnum.Strong3);
                break;
        }
        currentStrongTimer = 0;

        ResetAttackStats(PlayerGameStateEnum.StrongAttack, true);
    }

    public void Combo()
    {
        // Needs 5 charge and a nonzero Combo value; unlike Attack it does not check the cooldown,
        // though CanComboAttack does.
        if (IsAttack||comboCharge<5||mission.playerData.Combo==0)
        {
            return;
        }
        // Passes 0 rather than the last variant, unlike Attack and StrongAttack.
        lastComboAttack = GlobalSettings.GetRandom(mission.playerData.Combo, 0);
        switch (lastComboAttack)
        {
            case 1:
                anim.PlayAction(AttackTypeEnum.Combo1);
                break;
            case 2:
                anim.PlayAction(AttackTypeEnum.Combo2);
                break;
        }
        comboCharge = 0;
        // Clearing isComboDamage lets DealComboDamage run its single pass for this combo.
        isComboDamage = false;
        ResetAttackStats(PlayerGameStateEnum.Combo, true);
    }

    public bool CanMove
    {
        get
        {
            if (IsAttack)
                return false;
            return true;
        }
    }

    public bool CanNormalAttack
    {
        get
        {
            // Mirrors Attack's checks with a strict comparison, so at exactly 1.4 s this reports
            // false while Attack would proceed.
            if (attackTimer > globalCooldown&&!IsAttack )
            {
                return true;
            }
            return false;
        }
    }

    public bool CanStrongAttack
    {
        get
        {
            if(mission.playerData.StrongAttack==0||IsAttack)
            {
                return false;
            }
            if (attackTimer > globalCooldown && currentStrongTimer > strongTimer)
            {
                return true;
            }
            return false;
        }
    }
    public bool CanComboAttack
    {
        get
        {
            if(mission.playerData.Combo==0||IsAttack)
            {
                return false;
            }
            if (attackTimer > globalCooldown && comboCharge >= 5 )
            {
                return true;
            }
            return false;
        }
    }

    public bool CanFirstSpecialEffect
    {
        get
        {
            // Reads CanCast directly without checking IsAttack, which SpecialEffect also requires.
            return mission.playerData.FirstSpell.SpecialEffect.CanCast;

        }
    }
    public bool CanSecondSpecialEffect
    {
        get
        {
            return mission.playerData.SecondSpell.SpecialEffect.CanCast;

        }
    }
    public bool CanThirdSpecialEffect
    {
        get
        {
            return mission.playerData.ThirdSpell.SpecialEffect.CanCast;
        }
    }
    void OnDrawGizmosSelected()
    {
        // Draws two fixed world-space lines at height 2, one along z at x 0 and one along x at z
        // -6, whatever the player's position.
        Gizmos.color = Color.red;
        Vector3 start = new Vector3(0, 2, -10);
        Vector3 end = new Vector3(0, 2, 10);
        Gizmos.DrawLine(start, end);
        start = new Vector3(1000, 2, -6);
        end = new Vector3(0, 2, -6);
        Gizmos.DrawLine(start, end);
    }
}
