/*
 * Adds a two-pass bloom at half resolution. Pass 0 writes into a temporary texture, which is then
 * bound as _BloomTex for pass 1 to combine with the full-size source.
 */
using UnityEngine;

// Faster bloom 

[ExecuteInEditMode]
public class FasterBloom : PostEffectBase
{
    public Texture2D mask;
    public Color mainColor = new Color(1, 1, 1, 0);
    [Range(0f, 1f)]
    public float intensity = 0.1f;

    void OnEnable ()
    {
        shader = Shader.Find("Custom/Other/FasterBloom");
    }

	void OnRenderImage (RenderTexture sourceTex, RenderTexture destTex)
    {
        // When the shader is not found, the image is copied through unchanged.
        if (shader != null)
        {
            // Example: 1920×1080 gives a 960×540 bloom texture.
            int width = sourceTex.width / 2;
            int height = sourceTex.height / 2;
            RenderTexture tmp = RenderTexture.GetTemporary(width, height);
            material.SetColor("_Color", mainColor);
            material.SetFloat("_Intensity", intensity);
            material.SetTexture("_Mask", mask);
            Graphics.Blit(sourceTex, tmp, material, 0);
            material.SetTexture("_BloomTex", tmp);
            Graphics.Blit(sourceTex, destTex, material, 1);

            RenderTexture.ReleaseTemporary(tmp);
        }
        else
        {
            Graphics.Blit(sourceTex, destTex);
        }
	}
}
