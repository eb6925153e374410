// Replacement for the graphics library's DXF writer: writes the drawing as a DXF file (an
// ENTITIES section of LINE and TEXT entities) that a CAD program opens. Not the original library.
using System.Globalization;
using System.IO;

namespace GraphicsDll
{
    public class DXFGraphics : PlotGraphics
    {
        /// <summary>
        /// The drawing's size in device units, which become the DXF drawing units.
        /// </summary>
        public const int Width = 1000;
        public const int Height = 750;
        private const double TextHeight = 12.0;
        private readonly string m_FileName;
        private StreamWriter m_Writer;

        public DXFGraphics(string fileName)
        {
            m_FileName = fileName;
        }

        /// <summary>
        /// Creates the file on the first call; a second call keeps writing to the same file.
        /// </summary>
        public override void opnwk(ref int horiz, ref int vert)
        {
            horiz = Width;
            vert = Height;
            if (m_Writer == null)
            {
                m_Writer = new StreamWriter(m_FileName, false);
                Write(0, "SECTION");
                Write(2, "ENTITIES");
            }
        }

        public override void clswk()
        {
            if (m_Writer != null)
            {
                Write(0, "ENDSEC");
                Write(0, "EOF");
                m_Writer.Close();
                m_Writer = null;
            }
        }

        public override void Destructor()
        {
            clswk();
        }

        /// <summary>
        /// Solid lines (type 0) are drawn in colour 7, the grid (type 1) in grey 8 and the plotted
        /// curve (any other type) in red 1.
        /// </summary>
        protected override void DrawLine(double h0, double v0, double h1, double v1)
        {
            Write(0, "LINE");
            Write(8, "0");
            Write(62, m_LineType == 0 ? "7" : m_LineType == 1 ? "8" : "1");
            Write(10, h0);
            Write(20, v0);
            Write(11, h1);
            Write(21, v1);
        }

        protected override void DrawText(double h, double v, string text)
        {
            Write(0, "TEXT");
            Write(8, "0");
            Write(10, h);
            Write(20, v);
            Write(40, TextHeight);
            Write(1, text);
        }

        private void Write(int code, double value)
        {
            Write(code, value.ToString("0.######", CultureInfo.InvariantCulture));
        }

        private void Write(int code, string value)
        {
            m_Writer.WriteLine(code);
            m_Writer.WriteLine(value);
        }
    }
}
