using UnityEngine;

/// <summary>
/// A racer's model, beside its SkinnedMeshRenderer.
/// </summary>
public class Character : MonoBehaviour
{
    public Texture tex;
    public Material tintMaterial;
}
