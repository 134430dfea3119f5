using UnityEngine;

[System.Serializable]
public class PlayerNode
{
	//player name
	public string playerName;
	//owner of the player
	public NetworkPlayer networkPlayer;
}

/// <summary>
/// Both fields start as empty strings, so neither is null.
/// </summary>
[System.Serializable]
public class ChatEntry
{
	//name
	public string name;
	//text
	public string text;
	
	//create the object
    public ChatEntry()
    {
		//empty strings
    	name = string.Empty;
    	text = string.Empty;
    }
}
