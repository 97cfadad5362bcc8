/*
 * Draws and hit-tests a straight link between the centre points of two nodes. The constructor
 * registers the link on both nodes, and detachConnector undoes that, so each connector that is
 * removed needs exactly one detachConnector call to balance its construction. The bounding hull is
 * cached: createHull recomputes it, Hit(Rectangle) calls createHull before testing so moved nodes
 * count, and Hull() returns whatever was computed last.
 */
using System;
using System.Drawing;

namespace Agraph.Canvas
{
    /// <summary>
    /// A straight link between the centres of two nodes. Each node counts the connectors on it,
    /// which decides its unconnected marker.
    /// </summary>
    public class Connector : Drawable
    {
        static Color lineColor = Color.FromArgb(50, 50, 50);
        static Color selectedColor = Color.FromArgb(255, 0, 0);
        static Color inactiveColor = Color.FromArgb(200, 200, 200);

        Node firstNode;
        Node secondNode;
        /// <summary>
        /// Cached bounding box of the line; after a node moves it stays stale until createHull runs
        /// again.
        /// </summary>
        Rectangle hull;
        bool selected = false;
        bool connectorIsActive = true;

        public Connector(Node first, Node second)
        {
            firstNode = first;
            secondNode = second;
            firstNode.AttachConnection();
            secondNode.AttachConnection();
            // The hull is computed at once so Hull() has a value before any hit test.
            createHull();
        }

        public Node FirstNode
        {
            get { return firstNode; }
        }

        public Node SecondNode
        {
            get { return secondNode; }
        }

        public bool IsActive
        {
            get { return connectorIsActive; }
            set { connectorIsActive = value; }
        }

        /// <summary>
        /// Balances the two AttachConnection calls made by the constructor.
        /// </summary>
        public void detachConnector()
        {
            firstNode.DetachConnection();
            secondNode.DetachConnection();
        }

        /// <summary>
        /// The rectangle around the line, 4 px wider on every side.
        /// </summary>
        public void createHull()
        {
            Point a = firstNode.CenterPoint;
            Point b = secondNode.CenterPoint;
            // Example: centres (10,20) and (50,5) give a hull from (6,1) to (54,24).
            hull = Rectangle.FromLTRB(Math.Min(a.X, b.X) - 4, Math.Min(a.Y, b.Y) - 4,
                Math.Max(a.X, b.X) + 4, Math.Max(a.Y, b.Y) + 4);
        }

        public Rectangle Hull()
        {
            return hull;
        }

        public override void Draw(Graphics g)
        {
            Pen pen;
            // Selection wins over the active flag, so a selected inactive connector still draws
            // red and 2 px wide.
            if (selected)
                pen = new Pen(selectedColor, 2.0f);
            else if (connectorIsActive)
                pen = new Pen(lineColor, 1.0f);
            else
                pen = new Pen(inactiveColor, 1.0f);
            g.DrawLine(pen, firstNode.CenterPoint, secondNode.CenterPoint);
        }

        /// <summary>
        /// True within 4 px of the line between the two centres.
        /// </summary>
        public override bool Hit(Point point)
        {
            Point a = firstNode.CenterPoint;
            Point b = secondNode.CenterPoint;
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double lengthSquared = dx * dx + dy * dy;
            double t = 0;
            // t is the point's projection onto the segment as a fraction of its length, clamped to
            // 0..1 so points beyond an end measure to that end; when both centres coincide t stays
            // 0 and the distance is to that one point.
            if (lengthSquared > 0)
                t = Math.Max(0, Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / lengthSquared));
            double px = a.X + t * dx - point.X;
            double py = a.Y + t * dy - point.Y;
            // Example: a=(0,0), b=(10,0), point (5,3) gives t=0.5, nearest (5,0), distance 3, a
            // hit; point (14,0) clamps t to 1, distance exactly 4, a miss.
            return Math.Sqrt(px * px + py * py) < 4;
        }

        public override bool Hit(Rectangle bound)
        {
            // Rebuilt first because the nodes may have moved since the hull was last computed.
            createHull();
            return bound.IntersectsWith(hull);
        }

        public override void Select(bool selected)
        {
            this.selected = selected;
        }

        public override void SetPosition(Point point)
        {
        }
    }
}
