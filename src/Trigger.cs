using UnityEngine;

public class Trigger
{
	public int ObjectID;
	public TriggerTypeEnum TriggerType;
	
	public int PosX;
	public int PosY;
	
	// Stored as integers, so we can avoid precision errors.
	public int PosZ;
	
	/// <summary>
	/// Runtime-only flag, excluded from XML serialization.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public bool FirstLoad;	
	
	public Vector3 Position
	{
		get
		{
			// Converts the stored integers to a world position.
			return new Vector3(PosX, PosY, PosZ);
		}
	}
}
