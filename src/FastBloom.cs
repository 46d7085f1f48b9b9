/*
 * Adds a bloom post-effect that works at quarter resolution through four passes of one shader.
 * OnEnable looks up the shader, and OnRenderImage feeds the settings into the material and chains
 * the passes before compositing over the source.
 */
using UnityEngine;

// Fast bloom

[ExecuteInEditMode]
[AddComponentMenu("Custom/PostEffect/FastBloom")]
public class FastBloom : PostEffectBase
{
    public Texture2D mask;
    public Color mainColor = new Color(1, 1, 1, 0);
    public Color bloomColor = new Color(0.5f, 0.5f, 0.5f, 0);
    [Range(0.0f, 1.0f)]
    public float threshold = 0.5f;
    [Range(0f, 2.5f)]
    public float intensity = 0.4f;
    [Range(0.2f, 1f)]
    public float blurSize = 1f;

	void OnEnable ()
    {
        shader = Shader.Find("Custom/PostEffect/FastBloom");
	}

    void OnRenderImage (RenderTexture sourceTex, RenderTexture destTex)
    {
        // A zero threshold or zero intensity skips all passes and copies the image straight
        // through.
        if (threshold != 0 && intensity != 0)
        {
            // Example: a 1920×1080 source gives 480×270 work textures.
            int width = sourceTex.width / 4;
            int height = sourceTex.height / 4;

            material.SetTexture("_Mask", mask);
            material.SetColor("_Color", mainColor);
            material.SetColor("_BloomColor", bloomColor);
            // Packs the settings: x = blurSize × 1.5, z = intensity, w = 0.8 − threshold. For
            // example, threshold 0.5 gives w = 0.3.
            material.SetVector("_Parameter", new Vector4(blurSize * 1.5f, 0, intensity, 0.8f - threshold));

            RenderTexture tempTex1 = RenderTexture.GetTemporary(width, height, 0);
            RenderTexture tempTex2 = RenderTexture.GetTemporary(width, height, 0);
            tempTex1.filterMode = FilterMode.Bilinear;

            Graphics.Blit(sourceTex, tempTex1, material, 0);
            Graphics.Blit(tempTex1, tempTex2, material, 1);
            // The first texture is released and fetched again before pass 2 writes into it, so
            // pass 2 never reads and writes the same texture.
            RenderTexture.ReleaseTemporary(tempTex1);
            tempTex1 = RenderTexture.GetTemporary(width, height, 0);
            tempTex2.filterMode = FilterMode.Bilinear;
            Graphics.Blit(tempTex2, tempTex1, material, 2);
            // The blurred result must be bound as _Bloom before pass 3 composites it over the
            // full-size source.
            material.SetTexture("_Bloom", tempTex1);
            Graphics.Blit(sourceTex, destTex, material, 3);

            RenderTexture.ReleaseTemporary(tempTex1);
            RenderTexture.ReleaseTemporary(tempTex2);
        }
        else
        {
            Graphics.Blit(sourceTex, destTex);
        }
    }
}
