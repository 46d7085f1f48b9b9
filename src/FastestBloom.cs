/*
 * Applies the same four-pass bloom as FastBloom, using the same shader, but through camera
 * callbacks instead of OnRenderImage. OnPreRender points the Camera on this GameObject at a
 * temporary full-screen texture with a 16-bit depth buffer. OnPostRender clears that target, runs
 * the passes at quarter size and draws the result to the screen. The two callbacks must pair up
 * each frame, since only OnPostRender releases the texture.
 */
using UnityEngine;

// Fastest bloom

public class FastestBloom : PostEffectBase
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

    RenderTexture m_renderTexture;

    void OnEnable()
    {
        shader = Shader.Find("Custom/PostEffect/FastBloom");
    }

    /// <summary>
    /// Needs a Camera component on the same GameObject. A new temporary texture is requested every
    /// frame.
    /// </summary>
    public void OnPreRender()
    {
        m_renderTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
        gameObject.GetComponent<Camera>().targetTexture = m_renderTexture;
    }

    public void OnPostRender()
    {
        // Clearing the target first lets the final Blit to null draw to the screen instead of back
        // into the camera texture.
        gameObject.GetComponent<Camera>().targetTexture = null;

        int width = m_renderTexture.width / 4;
        int height = m_renderTexture.height / 4;
        material.SetTexture("_Mask", mask);
        material.SetColor("_Color", mainColor);
        material.SetColor("_BloomColor", bloomColor);
        // Same packing as FastBloom, but there is no bypass when threshold or intensity is zero.
        material.SetVector("_Parameter", new Vector4(blurSize * 1.5f, 0, intensity, 0.8f - threshold));

        RenderTexture tempTex1 = RenderTexture.GetTemporary(width, height, 0);
        RenderTexture tempTex2 = RenderTexture.GetTemporary(width, height, 0);
        tempTex1.filterMode = FilterMode.Bilinear;

        Graphics.Blit(m_renderTexture, tempTex1, material, 0);
        Graphics.Blit(tempTex1, tempTex2, material, 1);
        RenderTexture.ReleaseTemporary(tempTex1);

        tempTex1 = RenderTexture.GetTemporary(width, height, 0);
        tempTex2.filterMode = FilterMode.Bilinear;
        Graphics.Blit(tempTex2, tempTex1, material, 2);
        material.SetTexture("_Bloom", tempTex1);
        Graphics.Blit(m_renderTexture, null, material, 3);

        RenderTexture.ReleaseTemporary(tempTex1);
        RenderTexture.ReleaseTemporary(tempTex2);

        // Released last, after pass 3 has read it.
        RenderTexture.ReleaseTemporary(m_renderTexture);
    }
}
