using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace Agraph.Canvas
{
    /// <summary>
    /// The drawing surface of a canvas control: white paper, a background image scaled by the
    /// zoom, an optional grid, the drawables and the file name at the bottom left.
    /// </summary>
    public class CanvasDrawer
    {
        private Control owner;
        private ArrayList items = new ArrayList();
        private Image backgroundImage = null;
        private string fileName = string.Empty;
        private float zoom = 1;
        private Color gridColor = Color.FromArgb(240, 240, 240);

        public bool showGrid = false;
        public bool showBackground = true;
        public bool antiAlias = true;
        public int gridSize = 20;

        public CanvasDrawer(Control owner)
        {
            this.owner = owner;
        }

        public Rectangle MergeRectangles(Rectangle a, Rectangle b)
        {
            return Rectangle.Union(a, b);
        }

        public void AddDrawableItem(Drawable item)
        {
            items.Add(item);
        }

        public void RemoveDrawableItem(Drawable item)
        {
            items.Remove(item);
        }

        /// <summary>
        /// Forgets the drawables only; the file name and the background image stay.
        /// </summary>
        public void Clear()
        {
            items.Clear();
        }

        public Image BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; }
        }

        public void ClearBackgroundImage()
        {
            backgroundImage = null;
        }

        public void SetZoom(float zoom)
        {
            this.zoom = zoom;
        }

        /// <summary>
        /// Held without the extension, keeping the folder when the value has one; the canvas shows
        /// the bare name.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = Path.Combine(Path.GetDirectoryName(value), Path.GetFileNameWithoutExtension(value)); }
        }

        public void DrawBackground(Graphics g)
        {
            g.FillRectangle(Brushes.White, 0, 0, owner.Width, owner.Height);
            if (showBackground && backgroundImage != null)
                g.DrawImage(backgroundImage, 0, 0, backgroundImage.Width * zoom, backgroundImage.Height * zoom);
            if (showGrid)
            {
                Pen pen = new Pen(gridColor, 1);
                for (int j = gridSize; j < owner.Height; j += gridSize)
                    g.DrawLine(pen, 0, j, owner.Width, j);
                for (int i = gridSize; i < owner.Width; i += gridSize)
                    g.DrawLine(pen, i, 0, i, owner.Height);
            }
        }

        public void drawAll(Graphics g)
        {
            if (antiAlias)
                g.SmoothingMode = SmoothingMode.AntiAlias;
            else
                g.SmoothingMode = SmoothingMode.None;
            DrawBackground(g);
            foreach (Drawable d in items)
                d.Draw(g);
            if (fileName != string.Empty)
            {
                Font font = new Font("Verdana", 12);
                Brush brush = new SolidBrush(Color.FromArgb(50, 50, 50));
                g.DrawString(Path.GetFileName(fileName), font, brush, new PointF(12, owner.Height - 26));
            }
        }

        public Bitmap SaveAsBitmap()
        {
            Bitmap bmp = new Bitmap(owner.Width, owner.Height);
            Graphics g = Graphics.FromImage(bmp);
            drawAll(g);
            g.Dispose();
            return bmp;
        }

        public Drawable findAtPosition(int x, int y)
        {
            foreach (Drawable d in items)
            {
                if (d.Hit(new Point(x, y)))
                    return d;
            }
            return null;
        }

        /// <summary>
        /// All drawables hit at the point; on a crossing these are the lines that cross there.
        /// </summary>
        public ArrayList findIntersection(int x, int y)
        {
            ArrayList result = new ArrayList();
            foreach (Drawable d in items)
            {
                if (d.Hit(new Point(x, y)))
                    result.Add(d);
            }
            return result;
        }
    }
}
