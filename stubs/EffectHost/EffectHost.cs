// Example program standing in for the host: it loads a plug-in DLL, makes its effect, dialog and
// token, renders a PNG and writes the result. It is not the host program itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;

namespace EffectHost
{
    public static class Host
    {
        public const string Usage = "usage: EffectHost <plugin.dll> [<in.png> <out.png> [Name=value ...] [--selection x,y,w,h] [--dialog]]";

        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                if (args.Length == 1)
                {
                    foreach (Effect effect in LoadEffects(args[0]))
                    {
                        Console.Write(Describe(effect));
                    }
                    return 0;
                }
                if (args.Length < 3)
                {
                    throw new ArgumentException(Usage);
                }
                return Run(args) ? 0 : 1;
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Console.Error.WriteLine("EffectHost: " + e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Renders args[1] into args[2] with the first effect of args[0]; false when the dialog is
        /// cancelled.
        /// </summary>
        private static bool Run(string[] args)
        {
            Effect effect = LoadEffects(args[0]).First();
            List<string> settings = new List<string>();
            bool showDialog = false;
            Rectangle? selection = null;
            for (int i = 3; i < args.Length; i++)
            {
                if (args[i] == "--dialog")
                {
                    showDialog = true;
                }
                else if (args[i] == "--selection" && i + 1 < args.Length)
                {
                    int[] box = args[++i].Split(',').Select(int.Parse).ToArray();
                    selection = new Rectangle(box[0], box[1], box[2], box[3]);
                }
                else if (args[i].Contains("="))
                {
                    settings.Add(args[i]);
                }
                else
                {
                    throw new ArgumentException(Usage);
                }
            }
            using (Surface source = Load(args[1]))
            {
                EffectConfigDialog dialog = CreateDialog(effect, source, selection ?? source.Bounds);
                EffectConfigToken token = Configure(dialog, settings);
                if (showDialog && dialog.ShowDialog() != DialogResult.OK)
                {
                    Console.Error.WriteLine("EffectHost: cancelled, nothing written");
                    return false;
                }
                using (Surface result = Render(effect, token, source))
                {
                    Save(result, args[2]);
                }
            }
            return true;
        }

        public static List<Effect> LoadEffects(string path)
        {
            return Assembly.LoadFrom(path).GetTypes()
                .Where(type => typeof(Effect).IsAssignableFrom(type) && !type.IsAbstract)
                .Select(type => (Effect)Activator.CreateInstance(type))
                .ToList();
        }

        /// <summary>
        /// Sets the environment (primary black, secondary white) and asks the effect for its
        /// dialog, which is null for an effect without settings.
        /// </summary>
        public static EffectConfigDialog CreateDialog(Effect effect, Surface source, Rectangle selection)
        {
            // Primary and secondary colors are fixed at black and white here, whereas Paint.NET
            // passes the colors currently chosen in its palette.
            effect.EnvironmentParameters = new EffectEnvironmentParameters(ColorBgra.FromBgr(0, 0, 0), ColorBgra.FromBgr(255, 255, 255), selection, source);
            return effect.CreateConfigDialog();
        }

        /// <summary>
        /// Sets each "Name=value" on a copy of the dialog's token and hands it back to the dialog,
        /// which refuses a value its controls can't hold; the dialog keeps that token up to date.
        /// </summary>
        public static EffectConfigToken Configure(EffectConfigDialog dialog, IEnumerable<string> settings)
        {
            if (dialog == null)
            {
                if (settings.Any())
                {
                    throw new ArgumentException("this effect takes no settings");
                }
                return null;
            }
            EffectConfigToken token = (EffectConfigToken)dialog.EffectToken.Clone();
            foreach (string setting in settings)
            {
                string name = setting.Substring(0, setting.IndexOf('='));
                string text = setting.Substring(name.Length + 1);
                PropertyBasedEffectConfigToken properties = token as PropertyBasedEffectConfigToken;
                if (properties != null)
                {
                    Property property = properties.GetProperty(name);
                    property.Value = Parse(property.Value.GetType(), text);
                    continue;
                }
                PropertyInfo member = token.GetType().GetProperty(name);
                if (member == null || !member.CanWrite)
                {
                    throw new ArgumentException("there is no setting named " + name);
                }
                member.SetValue(token, Parse(member.PropertyType, text));
            }
            dialog.EffectToken = token;
            return token;
        }

        /// <summary>
        /// Reads a value as a number, true or false, an enum's name, or a pair "x,y".
        /// </summary>
        private static object Parse(Type type, string text)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(Pair<double, double>))
            {
                double[] xy = text.Split(',').Select(part => double.Parse(part, CultureInfo.InvariantCulture)).ToArray();
                return Pair.Create(xy[0], xy[1]);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Renders the selection of a copy of the source in horizontal bands, one Render call a
        /// band.
        /// </summary>
        public static Surface Render(Effect effect, EffectConfigToken token, Surface source)
        {
            Rectangle selection = effect.EnvironmentParameters.GetSelection(source.Bounds).GetBoundsInt();
            Surface result = new Surface(source.Width, source.Height);
            result.CopySurface(source);
            // Cuts the selection into at most four bands rendered one after another on this
            // thread, whereas Paint.NET divides the selection into many smaller rectangles and
            // renders them on several threads at once. Example: a selection 10 rows high gives
            // band = (10 + 3) / 4 = 3 and bands of 3, 3, 3 and 1 rows.
            int band = Math.Max(1, (selection.Height + 3) / 4);
            List<Rectangle> rois = new List<Rectangle>();
            for (int y = selection.Top; y < selection.Bottom; y += band)
            {
                rois.Add(new Rectangle(selection.Left, y, selection.Width, Math.Min(band, selection.Bottom - y)));
            }
            using (RenderArgs dstArgs = new RenderArgs(result))
            using (RenderArgs srcArgs = new RenderArgs(source))
            {
                Rectangle[] bands = rois.ToArray();
                for (int i = 0; i < bands.Length; i++)
                {
                    effect.Render(token, dstArgs, srcArgs, bands, i, 1);
                }
            }
            return result;
        }

