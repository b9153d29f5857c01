using UnityEngine;

/// <summary>
/// Marks the camera that AddedMainGamePrefab keeps on.
/// </summary>
public class GameCamera : MonoBehaviour
{
}
