/*
 * Holds the state of the current level's mission. Prepare loads the player record, the mission
 * whose BuildID matches the loaded scene, that mission's campaign, and the zombie textures,
 * prefabs, effects and sounds. During play, the player's x position is passed to CanContinue and
 * UpdateLevelPart to gate progress through the mission's level parts. Enemies are tracked in
 * CurrentEnemies through AddEnemy and RemoveEnemy, and DetermineFlankingPosition reads that same
 * list to give each enemy a free slot around the player. CalculateMissionEnd awards points and
 * first-clear unlocks, then saves the player. Prepare has to run before the rest, because the
 * other methods read the mission and playerData it assigns.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission : MonoBehaviour {

    [HideInInspector]
    public PlayerInformation playerData;
    [HideInInspector]
    public MissionXML mission;
    [HideInInspector] 
    public CampaignXML campaign; 
    public bool IsCompleted;
    /// <summary>
    /// Living enemies of the level, used for leave conditions, collision ignoring and flanking slot
    /// checks.
    /// </summary>
    public List<BaseEnemy> CurrentEnemies;
    public LevelPart CurrentLevelPart;
    public PlayerController player;
    /// <summary>
    /// Index into mission.Parts for CurrentLevelPart; Prepare resets it to 0 and UpdateLevelPart
    /// moves it forward.
    /// </summary>
    private int levelPartIndex;
    public int ID;
    public List<Texture2D> ZombieVariations;
    public List<GameObject> Zombies;
    public GameObject ZombieAcidBall;
    public Texture2D RangeTexture;
    public Texture LeaderZombieTexture;
    public GameObject ClawEffect;
    public AudioClip RiseSound;
    public AudioClip AttackSound;
    public AudioClip HitSound;

    //na pocetku ucitavanja prethodno se odrade i neke pripreme
    public void Prepare()
    {
        // The scan keeps the last stored mission whose BuildID equals the loaded scene index.
        playerData = PlayerInformation.Load();
        List<MissionXML> missions = Storage.Load<MissionXML>(new MissionXML());
        foreach(MissionXML m in missions)
        {
            if (m.BuildID == Application.loadedLevel)
            {
                mission = m;
            }
        }
        //inicijalizacija misija, pobjeda ili nije pobjeda?
        campaign = Storage.LoadById<CampaignXML>(mission.CampaignID, new CampaignXML());
        // A stored PlayerMission with a positive MissionID marks this mission as already cleared.
        PlayerMission pm = playerData.GetMission(mission.ID);
        if(pm != null && pm.MissionID > 0)
        {
            IsCompleted = true;
        }

        // Starts at the first level part. With no parts, this step does not assign
        // CurrentLevelPart, and CanContinue treats a null part as open passage.
        levelPartIndex = 0;
        if (mission.Parts.Count > 0)
        {
            CurrentLevelPart = mission.Parts[levelPartIndex];
        }
        // Seeds the list with every BaseEnemy already present, found by scanning all scene objects
        // through the GameObjects property.
        CurrentEnemies = new List<BaseEnemy>();
        foreach (GameObject go in GameObjects)
        {
            BaseEnemy enemy = go.GetComponent<BaseEnemy>();
            if(enemy != null)
            {
                CurrentEnemies.Add(enemy);
            }
        }
        
        ZombieTextures();
       
        LoadZombies();
        LoadSpecialEffects();


        // Objects tagged BACKGROUND are destroyed when the player's IsBackGround flag is false.
        if (!playerData.IsBackGround)
        {
            var backgrounds = GameObject.FindGameObjectsWithTag("BACKGROUND");
            for (int i = 0; i < backgrounds.Length; i++)
            {
                Destroy(backgrounds[i]);
            }
        }

        ZombieAcidBall = (GameObject) Resources.Load("SpecialEffects/acidBallBase");
        ClawEffect = (GameObject)Resources.Load("Effects/clawBase");
        LoadSounds();
    }

    private void LoadSounds()
    {
        // Each sound picks one numbered clip by appending GlobalSettings.GetRandom's result to the
        // resource path, called with 6, 6 and 10.
        RiseSound = (AudioClip)Resources.Load("Audio/ZombieRise/zombie_growl_" + GlobalSettings.GetRandom(6));
        AttackSound = (AudioClip)Resources.Load("Audio/ZombieAttack/zombie_attack_" + GlobalSettings.GetRandom(6));
        HitSound = (AudioClip)Resources.Load("Audio/ZombieHit/zombie_hurt_" + GlobalSettings.GetRandom(10));
    }

    private void LoadSpecialEffects()
    {
        // When the player owns effects but has no slot and nothing selected, this grants slot 1,
        // selects the first owned effect at index 0, and saves.
        if (playerData.Effects.Count > 0 && playerData.SpecialEffectSlot == 0 && playerData.SelectedEffects.Count == 0)
        {
            playerData.SpecialEffectSlot = 1;
            if (playerData.SelectedEffects.Count == 0)
            {
                var pse = new PlayerSelectedEffect();
                pse.Index = 0;
                pse.SpecialEffectID = playerData.Effects[0].SpecialEffectID;
               
                playerData.SelectedEffects.Add(pse);
                playerData.Save();
            }
        }
        
        // Each selected effect is matched by ID against the stored definitions, which then get
        // their icon, prefab, castTimer 200 and rank scaling: CurrentDamage = Rank*DamageIncrement
        // + Damage and CurrentTimer = Timer - RankTimer*5. For example, Rank 2 with increment 10
        // and base 30 gives 50, and RankTimer 3 with Timer 60 gives 45.
        if (playerData.SpecialEffectSlot > 0)
        {
            var slist = Storage.Load<SpecialEffectXML>(new SpecialEffectXML());
            foreach (var sel in playerData.SelectedEffects)
            {
                foreach (var se in slist)
                {
                    if (se.ID == sel.SpecialEffectID)
                    {
                        se.LoadIcon();
                        se.LoadPrefab();
                        se.castTimer = 200;
                        foreach (var ef in playerData.Effects)
                        {
                            if (ef.SpecialEffectID == se.ID)
                            {
                                se.CurrentDamage = ef.Rank*se.DamageIncrement + se.Damage;
                                se.CurrentTimer = se.Timer - ef.RankTimer*5;
                            }
                        }
                        sel.SpecialEffect = se;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds Zombies with three enemy prefabs in this order: fat, strong, tall.
    /// </summary>
    private void LoadZombies()
    {
        Zombies = new List<GameObject>();
        Zombies.Add((GameObject)Resources.Load("Enemies/zombie_fat"));
        Zombies.Add((GameObject)Resources.Load("Enemies/zombie_strong"));
        Zombies.Add((GameObject)Resources.Load("Enemies/zombieTall"));
        
    }

    /// <summary>
    /// Loads three consecutive zombie textures starting at the scene index. Scene 5 loads zombie5,
    /// zombie6 and zombie7. From scene 21 on, the start drops to 19, so the highest loaded is
    /// zombie21. zombie22 and zombie21 are also kept as the ranged and leader textures.
    /// </summary>
    private void ZombieTextures()
    {
        ZombieVariations = new List<Texture2D>();
        
        int listIndex = Application.loadedLevel;

        if (listIndex >= 21)
        {
            listIndex = 19;
        }

        ZombieVariations.Add((Texture2D)Resources.Load("Enemies/ZombieTextures/zombie" + listIndex));
        listIndex++;
        ZombieVariations.Add((Texture2D)Resources.Load("Enemies/ZombieTextures/zombie" + listIndex));
        listIndex++;
        ZombieVariations.Add((Texture2D)Resources.Load("Enemies/ZombieTextures/zombie" + listIndex));
        
        RangeTexture = (Texture2D) Resources.Load("Enemies/ZombieTextures/zombie22");
        LeaderZombieTexture = (Texture2D)Resources.Load("Enemies/ZombieTextures/zombie21");

    }

    /// <summary>
    /// Duplicates return early. After adding, every pair of living enemies whose colliders are both
    /// enabled gets physics collisions ignored, so enemies pass through each other. The double loop
    /// is quadratic in list size and reapplies pairs already ignored.
    /// </summary>
    public void AddEnemy(BaseEnemy enemy)
    {
        if (CurrentEnemies.Contains(enemy))
            return;
        CurrentEnemies.Add(enemy);
        foreach (var e in CurrentEnemies)
        {
            foreach (var e2 in CurrentEnemies)
            {
                if (e == e2 || e2.CurrentHp <= 0 || e.CurrentHp <= 0)
                    continue;

                if (e.collider.enabled && e2.collider.enabled)
                {
                    Physics.IgnoreCollision(e.collider, e2.collider);
                }
                
            }
            
        }
    }

    /// <summary>
    /// Removal lowers the count that CanContinue compares against the leave condition.
    /// </summary>
    public void RemoveEnemy(BaseEnemy enemy)
    {
        CurrentEnemies.Remove(enemy);
    }

    /// <summary>
    /// Passage is open when there is no current part or while the player is left of its
    /// StopSequenceXPos. Past that point, the leave condition caps the enemies that may remain:
    /// KillAllEnemies allows 0, OneEnemy 1, TwoEnemy 2, ThreeEnemy 3. For example, TwoEnemy with 3
    /// enemies returns false. Any other condition returns true.
    /// </summary>
    public bool CanContinue(float playerX)
    {
        if (CurrentLevelPart == null)
            return true;

        if (CurrentLevelPart != null && playerX < CurrentLevelPart.StopSequenceXPos)
            return true;

        switch(CurrentLevelPart.LeaveCondition)
        {
            case LeaveConditionEnum.KillAllEnemies:
                if (CurrentEnemies.Count > 0)
                    return false;
                break;
            case LeaveConditionEnum.OneEnemy:
                if (CurrentEnemies.Count > 1)
                    return false;
                break;
            case LeaveConditionEnum.TwoEnemy:
                if (CurrentEnemies.Count > 2)
                    return false;
                break;
            case LeaveConditionEnum.ThreeEnemy:
                if (CurrentEnemies.Count > 3)
                    return false;
                break;
        }
        return true;
    }

    /// <summary>
    /// Advances once playerX reaches the current part's stop position. With no current part, each
    /// call still raises the index. Past the last part, CurrentLevelPart becomes null, which
    /// CanContinue treats as open.
    /// </summary>
    public void UpdateLevelPart(float playerX)
    {
        if (CurrentLevelPart != null && playerX < CurrentLevelPart.StopSequenceXPos)
            return;

        CurrentLevelPart = null;
        levelPartIndex++;
        if (levelPartIndex < mission.Parts.Count && mission.Parts[levelPartIndex] != null)
        {
            CurrentLevelPart = mission.Parts[levelPartIndex];
        }
    }

    /// <summary>
    /// Searches every GameObject in the scene on each read.
    /// </summary>
    public GameObject[] GameObjects
    {
        get
        {
            return FindObjectsOfType(typeof(GameObject)) as GameObject[];
        }
    }

    /// <summary>
    /// Points are mission.ID*50 plus the player's TotalPoints; mission 4 with 300 run points gives
    /// 500, added to playerData.Points. An existing record gets Victories raised. On a first clear
    /// (no record, or MissionID 0), a record is added, the mission's card is granted if not already
    /// owned, each unlock flag raises its player stat by one, and IsVictory is set. The player is
    /// saved before returning.
    /// </summary>
    public PlayerReward CalculateMissionEnd()
    {
        var reward = new PlayerReward();
        int points = mission.ID * 50;
        var pm = playerData.GetMission(mission.ID);
        if (pm != null)
            pm.Victories++;
        //ako misija nije ranije odradjena onda se novcic nagradjuje
        if (pm == null || pm.MissionID == 0)
        {
            reward.IsFirstRun = true;
            pm = new PlayerMission();
            pm.MissionID = mission.ID;
            playerData.Missions.Add(pm);
            if (mission.IsSpecialEffect && !playerData.IsThisCard(mission.SpecialEffectID))
            {
                var se = new PlayerSpecialEffect();
                se.SpecialEffectID = mission.SpecialEffectID;
                se.Rank = 0;
                se.RankTimer = 0;
                playerData.Effects.Add(se);
            }
            if (mission.IsCombo)
            {
                playerData.Combo++;
            }
            if (mission.IsNormalAttack)
            {
                playerData.NormalAttack++;
            }
            if (mission.IsStrongAttack)
            {
                playerData.StrongAttack++;
            }
            if (mission.IsEnemiesPerHit)
            {
                playerData.EnemiesPerHit++;
            }
            if (mission.IsSpecialEffectSlot)
            {
                playerData.SpecialEffectSlot++;
            }
            reward.IsVictory = true;
        }
        points += player.TotalPoints;
        reward.Reward = points;
        playerData.Points += points;

        playerData.Save();

        return reward;
    }

    /// <summary>
    /// Editor gizmo that reloads the mission by ID and draws a red line at EndX, one line per level
    /// part at StopSequenceXPos, and two long lines along x at z 7 and z -6. It is skipped when ID
    /// is 0.
    /// </summary>
    void OnDrawGizmos()
    {
        if (ID == 0)
            return;

        var mission = Storage.LoadById<MissionXML>(ID, new MissionXML());
        Gizmos.color = Color.red;
        Vector3 v1 = new Vector3(mission.EndX, 2, -10);
        Vector3 v2 = new Vector3(mission.EndX, 2,10);
        Gizmos.DrawLine(v1,v2);

        foreach (var lp in mission.Parts)
        {
            v1 = new Vector3(lp.StopSequenceXPos, 2, 10);
            v2 = new Vector3(lp.StopSequenceXPos, 2, -10);
            Gizmos.DrawLine(v1, v2);
        }

        v1 = new Vector3(-10, 2, 7);
        v2 = new Vector3(1000, 2, 7);
        Gizmos.DrawLine(v1, v2);
        v1 = new Vector3(-10, 2, -6);
        v2 = new Vector3(1000, 2, -6);
        Gizmos.DrawLine(v1, v2);
    }

    /// <summary>
    /// The target starts at the player's position and is offset by the enemy's xConstantMove. Range
    /// types keep the enemy's own x. A lone enemy gets its desired side at once. Otherwise the
    /// desired slot is used if no other enemy holds it. Failing that, the first free slot in this
    /// order is used: Left, Right, LeftBotom, RightTop, LeftTop, RightBotom, with the four diagonal
    /// slots also shifted in z by GlobalSettings.zAttackConstant. If all are taken, the type
    /// becomes NoWay and the target stays on the player.
    /// </summary>
    public void DetermineFlankingPosition(BaseEnemy currentEnemy, EnemyFlankingEnum desiredFlanking)
    {
        currentEnemy.TargetPoint = player.transform.position;
        if (desiredFlanking == EnemyFlankingEnum.LeftRange || desiredFlanking == EnemyFlankingEnum.RightRange)
        {
            currentEnemy.TargetPoint.x = currentEnemy.transform.position.x;
            currentEnemy.FlankingType = desiredFlanking;
            return;
        }

        if (CurrentEnemies.Count == 1)
        {
            currentEnemy.FlankingType = desiredFlanking;
            if(desiredFlanking == EnemyFlankingEnum.Right)
                currentEnemy.TargetPoint.x += currentEnemy.xConstantMove;
            else
                currentEnemy.TargetPoint.x -= currentEnemy.xConstantMove;
            return;
        }

        if (!IsUsedThisPosition(desiredFlanking,currentEnemy))
        {
            currentEnemy.FlankingType = desiredFlanking;
            if (desiredFlanking == EnemyFlankingEnum.Right)
                currentEnemy.TargetPoint.x += currentEnemy.xConstantMove;
            else
                currentEnemy.TargetPoint.x -= currentEnemy.xConstantMove;
        }
        else if (!IsUsedThisPosition(EnemyFlankingEnum.Left,currentEnemy))
        {
            currentEnemy.FlankingType = EnemyFlankingEnum.Left;
            currentEnemy.TargetPoint.x -= currentEnemy.xConstantMove;
        }
        else if (!IsUsedThisPosition(EnemyFlankingEnum.Right, currentEnemy))
        {
            currentEnemy.FlankingType = EnemyFlankingEnum.Right;
            currentEnemy.TargetPoint.x += currentEnemy.xConstantMove;
        }
        else if (!IsUsedThisPosition(EnemyFlankingEnum.LeftBotom, currentEnemy))
        {
            currentEnemy.FlankingType = EnemyFlankingEnum.LeftBotom;
            currentEnemy.TargetPoint.x -= currentEnemy.xConstantMove;
            currentEnemy.TargetPoint.z += GlobalSettings.zAttackConstant;
        }
        else if (!IsUsedThisPosition(EnemyFlankingEnum.RightTop, currentEnemy))
        {
            currentEnemy.FlankingType = EnemyFlankingEnum.RightTop;
            currentEnemy.TargetPoint.x += currentEnemy.xConstantMove;
            currentEnemy.TargetPoint.z -= GlobalSettings.zAttackConstant;
        }
        else if (!IsUsedThisPosition(EnemyFlankingEnum.LeftTop, currentEnemy))
        {
            currentEnemy.FlankingType = EnemyFlankingEnum.LeftTop;
            currentEnemy.TargetPoint.x -= currentEnemy.xConstantMove;
            currentEnemy.TargetPoint.z -= GlobalSettings.zAttackConstant;
        }
        else if (!IsUsedThisPosition(EnemyFlankingEnum.RightBotom, currentEnemy))
        {
            currentEnemy.FlankingType = EnemyFlankingEnum.RightBotom;
            currentEnemy.TargetPoint.x += currentEnemy.xConstantMove;
            currentEnemy.TargetPoint.z += GlobalSettings.zAttackConstant;
        }
        else
        {
            currentEnemy.FlankingType = EnemyFlankingEnum.NoWay;
        }
    }

    /// <summary>
    /// True when some other enemy in CurrentEnemies already holds the type; the asking enemy's own
    /// type is not counted.
    /// </summary>
    private bool IsUsedThisPosition(EnemyFlankingEnum flanking,BaseEnemy currentEnemy)
    {
        foreach (var enemy in CurrentEnemies)
        {
            if(enemy != currentEnemy)
                if (enemy.FlankingType == flanking)
                    return true;
        }
        return false;
    }

    


}
