using UnityEngine;

/// <summary>
/// The heroine's name and birthday entry that follows the prologue: it opens its entry layer, which
/// saves them and goes on to the room.
/// </summary>
public class PansignScene : BCScene
{
	public PansignEntry pansignEntry;

	void Start()
	{
		AddLayer(pansignEntry);
	}
}
