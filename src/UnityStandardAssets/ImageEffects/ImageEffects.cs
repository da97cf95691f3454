using UnityEngine;
using UnityEngine.Rendering;

// Various enums used for image effects

namespace UnityStandardAssets.ImageEffects
{	
    // Used for Bloom
    /// <summary>
    /// Auto, On and Off choose the bloom HDR handling.
    /// </summary>
    public enum HDRBloomMode
    {
        Auto,
        On,
        Off,
    }
    /// <summary>
    /// Screen or additive blending of bloom into the image.
    /// </summary>
    public enum BloomScreenBlendMode
    {
        Screen,
        Add,
    }

    // Used to tweak color correction style
    /// <summary>
    /// Basic or Complex color correction.
    /// </summary>
    public enum TweakMode34
    {
        Basic,
        Complex
    }

    // Used to tweak lensflare (2/4 only) style
    /// <summary>
    /// Lens flare styles.
    /// </summary>
    public enum LensflareStyle34
    {
        Ghosting,
        Anamorphic,
        Combined
    }

    // Used for Antialiasing
    /// <summary>
    /// Member order sets the numeric values, so reordering changes serialized choices.
    /// </summary>
    public enum AAMode
    {
        FXAA2,
        FXAA3Console,
        FXAA1PresetA,
        FXAA1PresetB,

        NFAA,
        SSAA,
        DLAA,
    }
}
