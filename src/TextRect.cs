/*
 * Plain holder for a text string and its bounding extents, center and size.
 */
namespace FastCAD
{
    public class TextRect
    {
        public string TextString;
        public double MinX, MaxX, MinY, MaxY;
        public double CenterX, CenterY;
        public double Height;
        public double Width;
    }
}
