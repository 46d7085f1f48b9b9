using UnityEngine;

/// <summary>
/// Base of the camera post-effects: OnEnable sets the shader, and the material is made from it on
/// first use.
/// </summary>
public class PostEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material _material;

    public Material material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(shader);
            }
            return _material;
        }
    }
}
