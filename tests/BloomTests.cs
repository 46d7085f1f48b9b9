using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BloomTests
{
    /// <summary>
    /// Properties print sorted by ordinal key, so _BloomColor comes before _Color, and the
    /// composite's _Bloom sorts ahead of all of them.
    /// </summary>
    private const string FastBloomParameters = "_BloomColor=RGBA(0.5, 0.5, 0.5, 0), _Color=RGBA(1, 1, 1, 0), _Mask=null, _Parameter=(1.5, 0, 0.4, 0.3)}";

    [Fact]
    public void FastBloomBlursAtQuarterSizeAndComposites()
    {
        FastBloom bloom = Program.Enable<FastBloom>();
        // After Numbered, the source is #1, the destination is #2, and temporaries start at #3;
        // 1920x1080 at quarter size gives 480x270.
        RenderTexture source = new RenderTexture(1920, 1080, 24);
        string[] lines = Capture.Lines(() => Program.Send(bloom, "OnRenderImage", source, new RenderTexture(1920, 1080, 24)));

        // Pass 0 writes into #3 and pass 1 blurs #3 into #4; #3 is released before #5 is taken, so
        // at most two temporaries are out at once.
        Assert.Equal(new[]
        {
            "GetTemporary 480x270#3 depth 0, 1 out",
            "GetTemporary 480x270#4 depth 0, 2 out",
            "Blit 1920x1080#1 -> 480x270#3 pass 0 Custom/PostEffect/FastBloom {" + FastBloomParameters,
            "Blit 480x270#3 -> 480x270#4 pass 1 Custom/PostEffect/FastBloom {" + FastBloomParameters,
            "ReleaseTemporary 480x270#3, 1 out",
            "GetTemporary 480x270#5 depth 0, 2 out",
            "Blit 480x270#4 -> 480x270#5 pass 2 Custom/PostEffect/FastBloom {" + FastBloomParameters,
            "Blit 1920x1080#1 -> 1920x1080#2 pass 3 Custom/PostEffect/FastBloom {_Bloom=480x270#5, " + FastBloomParameters,
            "ReleaseTemporary 480x270#5, 1 out",
            "ReleaseTemporary 480x270#4, 0 out",
        }, Numbered(lines, source));
    }

    [Fact]
    public void FasterBloomCompositesHalfSizePass()
    {
        FasterBloom bloom = Program.Enable<FasterBloom>();
        // At half size, 1280x720 gives the single 640x360 temporary that pass 1 reads as
        // _BloomTex.
        RenderTexture source = new RenderTexture(1280, 720, 24);
        string[] lines = Capture.Lines(() => Program.Send(bloom, "OnRenderImage", source, new RenderTexture(1280, 720, 24)));

        Assert.Equal(new[]
        {
            "GetTemporary 640x360#3 depth 0, 1 out",
            "Blit 1280x720#1 -> 640x360#3 pass 0 Custom/Other/FasterBloom {_Color=RGBA(1, 1, 1, 0), _Intensity=0.1, _Mask=null}",
            "Blit 1280x720#1 -> 1280x720#2 pass 1 Custom/Other/FasterBloom {_BloomTex=640x360#3, _Color=RGBA(1, 1, 1, 0), _Intensity=0.1, _Mask=null}",
            "ReleaseTemporary 640x360#3, 0 out",
        }, Numbered(lines, source));
    }

    [Fact]
    public void FastestBloomRendersCameraIntoTemporaryThenToScreen()
    {
        // The frame texture takes the screen size, so this call must come before OnPreRender.
        Screen.SetResolution(1920, 1080, false);
        FastestBloom bloom = Program.Enable<FastestBloom>();
        Camera camera = bloom.gameObject.GetComponent<Camera>();
        string[] lines = Capture.Lines(() => Program.Send(bloom, "OnPreRender"));
        RenderTexture frame = camera.targetTexture;
        Assert.Equal(new[] { "GetTemporary 1920x1080#1 depth 16, 1 out" }, Numbered(lines, frame));

        lines = Capture.Lines(() => Program.Send(bloom, "OnPostRender"));

        // The camera target is cleared, so the composite in the expected lines goes to the screen
        // and the frame texture, #1, is released last.
        Assert.Null(camera.targetTexture);
        Assert.Equal(new[]
        {
            "GetTemporary 480x270#2 depth 0, 2 out",
            "GetTemporary 480x270#3 depth 0, 3 out",
            "Blit 1920x1080#1 -> 480x270#2 pass 0 Custom/PostEffect/FastBloom {" + FastBloomParameters,
            "Blit 480x270#2 -> 480x270#3 pass 1 Custom/PostEffect/FastBloom {" + FastBloomParameters,
            "ReleaseTemporary 480x270#2, 2 out",
            "GetTemporary 480x270#4 depth 0, 3 out",
            "Blit 480x270#3 -> 480x270#4 pass 2 Custom/PostEffect/FastBloom {" + FastBloomParameters,
            "Blit 1920x1080#1 -> screen pass 3 Custom/PostEffect/FastBloom {_Bloom=480x270#4, " + FastBloomParameters,
            "ReleaseTemporary 480x270#4, 2 out",
            "ReleaseTemporary 480x270#3, 1 out",
            "ReleaseTemporary 1920x1080#1, 0 out",
        }, Numbered(lines, frame));
    }

    [Fact]
    public void ZeroThresholdOrNoShaderGivesPlainCopy()
    {
        FastBloom fast = Program.Enable<FastBloom>();
        fast.threshold = 0;
        // This one is built without Enable, so it never gets OnEnable and has no shader set.
        FasterBloom faster = new GameObject("FasterBloom", typeof(Camera), typeof(FasterBloom)).GetComponent<FasterBloom>();
        foreach (Component effect in new Component[] { fast, faster })
        {
            RenderTexture source = new RenderTexture(64, 64, 24);
            string[] lines = Capture.Lines(() => Program.Send(effect, "OnRenderImage", source, new RenderTexture(64, 64, 24)));

            // Both cases give a single Blit with no material and no temporaries.
            Assert.Equal(new[] { "Blit 64x64#1 -> 64x64#2" }, Numbered(lines, source));
        }
    }

    /// <summary>
    /// Numbers the textures from the first one's id, so that the expected lines need not know how
    /// many textures other tests made.
    /// </summary>
    private static string[] Numbered(string[] lines, Texture first)
    {
        // If the first texture prints as "64x64#7", the offset is 6, so "#7" becomes "#1" and "#8"
        // becomes "#2".
        int offset = int.Parse(first.ToString().Split('#')[1]) - 1;
        return System.Array.ConvertAll(lines, line => Regex.Replace(line, @"#(\d+)", m => "#" + (int.Parse(m.Groups[1].Value) - offset)));
    }
}
