/*
 * Describes a special effect read from XML: damage, price, cast type, cooldown and resource paths,
 * with fields marked XmlIgnore holding runtime state. LoadIcon and LoadPrefab load assets from
 * Resources once and keep them. LoadPrefab also copies Timer into CurrentTimer, which CanCast and
 * TimeLeft depend on.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SpecialEffectXML : BasicItem
{
    public int Damage;
    public int DamageIncrement;
    [XmlIgnore]
    public int CurrentDamage;
    [XmlIgnore]
    public GameObject Prefab;
    [XmlIgnore]
    public Texture2D Icon;
    public bool CanBeBought;
    public int BuyPrice;
    public CastTypeEnum CastType;
    public string IconPath;
    public string PrefabPath;
    public int MaximumUpgrades;

    public int Timer;

    /// <summary>
    /// castTimer is the time since the last cast. CurrentTimer is the cooldown, which LoadPrefab
    /// copies from Timer.
    /// </summary>
    [XmlIgnore]
    public float castTimer;
    [XmlIgnore]
    public int CurrentTimer;

    public SpecialEffectXML()
    {
        Preffix = "CARD";
        // Defaults apply unless the XML data supplies other values for these fields.
        Timer = 60;

        IconPath = "GUI/Effects/";
        PrefabPath = "SpecialEffects/";
    }

    public void LoadIcon()
    {
        // Resources.Load returns null for a missing asset, so Icon stays null and a later call
        // tries again.
        if (Icon == null)
            Icon = (Texture2D)Resources.Load(IconPath, typeof(Texture2D));
    }

    public void LoadPrefab()
    {
        if (Prefab == null)
            Prefab = (GameObject)Resources.Load(PrefabPath);

        // Runs on every call, even when the prefab is already loaded.
        CurrentTimer = Timer;
    }

    [XmlIgnore]
    public bool CanCast
    {
        get
        {
            // The comparison is strict: with CurrentTimer 60, a castTimer of 60.0 cannot cast but
            // 60.1 can. Before LoadPrefab, CurrentTimer is 0, so any positive castTimer allows
            // casting.
            if (castTimer > CurrentTimer)
                return true;

            return false;
        }
    }

    [XmlIgnore]
    public int TimeLeft
    {
        get
        {
            // castTimer is truncated, so CurrentTimer 60 with castTimer 12.7 gives 48. The result
            // goes negative once castTimer exceeds CurrentTimer by a full unit.
            return CurrentTimer - (int)castTimer;
        }
    }
}
