/*
 * Contract to save an item's content and to load a list of T for an item.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public interface IStorage
{
    void SaveAll(IItem itemInformation, string content);
    List<T> Load<T>(IItem itemInformation) where T : new();
}
