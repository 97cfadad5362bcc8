/*
 * Models one graph vertex on the canvas as a circle with an optional number, label, root marker
 * and crossed-out state. Position is stored as the circle's top-left corner; CenterPoint converts
 * to and from the centre and rebuilds the hit-test hull, which also covers the label text. Draw
 * renders the node from these flags, creating and disposing its GDI objects on each call. The
 * connection counter and showUnconnected flag work together so a node without edges can be
 * outlined with a red square.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Agraph.Canvas
{
    public class Node : Drawable
    {
        /// <summary>
        /// Static, so every node shares the same border, selection-ring and unconnected-marking
        /// colours.
        /// </summary>
        static Color borderColor = Color.FromArgb(50, 50, 50);
        static Color selectedColor = Color.FromArgb(255, 0, 0);
        static Color unconnectedColor = Color.FromArgb(200, 20, 20);

        Color fillColor = Color.FromArgb(205, 200, 200);
        /// <summary>
        /// Created once per node in the constructor and reused by each Draw call, unlike the other
        /// pens, which Draw creates and disposes every time.
        /// </summary>
        Pen unconnectedPen;
        Color temperatureColor = Color.White;

        /// <summary>
        /// The top-left corner of the circle's bounding square. The CenterPoint property converts
        /// to and from the real centre.
        /// </summary>
        Point topLeft;
        /// <summary>
        /// Hit-test area for the circle plus its label, rebuilt by createHull whenever the position
        /// changes.
        /// </summary>
        Rectangle hull;
        /// <summary>
        /// Square drawn 1 px inside the circle's bounding box when the node is shown as
        /// unconnected.
        /// </summary>
        Rectangle unconnectedMarking;
        int diameter = 20;

        int index;
        int row;

        bool selected = false;
        bool drawNumber = true;
        bool drawRoot = true;
        bool drawTemperature = false;
        bool nodeIsActive = true;

        /// <summary>
        /// Raised by AttachConnection and lowered by DetachConnection; showUnconnected is set only
        /// by ShowIfUnconnected and cleared only by AttachConnection.
        /// </summary>
        int connections = 0;
        bool showUnconnected = false;

        /// <summary>
        /// Draw shows the "r" marker only when both this and DrawRoot are true.
        /// </summary>
        public bool isRoot = false;

        public Node(Point cp, int diam)
        {
            // diameter has to be assigned before CenterPoint, because the setter uses it to derive
            // topLeft and rebuild the hull.
            diameter = diam;
            CenterPoint = cp;
            createHull();

            unconnectedPen = new Pen(unconnectedColor, 1.0f);
        }

        public Node(Point cp, int diam, int index)
        {
            diameter = diam;
            CenterPoint = cp;
            this.index = index;
            createHull();

            unconnectedPen = new Pen(unconnectedColor, 1.0f);
        }

        /// <summary>
        /// Derives both rectangles from topLeft, diameter and text. Example: diameter 20, topLeft
        /// (30,40), text "ab" gives marking (31,41,18,18) and hull (26,36,46,28).
        /// </summary>
        public void createHull()
        {
            int x = topLeft.X;
            int y = topLeft.Y;
            unconnectedMarking = new Rectangle(x + 1, y + 1, diameter - 2, diameter - 2);
            // Adds a 4 px margin left and up but clamps at 0, so nodes at the canvas edge get a
            // smaller margin on that side.
            if (x > 4) x -= 4;
            else x = 0;
            if (y > 4) y -= 4;
            else y = 0;
            // Rough label width of 8 px per character, so the hull also covers the label drawn
            // right of the circle.
            int textWidth = text.Length * 8;
            hull = new Rectangle(x, y, diameter + 10 + textWidth, diameter + 8);
        }

        public override String Code
        {
            get
            {
                // With no code set, the node is identified by its index.
                if (code != String.Empty)
                    return code;
                else
                    return Index.ToString();
            }
            set
            {
                code = value;
            }
        }

        public Color FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        public bool DrawNumber
        {
            get { return drawNumber; }
            set { drawNumber = value; }
        }

        public bool DrawRoot
        {
            get { return drawRoot; }
            set { drawRoot = value; }
        }

        public Rectangle Hull()
        {
            return hull;
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        /// <summary>
        /// Both directions use integer diameter / 2, so they round-trip. With diameter 21 and
        /// centre (50,50), topLeft becomes (40,40) and the getter returns (50,50) again.
        /// </summary>
        public Point CenterPoint
        {
            get
            {
                Point p = topLeft;
                p.Offset(diameter / 2, diameter / 2);
                return p;
            }
            set
            {
                topLeft = value;
                topLeft.Offset(-(diameter / 2), -(diameter / 2));
                createHull();
            }
        }

        public bool IsActive
        {
            get { return nodeIsActive; }
            set { nodeIsActive = value; }
        }

        public void SetTemperatureColor(Color temperature)
        {
            temperatureColor = temperature;
        }

        public void DrawTemperature(Boolean draw)
        {
            drawTemperature = draw;
        }

        // OVERRIDES
        public override void Draw(Graphics g)
        {
            Color drawColor;

            // While temperature display is on, the temperature colour replaces the fill colour.
            if (drawTemperature)
                drawColor = temperatureColor;
            else
                drawColor = fillColor;

            Brush fillBrush = new SolidBrush(drawColor);
            Pen pen = new Pen(borderColor, 1.0f);
            Pen selectedPen = new Pen(selectedColor, 2.0f);
            Pen cancelNode = new Pen(borderColor, 3.0f);
            Font drawFont = new Font("Verdana", 10);

            Color textColor;

            // Dark text on fills brighter than 0.15, near-white text on very dark fills.
            if (drawColor.GetBrightness() > 0.15) // can be any value from range 0 to 1 - dark
                textColor = Color.FromArgb(20, 20, 20);
            else
                textColor = Color.FromArgb(250, 250, 250);

            Brush textBrush = new SolidBrush(textColor);

            g.FillEllipse(fillBrush, topLeft.X, topLeft.Y,
                                diameter, diameter);
            // The outline uses diameter - 1 so it stays inside the filled area.
            g.DrawEllipse(pen, topLeft.X, topLeft.Y,
                                diameter - 1, diameter - 1);

            // radius / √2 places the cross ends on the circle at 45°. Diameter 20 gives adjustment
            // 7 and radius 10, so the first stroke runs from (x+3,y+3) to (x+16,y+16).
            int adjustment = Convert.ToInt32(diameter / (2 * Math.Sqrt(2)));
            // The cross coordinates add the radius to go from topLeft to the centre.
            int radius = Convert.ToInt32(diameter / 2.0);

            if (nodeIsActive == false)
            {
                g.DrawLine(cancelNode, topLeft.X - adjustment + radius, topLeft.Y - adjustment + radius,
                                topLeft.X + adjustment + radius - 1, topLeft.Y + adjustment + radius - 1);
                g.DrawLine(cancelNode, topLeft.X + adjustment + radius, topLeft.Y - adjustment +radius, 
                                topLeft.X - adjustment + radius, topLeft.Y + adjustment + radius);
            }

            // The 2 px selection ring is drawn over the normal border.
            if (selected)
                g.DrawEllipse(selectedPen, topLeft.X, topLeft.Y,
                                    diameter - 1, diameter - 1);

            if (drawNumber)
            {
                // Same fallback as the Code getter: index when code is empty.
                if (code == String.Empty)
                    g.DrawString(index.ToString(), drawFont, textBrush,
                        new PointF(topLeft.X + diameter / 4, topLeft.Y + diameter / 4));
                else
                    g.DrawString(code, drawFont, textBrush,
                        new PointF(topLeft.X + diameter / 4, topLeft.Y + diameter / 4));
            }

            // The label starts at the circle's right edge, lifted 8 px from its vertical middle.
            g.DrawString(text, drawFont, textBrush,
                new PointF(topLeft.X + diameter, topLeft.Y - 8 + diameter / 2));

            // Drawn only when the node has no connections and ShowIfUnconnected has flagged it.
            if (connections < 1 && showUnconnected)
            {
                g.DrawRectangle(unconnectedPen, unconnectedMarking);
            }
            
            if (isRoot && drawRoot)
            {
                Font smallFont = new Font("Verdana", 8);
                Color rootTextColor = Color.FromArgb(245, 50, 50);
                Brush rootBrush = new SolidBrush(rootTextColor);
                // Places the "r" just past the upper right of the circle.
                g.DrawString("r", smallFont, rootBrush, new PointF(topLeft.X + diameter*7/8, topLeft.Y - diameter/6));
                smallFont.Dispose();
                rootBrush.Dispose();
            }
            // Every GDI object created in this call is released here.
            fillBrush.Dispose();
            pen.Dispose();
            selectedPen.Dispose();
            cancelNode.Dispose();
            drawFont.Dispose();
            textBrush.Dispose();
        }

        public override bool Hit(Point point)
        {
            // The hull includes the label, so clicking the text also hits the node.
            return hull.Contains(point);
        }

        public override bool Hit(Rectangle bound)
        {
            // A selection rectangle that only partly overlaps the node still counts as a hit.
            return bound.Contains(this.hull) || bound.IntersectsWith(this.hull);
        }

        public override void Select(bool selected)
        {
            this.selected = selected;
        }

        public override void SetPosition(Point point)
        {
            // The CenterPoint setter already rebuilds the hull, so the next call repeats that
            // work.
            CenterPoint = point;
            createHull();
        }

        // user-defined methods
        public void AttachConnection()
        {
            connections++;
            // Any connection removes the unconnected marking.
            showUnconnected = false;
        }

        public void DetachConnection()
        {
            // Dropping to zero does not bring the marking back; that needs ShowIfUnconnected.
            connections--;
        }

        public void ShowIfUnconnected()
        {
            // Only ever turns the marking on; connected nodes are left unchanged.
            if (connections < 1)
                showUnconnected = true;
        }
    }
}
