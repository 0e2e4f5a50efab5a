// Stand-in for the PaintDotNet host API: not the host's own code, only what the plug-ins call,
// written from those calls. Pixels, surfaces and the small helpers around them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
    /// <summary>
    /// One pixel, laid out B, G, R, A as in a surface's memory and in a 32-bit GDI+ bitmap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ColorBgra
    {
        public byte B;
        public byte G;
        public byte R;
        public byte A;

        public static ColorBgra FromBgra(byte b, byte g, byte r, byte a)
        {
            ColorBgra color;
            color.B = b;
            color.G = g;
            color.R = r;
            color.A = a;
            return color;
        }

        public static ColorBgra FromBgr(byte b, byte g, byte r)
        {
            return FromBgra(b, g, r, 255);
        }

        /// <summary>
        /// Reads the value as 0xAARRGGBB.
        /// </summary>
        public static ColorBgra FromUInt32(uint bgra)
        {
            return FromBgra((byte)bgra, (byte)(bgra >> 8), (byte)(bgra >> 16), (byte)(bgra >> 24));
        }

        public override string ToString()
        {
            return "B:" + B + " G:" + G + " R:" + R + " A:" + A;
        }
    }

    /// <summary>
    /// A picture in pinned memory, row after row with no padding, so that pointers and GDI+
    /// bitmaps can work on the same pixels.
    /// </summary>
    public sealed class Surface : IDisposable
    {
        private readonly ColorBgra[] pixels;
        private GCHandle handle;

        public Surface(int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new ColorBgra[width * height];
            handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
        }

        public int Width { get; }

        public int Height { get; }

        public Rectangle Bounds
        {
            get { return new Rectangle(0, 0, Width, Height); }
        }

        public IntPtr Scan0
        {
            get { return handle.AddrOfPinnedObject(); }
        }

        public ColorBgra this[int x, int y]
        {
            get { return pixels[Index(x, y)]; }
            set { pixels[Index(x, y)] = value; }
        }

        private int Index(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height)
            {
                throw new ArgumentOutOfRangeException("x,y", "(" + x + "," + y + ") lies outside the " + Width + "x" + Height + " surface");
            }
            return y * Width + x;
        }

        public unsafe ColorBgra* GetPointAddressUnchecked(int x, int y)
        {
            return (ColorBgra*)Scan0 + y * Width + x;
        }

        public void CopySurface(Surface source)
        {
            Array.Copy(source.pixels, pixels, pixels.Length);
        }

        /// <summary>
        /// Whole-number coordinates give that pixel; a point off the surface takes the nearest
        /// edge pixels.
        /// </summary>
        public ColorBgra GetBilinearSample(float x, float y)
        {
            return Sample(x, y, false);
        }

        /// <summary>
        /// As GetBilinearSample, but the surface repeats beyond its edges.
        /// </summary>
        public ColorBgra GetBilinearSampleWrapped(float x, float y)
        {
            return Sample(x, y, true);
        }

        private ColorBgra Sample(float x, float y, bool wrap)
        {
            float left = (float)Math.Floor(x);
            float top = (float)Math.Floor(y);
            float fx = x - left;
            float fy = y - top;
            int x0 = Coordinate(left, Width, wrap);
            int x1 = Coordinate(left + 1, Width, wrap);
            int y0 = Coordinate(top, Height, wrap);
            int y1 = Coordinate(top + 1, Height, wrap);
            ColorBgra c00 = pixels[y0 * Width + x0];
            ColorBgra c10 = pixels[y0 * Width + x1];
            ColorBgra c01 = pixels[y1 * Width + x0];
            ColorBgra c11 = pixels[y1 * Width + x1];
            float w00 = (1 - fx) * (1 - fy), w10 = fx * (1 - fy), w01 = (1 - fx) * fy, w11 = fx * fy;
            return ColorBgra.FromBgra(
                Utility.ClampToByte(c00.B * w00 + c10.B * w10 + c01.B * w01 + c11.B * w11 + 0.5f),
                Utility.ClampToByte(c00.G * w00 + c10.G * w10 + c01.G * w01 + c11.G * w11 + 0.5f),
                Utility.ClampToByte(c00.R * w00 + c10.R * w10 + c01.R * w01 + c11.R * w11 + 0.5f),
                Utility.ClampToByte(c00.A * w00 + c10.A * w10 + c01.A * w01 + c11.A * w11 + 0.5f));
        }

        private static int Coordinate(float value, int size, bool wrap)
        {
            double place = wrap ? value % size : value;
            if (place < 0 && wrap)
            {
                place += size;
            }
            // Written so that a coordinate that is not a number (NaN) gives 0.
            return place >= size - 1 ? size - 1 : place > 0 ? (int)place : 0;
        }

        /// <summary>
        /// A bitmap on this surface's own pixels, for reading (saving, showing).
        /// </summary>
        public Bitmap CreateAliasedBitmap()
        {
            return new Bitmap(Width, Height, Width * 4, PixelFormat.Format32bppArgb, Scan0);
        }

        public void Dispose()
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }
    }

    /// <summary>
    /// A surface handed to an effect, with a Graphics that draws on the surface's own pixels.
    /// </summary>
    public class RenderArgs : IDisposable
    {
        private Bitmap bitmap;
        private Graphics graphics;

        public RenderArgs(Surface surface)
        {
            Surface = surface;
        }

        public Surface Surface { get; }

        public Rectangle Bounds
        {
            get { return Surface.Bounds; }
        }

        public int Width
        {
            get { return Surface.Width; }
        }

        public int Height
        {
            get { return Surface.Height; }
        }

        /// <summary>
        /// The bitmap is premultiplied: libgdiplus draws such a bitmap straight into the given
        /// memory, so drawing and direct pixel writes both land in the surface.
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                if (graphics == null)
                {
                    bitmap = new Bitmap(Width, Height, Width * 4, PixelFormat.Format32bppPArgb, Surface.Scan0);
                    graphics = Graphics.FromImage(bitmap);
                }
                return graphics;
            }
        }

        public void Dispose()
        {
            if (graphics != null)
            {
                graphics.Dispose();
                bitmap.Dispose();
                graphics = null;
            }
        }
    }

    /// <summary>
    /// The selection: the host here selects rectangles only.
    /// </summary>
    public class PdnRegion
    {
        private readonly Rectangle bounds;

        public PdnRegion(Rectangle bounds)
        {
            this.bounds = bounds;
        }

        public Rectangle GetBoundsInt()
        {
            return bounds;
        }

        public bool IsVisible(float x, float y)
        {
            return ((RectangleF)bounds).Contains(x, y);
        }
    }

    public static class Utility
    {
        public static byte ClampToByte(int value)
        {
            return (byte)Math.Max(0, Math.Min(255, value));
        }

        public static byte ClampToByte(float value)
        {
            return ClampToByte((double)value);
        }

        public static byte ClampToByte(double value)
        {
            return value > 255 ? (byte)255 : value > 0 ? (byte)value : (byte)0;
        }
    }

    public struct Pair<T, U>
    {
        public Pair(T first, U second)
        {
            First = first;
            Second = second;
        }

        public T First { get; }

        public U Second { get; }

        public override string ToString()
        {
            return First + "," + Second;
        }
    }

    public static class Pair
    {
        public static Pair<T, U> Create<T, U>(T first, U second)
        {
            return new Pair<T, U>(first, second);
        }
    }

    /// <summary>
    /// A picture handed to the config UI, such as the underlay of an offset control.
    /// </summary>
    public class ImageResource
    {
        private ImageResource(Image image)
        {
        }

        public static ImageResource FromImage(Image image)
        {
            return new ImageResource(image);
        }
    }
}
