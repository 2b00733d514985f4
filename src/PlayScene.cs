using UnityEngine;

/// <summary>
/// Held by the scene's managers and not called yet.
/// </summary>
public class PlayScene : MonoBehaviour
{
}
