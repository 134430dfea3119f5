using UnityEngine;

/// <summary>
/// The multiplayer player's health, with playerHealth's rules; bemp and antifreeze use it.
/// </summary>
[System.Serializable]
public class playerHealthmp : playerHealth
{
}
