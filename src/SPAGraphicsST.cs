using GraphicsDll;

namespace SPA
{
    /// <summary>
    /// The one graphics object the plots, print and DXF exports draw through: the screen
    /// renderer, or a DXF writer while an export runs.
    /// </summary>
    public class SPAGraphicsST
    {
        private static SPAGraphicsST m_SPAGraphicsST;
        public PlotGraphics m_SPAGraphics;

        private SPAGraphicsST(PlotGraphics graphics)
        {
            m_SPAGraphics = graphics;
        }

        /// <summary>
        /// Makes the screen renderer when there is no current object, otherwise gives the current
        /// one, which is the DXF writer while an export runs.
        /// </summary>
        public static SPAGraphicsST Instance
        {
            get
            {
                if (m_SPAGraphicsST == null)
                {
                    m_SPAGraphicsST = new SPAGraphicsST(new SDGraphics.DirectXGraphics());
                }
                return m_SPAGraphicsST;
            }
        }

        /// <summary>
        /// Makes a DXF writer to fileName the current graphics object.
        /// </summary>
        public static SPAGraphicsST DXFInstance(string fileName)
        {
            m_SPAGraphicsST = new SPAGraphicsST(new DXFGraphics(fileName));
            return m_SPAGraphicsST;
        }

        public static void InstanceNull()
        {
            m_SPAGraphicsST = null;
        }
    }
}
