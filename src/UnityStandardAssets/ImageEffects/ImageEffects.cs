using UnityEngine;
using UnityEngine.Rendering;

// Various enums used for image effects

namespace UnityStandardAssets.ImageEffects
{	
    // Used for Bloom
    public enum HDRBloomMode
    {
        /// <summary>
        /// Auto, On and Off choose the bloom HDR handling.
        /// </summary>
        Auto,
        On,
        Off,
    }
    public enum BloomScreenBlendMode
    {
        /// <summary>
        /// Screen or additive blending of bloom into the image.
        /// </summary>
        Screen,
        Add,
    }

    // Used to tweak color correction style
    public enum TweakMode34
    {
        /// <summary>
        /// Basic or Complex color correction.
        /// </summary>
        Basic,
        Complex
    }

    // Used to tweak lensflare (2/4 only) style
    public enum LensflareStyle34
    {
        /// <summary>
        /// Lens flare styles.
        /// </summary>
        Ghosting,
        Anamorphic,
        Combined
    }

    // Used for Antialiasing
    public enum AAMode
    {
        /// <summary>
        /// Member order sets the numeric values, so reordering changes serialized choices.
        /// </summary>
        FXAA2,
        FXAA3Console,
        FXAA1PresetA,
        FXAA1PresetB,

        NFAA,
        SSAA,
        DLAA,
    }
}
