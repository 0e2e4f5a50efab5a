/*
 * Provides the helpers every test uses. Plug-ins are loaded by name from DLLs in the test output
 * folder through EffectHost.Host. Pictures are built pixel by pixel from a colour function, and
 * pixels are listed lazily, row by row. An effect runs in three steps: the host creates its dialog
 * for a source and selection, Host.Configure turns Name=value settings into a token, and the
 * effect renders. The overload that takes rectangles renders into a copy of the source and lets
 * the caller decide how many Render calls to make and on which threads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using EffectHost;
using PaintDotNet;
using PaintDotNet.Effects;
using Xunit;

// The WinForms dialogs are made on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EffectTests
{
    /// <summary>
    /// Runs a plug-in as the example host does: load, dialog, token, render.
    /// </summary>
    public static class Render
    {
        public static readonly ColorBgra Black = ColorBgra.FromBgr(0, 0, 0);
        public static readonly ColorBgra White = ColorBgra.FromBgr(255, 255, 255);

        public static string PlugIn(string name)
        {
            // The plug-in is expected next to the test assembly, named after the effect, such as
            // LensFlare.dll.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll");
        }

        public static Effect Load(string plugIn)
        {
            // Single throws unless the DLL yields exactly one effect.
            return Host.LoadEffects(PlugIn(plugIn)).Single();
        }

        public static Surface Picture(int width, int height, Func<int, int, ColorBgra> color)
        {
            Surface surface = new Surface(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // color is called once per pixel, row by row from the top.
                    surface[x, y] = color(x, y);
                }
            }
            return surface;
        }

        /// <summary>
        /// A picture whose every pixel differs from its neighbours.
        /// </summary>
        public static Surface Gradient(int width, int height)
        {
            // Blue is x * 6 and green y * 12, truncated to a byte, so horizontal neighbours always
            // differ in blue and vertical ones in green, even after wrapping: (byte)(45 * 6) =
            // (byte)270 = 14.
            return Picture(width, height, (x, y) => ColorBgra.FromBgr((byte)(x * 6), (byte)(y * 12), (byte)(x * y)));
        }

        public static IEnumerable<ColorBgra> Pixels(Surface surface)
        {
            return Pixels(surface, 0, 0, surface.Width, surface.Height);
        }

        public static IEnumerable<ColorBgra> Pixels(Surface surface, int left, int top, int width, int height)
        {
            // The surface is read only when the sequence is enumerated, in row-major order, so two
            // sequences are equal only when they hold the same pixels in the same order.
            for (int y = top; y < top + height; y++)
            {
                for (int x = left; x < left + width; x++)
                {
                    yield return surface[x, y];
                }
            }
        }

        public static Surface Run(string plugIn, Surface source, params string[] settings)
        {
            // Without a selection, the whole picture is selected.
            return Run(plugIn, source, source.Bounds, settings);
        }

        public static Surface Run(string plugIn, Surface source, Rectangle selection, params string[] settings)
        {
            Effect effect = Load(plugIn);
            // The dialog is given the source and selection before Configure applies the settings
            // and returns the token that Render uses.
            EffectConfigToken token = Host.Configure(Host.CreateDialog(effect, source, selection), settings);
            return Host.Render(effect, token, source);
        }

        /// <summary>
        /// Renders as Run does, but in the given rectangles, which calls hands on to the effect:
        /// calls(render, rois.Length), where render(startIndex, length) is one Render call.
        /// </summary>
        public static Surface Run(string plugIn, Surface source, Rectangle selection, Rectangle[] rois, Action<Action<int, int>, int> calls, params string[] settings)
        {
            Effect effect = Load(plugIn);
            EffectConfigToken token = Host.Configure(Host.CreateDialog(effect, source, selection), settings);
            // The result starts as a copy of the source, so pixels outside the rectangles keep
            // their source values.
            Surface result = new Surface(source.Width, source.Height);
            result.CopySurface(source);
            // Both RenderArgs are disposed as soon as calls returns, so calls must finish all its
            // rendering, including any threads it starts, before returning.
            using (RenderArgs dstArgs = new RenderArgs(result))
            using (RenderArgs srcArgs = new RenderArgs(source))
            {
                // Each render(startIndex, length) becomes one Effect.Render call with the same
                // token and the full rois array.
                calls((startIndex, length) => effect.Render(token, dstArgs, srcArgs, rois, startIndex, length), rois.Length);
            }
            return result;
        }
    }
}
