/*
 * Serializable character records: a full entry with icon and prefab, and a name-plus-unlock pair.
 */
using UnityEngine;

[System.Serializable]
public class CharacterInfo
{
  public string name;
  public Sprite icon;
  public bool isOpen;
  public BasePlayerController prefab;
}
[System.Serializable]
public class CharacterData
{
  public string name;
  public bool isOpen;
}
