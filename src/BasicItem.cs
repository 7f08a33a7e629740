/*
 * Plain item with an id, name, descriptions and prefix. UniqueId joins Preffix and ID, so "CARD"
 * and 7 give "CARD7".
 */
using System.Xml.Serialization;

public class BasicItem : IItem
{
    public BasicItem()
    {
    }

    public int ID { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string SystemDescription { get; set; }
    public string Preffix { get; set; }
    public string UniqueId { get { return Preffix + ID.ToString(); } }
}
