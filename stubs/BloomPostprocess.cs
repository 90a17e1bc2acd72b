// Stand-in for the BloomPostprocess sample component (a post-process renderer). Its blur shaders
// can't be compiled on these machines, so this plain stand-in keeps the settings it is given and
// presents the scene unchanged.
using Microsoft.Xna.Framework;

namespace BloomPostprocess
{
    public class BloomSettings
    {
        public readonly string Name;
        public readonly float BloomThreshold;
        public readonly float BlurAmount;
        public readonly float BloomIntensity;
        public readonly float BaseIntensity;
        public readonly float BloomSaturation;
        public readonly float BaseSaturation;

        public BloomSettings(string name, float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity,
                             float bloomSaturation, float baseSaturation)
        {
            Name = name;
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }

        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings("Default", 0.25f, 4, 1.25f, 1, 1, 1),
            new BloomSettings("Soft", 0, 3, 1, 1, 1, 1),
            new BloomSettings("Desaturated", 0.5f, 8, 2, 1, 0, 1),
            new BloomSettings("Saturated", 0.25f, 4, 2, 1, 2, 0),
            new BloomSettings("Blurry", 0, 2, 1, 0.1f, 1, 1),
            new BloomSettings("Subtle", 0.5f, 2, 1, 1, 1, 1),
        };
    }

    public class BloomComponent : DrawableGameComponent
    {
        public enum IntermediateBuffer
        {
            PreBloom,
            BlurredHorizontally,
            BlurredBothWays,
            FinalResult,
        }

        public BloomSettings Settings { get; set; } = BloomSettings.PresetSettings[0];

        public IntermediateBuffer ShowBuffer { get; set; } = IntermediateBuffer.FinalResult;

        public BloomComponent(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// The scene is drawn straight to the back buffer, so there is nothing to redirect.
        /// </summary>
        public void BeginDraw()
        {
        }
    }
}
