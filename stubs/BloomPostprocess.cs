// Stand-in for the BloomPostprocess sample component (a post-process renderer). Its blur shaders
// can't be compiled on these machines, so this plain stand-in keeps the settings it is given and
// presents the scene unchanged.
using Microsoft.Xna.Framework;

namespace BloomPostprocess
{
    public class BloomSettings
    {
        public readonly string Name;

        public BloomSettings(string name)
        {
            Name = name;
        }

        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings("Default"),
            new BloomSettings("Soft"),
            new BloomSettings("Desaturated"),
            new BloomSettings("Saturated"),
            new BloomSettings("Blurry"),
            new BloomSettings("Subtle"),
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
