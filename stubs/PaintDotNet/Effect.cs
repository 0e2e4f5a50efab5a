// Stand-in for the PaintDotNet host API: not the host's own code, only what the plug-ins call,
// written from those calls. The effect base class and what the host hands to an effect.
using System;
using System.Drawing;

namespace PaintDotNet.Effects
{
    [Flags]
    public enum EffectFlags
    {
        None = 0,
        Configurable = 1
    }

    public enum EffectDirectives
    {
        None = 0
    }

    public enum EffectCategory
    {
        Effect
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EffectCategoryAttribute : Attribute
    {
        public EffectCategoryAttribute(EffectCategory category)
        {
        }
    }

    public static class SubmenuNames
    {
        public const string Blurs = "Blurs";
        public const string Distort = "Distort";
        public const string Render = "Render";
        public const string Texture = "Texture";
    }

    /// <summary>
    /// What the host tells an effect about the picture and the user's choices.
    /// </summary>
    public class EffectEnvironmentParameters
    {
        private readonly Rectangle selection;

        public EffectEnvironmentParameters(ColorBgra primaryColor, ColorBgra secondaryColor, Rectangle selection, Surface sourceSurface)
        {
            PrimaryColor = primaryColor;
            SecondaryColor = secondaryColor;
            this.selection = selection;
            SourceSurface = sourceSurface;
        }

        public ColorBgra PrimaryColor { get; }

        public ColorBgra SecondaryColor { get; }

        public Surface SourceSurface { get; }

        /// <summary>
        /// The selection, cut to the given bounds.
        /// </summary>
        public PdnRegion GetSelection(Rectangle boundingRectangle)
        {
            return new PdnRegion(Rectangle.Intersect(selection, boundingRectangle));
        }
    }

    public abstract class Effect
    {
        protected Effect(string name, Image image, string subMenuName, EffectFlags flags)
        {
            Name = name;
            SubMenuName = subMenuName;
            Flags = flags;
        }

        protected Effect(string name, Image image, string subMenuName, bool isConfigurable)
            : this(name, image, subMenuName, isConfigurable ? EffectFlags.Configurable : EffectFlags.None)
        {
        }

        protected Effect(string name, Image image, string subMenuName, EffectDirectives effectDirectives, bool isConfigurable)
            : this(name, image, subMenuName, isConfigurable)
        {
        }

        public string Name { get; }

        public string SubMenuName { get; }

        public EffectFlags Flags { get; }

        /// <summary>
        /// Set by the host before it asks for the config dialog and before it renders.
        /// </summary>
        public EffectEnvironmentParameters EnvironmentParameters { get; set; }

        /// <summary>
        /// An effect that takes no settings has no dialog.
        /// </summary>
        public virtual EffectConfigDialog CreateConfigDialog()
        {
            return null;
        }

        /// <summary>
        /// Renders rois[startIndex] to rois[startIndex + length - 1] from srcArgs into dstArgs.
        /// </summary>
        public abstract void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length);
    }

    /// <summary>
    /// An effect's settings, as its dialog leaves them.
    /// </summary>
    public abstract class EffectConfigToken : ICloneable
    {
        protected EffectConfigToken()
        {
        }

        protected EffectConfigToken(EffectConfigToken copyMe)
        {
        }

        public abstract object Clone();
    }

    /// <summary>
    /// Created by TubeOblique, which uses nothing of them.
    /// </summary>
    public class GaussianBlurEffect
    {
    }

    public class BrightnessAndContrastAdjustment
    {
    }
}

namespace PaintDotNet.UserBlendOps
{
    public class ScreenBlendOp
    {
    }
}
