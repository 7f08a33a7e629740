/*
 * XML-serialized data describing missions. A mission holds its level parts, reward and unlock
 * flags, texts and end position. A campaign entry links a mission ID to its Order. A level part
 * pairs a stop x position with trigger lists and a leave condition.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class LevelPart
{
    public float StopSequenceXPos;
    public List<Trigger> TriggersEnter;
    public List<Trigger> TriggersEnterStopSequence;
    public LeaveConditionEnum LeaveCondition;


    public LevelPart()
    {
        TriggersEnter = new List<Trigger>();
        TriggersEnterStopSequence = new List<Trigger>();
    }
}
public class MissionCampaign
{
    public int ID;

    public int Order;

    [XmlIgnore]
    public MissionXML Mission;
}
public class MissionXML : BasicItem
{
    public int CampaignID;
    public int BuildID;
    public bool OverrideType;
    public bool IsNormalAttack;
    public bool IsStrongAttack;
    public bool IsEnemiesPerHit;
    public bool IsCombo;
    public float EndX;
    public bool IsSpecialEffect;
    public int SpecialEffectID;
    public bool IsSpecialEffectSlot;
    public string TextAfterMission;
    public string TextBeforeMission;
    public List<LevelPart> Parts;
    public MissionEndTypeEnum MissionEndType;
    [XmlIgnore]
    public bool IsCompleted;
    [XmlIgnore]
    public bool IsUnlocked;
    
    public MissionXML()
    {
        Preffix = "MISSION";
        TextAfterMission = string.Empty;
        TextBeforeMission = string.Empty;
        Parts = new List<LevelPart>();
        // Default end line at x 150, which stored data overwrites when present; OnDrawGizmos draws
        // it.
        EndX = 150;
    }
}