        /// <summary>
        /// The effect's name, submenu, whether it takes settings, and each setting with its
        /// default, range and caption.
        /// </summary>
        public static string Describe(Effect effect)
        {
            StringWriter text = new StringWriter();
            bool configurable = (effect.Flags & EffectFlags.Configurable) != 0;
            text.WriteLine("{0} (submenu: {1}, {2})", effect.Name, effect.SubMenuName ?? "none", configurable ? "configurable" : "not configurable");
            using (Surface blank = new Surface(1, 1))
            {
                EffectConfigDialog dialog = CreateDialog(effect, blank, blank.Bounds);
                PropertyBasedEffectConfigDialog properties = dialog as PropertyBasedEffectConfigDialog;
                if (properties != null)
                {
                    foreach (var control in properties.ConfigUI.Controls)
                    {
                        Property property = control.Property;
                        text.WriteLine("  {0} = {1} {2}  \"{3}\"", property.Name, property.DefaultValue, property.Range, control.Caption);
                        foreach (var choice in control.ValueDisplayNames)
                        {
                            text.WriteLine("      {0}: {1}", choice.Key, choice.Value);
                        }
                    }
                }
                else if (dialog != null)
                {
                    foreach (PropertyInfo member in dialog.EffectToken.GetType().GetProperties().Where(p => p.CanWrite).OrderBy(p => p.Name))
                    {
                        text.WriteLine("  {0} = {1}", member.Name, member.GetValue(dialog.EffectToken));
                    }
                }
            }
            return text.ToString();
        }

        public static Surface Load(string path)
        {
            using (Bitmap image = new Bitmap(path))
            {
                Surface surface = new Surface(image.Width, image.Height);
                BitmapData data = image.LockBits(surface.Bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < surface.Height; y++)
                {
                    byte[] row = new byte[surface.Width * 4];
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    System.Runtime.InteropServices.Marshal.Copy(row, 0, surface.Scan0 + y * row.Length, row.Length);
                }
                image.UnlockBits(data);
                return surface;
            }
        }

        public static void Save(Surface surface, string path)
        {
            using (Bitmap image = surface.CreateAliasedBitmap())
            {
                image.Save(path, ImageFormat.Png);
            }
        }
    }
}
