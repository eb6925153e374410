// Stand-in for the graphics library's screen renderer (SDGraphics.DirectXGraphics), which draws
// through Direct3D. A renderer is not rebuilt here: this one draws nothing. Not the original.
using System;
using System.Drawing;
using System.Windows.Forms;
using GraphicsDll;
using Microsoft.DirectX.Direct3D;

namespace SDGraphics
{
    public class DirectXGraphics : PlotGraphics
    {
        private IntPtr m_Handle;

        public override void InitGraphics(IntPtr handle)
        {
            m_Handle = handle;
            g_Device = new Device();
        }

        public override void ReleaseGraphics()
        {
            g_Device = null;
        }

        /// <summary>
        /// The drawing is the panel whose handle InitGraphics was given.
        /// </summary>
        public override void opnwk(ref int horiz, ref int vert)
        {
            Size size = PanelSize();
            horiz = size.Width;
            vert = size.Height;
        }

        public Surface getSurface()
        {
            Size size = PanelSize();
            return new Surface(size.Width, size.Height);
        }

        protected override void DrawLine(double h0, double v0, double h1, double v1)
        {
        }

        protected override void DrawText(double h, double v, string text)
        {
        }

        private Size PanelSize()
        {
            Control panel = Control.FromHandle(m_Handle);
            return panel == null ? Size.Empty : panel.ClientSize;
        }
    }
}
