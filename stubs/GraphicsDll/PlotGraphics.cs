// Stand-in for the graphics library's drawing type (namespace GraphicsDll): the members the
// program calls, with the viewport and window mapping done for real. Not the original library.
using System;
using Microsoft.DirectX.Direct3D;

namespace GraphicsDll
{
    /// <summary>
    /// A plotter-style drawing: device units run right and up from the lower left corner. show
    /// sets the viewport in device units and calc_sc the world window shown in it; pline and
    /// gtext place their coordinates through both. Subclasses put the lines and texts somewhere.
    /// </summary>
    public abstract class PlotGraphics
    {
        public Device g_Device;
        /// <summary>
        /// Text colour index, set by the program before each group of texts.
        /// </summary>
        public int ctext;
        protected int m_LineType;
        private double m_h1, m_v1, m_h2, m_v2;
        private double m_xmin, m_ymin, m_xmax = 1.0, m_ymax = 1.0;

        public virtual void InitGraphics(IntPtr handle)
        {
        }

        public virtual void ReleaseGraphics()
        {
        }

        public virtual void BeginDraw()
        {
        }

        public virtual void EndDraw()
        {
        }

        public virtual void Destructor()
        {
        }

        /// <summary>
        /// Opens the drawing and gives its size in device units.
        /// </summary>
        public abstract void opnwk(ref int horiz, ref int vert);

        public virtual void clswk()
        {
        }

        /// <summary>
        /// The program only asks for mode 1, plotting, which is the only mode there is here.
        /// </summary>
        public void _setmode(int mode)
        {
        }

        /// <summary>
        /// Texts are always placed by their left end, the alignment the program asks for (4).
        /// </summary>
        public void alin_txt(int align)
        {
        }

        public void settype(int type)
        {
            m_LineType = type;
        }

        public void show(int h1, int v1, int h2, int v2)
        {
            m_h1 = h1;
            m_v1 = v1;
            m_h2 = h2;
            m_v2 = v2;
        }

        public void calc_sc(double xmin, double ymin, double xmax, double ymax)
        {
            m_xmin = xmin;
            m_ymin = ymin;
            m_xmax = xmax;
            m_ymax = ymax;
        }

        public void pline(double x0, double y0, double x1, double y1)
        {
            DrawLine(DeviceX(x0), DeviceY(y0), DeviceX(x1), DeviceY(y1));
        }

        /// <summary>
        /// Mode 0 places the text in world units, mode 1 in device units.
        /// </summary>
        public void gtext(double x, double y, string text, int mode)
        {
            if (mode == 0)
            {
                DrawText(DeviceX(x), DeviceY(y), text);
            }
            else
            {
                DrawText(x, y, text);
            }
        }

        /// <summary>
        /// Draws the border of the viewport in force.
        /// </summary>
        public void frame()
        {
            DrawLine(m_h1, m_v1, m_h2, m_v1);
            DrawLine(m_h2, m_v1, m_h2, m_v2);
            DrawLine(m_h2, m_v2, m_h1, m_v2);
            DrawLine(m_h1, m_v2, m_h1, m_v1);
        }

        protected abstract void DrawLine(double h0, double v0, double h1, double v1);

        protected abstract void DrawText(double h, double v, string text);

        /// <summary>
        /// A window of zero width or height (all values zero) is drawn at its lower edge.
        /// </summary>
        private double DeviceX(double x)
        {
            double range = m_xmax - m_xmin;
            return m_h1 + (range == 0.0 ? 0.0 : (x - m_xmin) * (m_h2 - m_h1) / range);
        }

        private double DeviceY(double y)
        {
            double range = m_ymax - m_ymin;
            return m_v1 + (range == 0.0 ? 0.0 : (y - m_ymin) * (m_v2 - m_v1) / range);
        }
    }
}
