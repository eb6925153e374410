// Stand-ins for the Managed DirectX types the program names (Microsoft.DirectX and
// Microsoft.DirectX.Direct3D): only the members it calls. Not the original library.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Microsoft.DirectX
{
    public class GraphicsStream : MemoryStream
    {
    }
}

namespace Microsoft.DirectX.Direct3D
{
    public class Device
    {
    }

    public enum ImageFileFormat
    {
        Bmp
    }

    public class Surface : IDisposable
    {
        public readonly int Width;
        public readonly int Height;

        public Surface(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public void Dispose()
        {
        }
    }

    public static class SurfaceLoader
    {
        /// <summary>
        /// Gives a blank bitmap of the surface's size (at least one pixel each way).
        /// </summary>
        public static GraphicsStream SaveToStream(ImageFileFormat format, Surface surface)
        {
            GraphicsStream stream = new GraphicsStream();
            using (Bitmap bitmap = new Bitmap(Math.Max(1, surface.Width), Math.Max(1, surface.Height)))
            {
                bitmap.Save(stream, ImageFormat.Bmp);
            }
            stream.Position = 0;
            return stream;
        }
    }
}
