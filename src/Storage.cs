using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game's data: every item of a kind comes from the XML text asset named after its Preffix
/// (CAMPAIGN, MISSION, CARD), whose root holds the items. The player record is kept as XML.
/// </summary>
public static class Storage
{
    public static List<T> Load<T>(T item) where T : IItem
    {
        var asset = (TextAsset)Resources.Load(item.Preffix);
        var serializer = new XmlSerializer(typeof(List<T>), new XmlRootAttribute(item.Preffix));
        using (var reader = new StringReader(asset.text))
        {
            return (List<T>)serializer.Deserialize(reader);
        }
    }

    public static T LoadById<T>(int id, T item) where T : IItem
    {
        return Load(item).FirstOrDefault(i => i.ID == id);
    }

    public static string SerializePlayer<T>(T player)
    {
        using (var writer = new StringWriter())
        {
            new XmlSerializer(typeof(T)).Serialize(writer, player);
            return writer.ToString();
        }
    }

    public static T FillPlayer<T>(T player, string serialized)
    {
        using (var reader = new StringReader(serialized))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
