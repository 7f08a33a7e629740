/*
 * Holds the player's progress and settings. Save stores them through Storage under the PlayerPrefs
 * key "player", and Load reads them back. A fresh instance starts with 2500 points, normal attack
 * 2, one enemy per hit and empty mission and effect lists. Load returns that default when nothing
 * is stored. Fields marked XmlIgnore are left out of XML serialization and must be rebuilt after
 * loading, as PrepareCampaigns does for the second campaign. Mission helpers mark missions
 * completed and unlock campaign missions in order. Spell helpers map slot indexes 0 to 2 onto
 * entries in SelectedEffects.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class PlayerInformation
{
    public int NormalAttack;
    public int Combo;
    public int StrongAttack;
    public int EnemiesPerHit;
    public int SpecialEffectSlot;

    public bool IsEffects = true;
    public bool IsSound = true;
    public bool IsBackGround = true;
    public bool IsJoystickGUI = true;

    public int StrongAttackBonus = 0;
    public int NormalAttackBonus = 0;
    public int ComboAttackBonus = 0;
    public int StrongTimeBonus = 0;
    public int BonusHP = 0;
    public int ChanceOnTheGround = 0;

    public bool IsPaid = false;
    public bool IsGold = false;

    public int Points;

    public bool IsEnemyCounter;
    public bool IsAdsDuringGame;

    /// <summary>
    /// The campaign flags are never stored; PrepareCampaigns sets only the second one, from the
    /// mission count.
    /// </summary>
    [XmlIgnore]
    public bool IsSecondCampaign = false;
    [XmlIgnore]
    public bool IsThirdCampaign = false;
    [XmlIgnore]
    public bool IsFourthCampaign = false;
    [XmlIgnore]
    public bool IsFifthCampaign = false;

    /// <summary>
    /// Any entry here with a positive MissionID counts as completed in MarkCompletedMissions.
    /// </summary>
    public List<PlayerMission> Missions;

    /// <summary>
    /// Effects are owned cards, checked by IsThisCard. SelectedEffects are cast slots, keyed by
    /// their Index rather than by list position.
    /// </summary>
    public List<PlayerSpecialEffect> Effects;
    public List<PlayerSelectedEffect> SelectedEffects;

    public DateTime LastLoginDate;
    public int StartCount;

    public PlayerInformation()
    {
        this.Missions = new List<PlayerMission>();

        this.Points = 2500;
        this.LastLoginDate = DateTime.Now.AddDays(-10);

        this.NormalAttack = 2;
        this.Combo = 0;
        this.SpecialEffectSlot = 0;
        this.StrongAttack = 0;
        this.EnemiesPerHit = 1;

        this.Effects = new List<PlayerSpecialEffect>();
        this.SelectedEffects = new List<PlayerSelectedEffect>();
    }

    public void PrepareCampaigns()
    {
        // Ten or more mission records unlock the second campaign, so 9 leaves it locked. The other
        // campaign flags are not touched here.
        if (this.Missions.Count >= 10)
            this.IsSecondCampaign = true;
    }

    public static PlayerInformation Load()
    {
        // GetString returns an empty string when the key is missing, so a first run keeps the
        // defaults.
        string serialized = PlayerPrefs.GetString("player");

        var result = new PlayerInformation();

        // FillPlayer receives the default instance and the stored text, and its return value
        // replaces result.
        if (!String.IsNullOrEmpty(serialized))
            result = Storage.FillPlayer<PlayerInformation>(result, serialized);

        return result;
    }

    /// <summary>
    /// Returns true when any owned effect has SpecialEffectID equal to cardId, and false for an
    /// empty list.
    /// </summary>
    public bool IsThisCard(int cardId)
    {
        foreach (var item in this.Effects)
        {
            if (item.SpecialEffectID == cardId)
                return true;
        }

        return false;
    }

    public void Save()
    {
        var result = Storage.SerializePlayer<PlayerInformation>(this);
        PlayerPrefs.SetString("player", result);
    }

    /// <summary>
    /// Linear search by MissionID. When no record matches, it returns a new PlayerMission whose
    /// MissionID is 0, never null, and does not add it to Missions.
    /// </summary>
    public PlayerMission GetMission(int ID)
    {
        foreach (PlayerMission mission in Missions)
        {
            if (mission.MissionID == ID)
                return mission;
        }

        return new PlayerMission();
    }

    public List<MissionXML> MarkCompletedMissions(List<MissionXML> missions)
    {
        foreach (MissionXML mission in missions)
        {
            var completedMission = GetMission(mission.ID);
            // A MissionID of 0 is GetMission's not-found result, so only a stored record marks the
            // mission completed. The list is changed in place and returned.
            if (completedMission != null && completedMission.MissionID > 0)
                mission.IsCompleted = true;
        }

        return missions;
    }

    /// <summary>
    /// Links each campaign slot to its MissionXML by ID. It then unlocks, per campaign, every
    /// mission up to and including the first uncompleted one.
    /// </summary>
    public List<CampaignXML> LoadMissions(List<CampaignXML> campaigns, List<MissionXML> missions)
    {
        foreach (CampaignXML campaign in campaigns)
        {
            foreach (var missionCampaign in campaign.Missions)
            {
                foreach (MissionXML mission in missions)
                {
                    if (mission.ID == missionCampaign.ID)
                    {
                        // The first matching ID wins; a slot with no match keeps whatever Mission
                        // it already had.
                        missionCampaign.Mission = mission;
                        break;
                    }
                }
            }
        }

        foreach (CampaignXML campaign in campaigns)
        {
            foreach (var missionCampaign in campaign.Missions)
            {
                // Example: completed, completed, open, open unlocks the first three missions and
                // leaves the fourth unchanged.
                if (missionCampaign.Mission.IsCompleted == false)
                {
                    missionCampaign.Mission.IsUnlocked = true;
                    break;
                }
                else if (missionCampaign.Mission.IsCompleted == true)
                {
                    missionCampaign.Mission.IsUnlocked = true;
                }
            }
        }

        return campaigns;
    }

    /// <summary>
    /// Returns the entry for the slot. If the slot is empty, it returns a new entry with that Index
    /// that is not yet in SelectedEffects.
    /// </summary>
    public PlayerSelectedEffect GetByIndex(int index)
    {
        foreach (var item in SelectedEffects)
        {
            if (item.Index == index)
                return item;
        }

        return new PlayerSelectedEffect() { Index = index };
    }

    /// <summary>
    /// Returns the slot 0 entry, or null when unset, unlike GetByIndex, which never returns null.
    /// </summary>
    public PlayerSelectedEffect FirstSpell
    {
        get
        {
            foreach (var item in SelectedEffects)
            {
                if (item.Index == 0)
                    return item;
            }

            return null;
        }
    }

    public PlayerSelectedEffect SecondSpell
    {
        get
        {
            foreach (var item in SelectedEffects)
            {
                if (item.Index == 1)
                    return item;
            }

            return null;
        }
    }

    public PlayerSelectedEffect ThirdSpell
    {
        get
        {
            foreach (var item in SelectedEffects)
            {
                if (item.Index == 2)
                    return item;
            }

            return null;
        }
    }

    /// <summary>
    /// Reuses the slot's entry or GetByIndex's new one and points it at e. Contains compares
    /// references, so the new entry is added once and an existing one is not duplicated.
    /// </summary>
    public PlayerSelectedEffect SelectSpell(int index, SpecialEffectXML e)
    {
        var effectSelected = GetByIndex(index);
        effectSelected.SpecialEffectID = e.ID;
        effectSelected.SpecialEffect = e;

        if (!SelectedEffects.Contains(effectSelected))
            SelectedEffects.Add(effectSelected);

        return effectSelected;
    }
}

/// <summary>
/// Per-mission record saved as the XML attributes MI and V; Victories starts at 0.
/// </summary>
public class PlayerMission
{
    [XmlAttribute("MI")]
    public int MissionID;
    [XmlAttribute("V")]
    public int Victories;

    public PlayerMission()
    {
        this.Victories = 0;
    }
}
