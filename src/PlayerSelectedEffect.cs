/*
 * Assigns an effect ID to a spell slot Index; the SpecialEffect reference is not serialized.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class PlayerSelectedEffect
{
    public int SpecialEffectID;
    public int Index;

    [XmlIgnore]
    public SpecialEffectXML SpecialEffect;
}
