/*
 * Holds a campaign's mission list and finds a mission's position and the mission that follows it
 * by Order, returning 0 when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class CampaignXML : BasicItem
{
    public List<MissionCampaign> Missions;
    [XmlIgnore]
    public int MaximumUnlockedMission;
    [XmlIgnore]
    public int MaximumMissionID;

    public CampaignXML()
    {
        Preffix = "CAMPAIGN";
        Missions = new List<MissionCampaign>();
    }

    /// <summary>
    /// Renumbers Order from list position starting at 1, so missions with IDs 5, 9, 12 get orders
    /// 1, 2, 3.
    /// </summary>
    public void SortMissions()
    {
        int index = 1;
        foreach(var m in Missions)
        {
            m.Order = index;
            index++;
        }
    }

    /// <summary>
    /// Finds the given mission's Order, then returns the ID that holds the next Order. With orders
    /// 1, 2, 3 for IDs 5, 9, 12, NextMission(9) gives 12 and NextMission(12) gives 0. An unknown ID
    /// counts as order 0, so it returns the ID of the mission with order 1.
    /// </summary>
    public int NextMission(int MissionID)
    {
        int currentOrder = 0;

        foreach (var m in Missions)
        {
            if (m.ID == MissionID)
            {
                currentOrder = m.Order;
            }
        }
        currentOrder++;
        foreach (var m in Missions)
        {
            if (m.Order == currentOrder)
                return m.ID;
        }
            
        return 0;
    }

    /// <summary>
    /// Returns the Order stored for the ID, or 0 when the ID is absent.
    /// </summary>
    public int MissionOrder(int MissionID)
    {       
        foreach (var m in Missions)
        {
            if (m.ID == MissionID)
            {
                return m.Order;
            }
        }
       
        return 0;
    }
}
