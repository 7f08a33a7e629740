/*
 * Owned effect with a rank and a rank timer; the SpecialEffect reference is XmlIgnore.
 */
using System.Xml.Serialization;
using UnityEngine;

public class PlayerSpecialEffect
{
    public int SpecialEffectID;
    public int Rank;
    public int RankTimer;

    [XmlIgnore]
    public SpecialEffectXML SpecialEffect;
}
