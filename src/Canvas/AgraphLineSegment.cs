/*
 * Holds one straight piece of a partitioned line: two end points, a k interval, a drawing pen and
 * the links attached to it. Matrix indexes come from calling clearIndex and then updateIndex on
 * each segment with a running counter. Segments in the same AgraphUnionSegment share one index.
 * Union membership spreads through links whose unionLink is true, with joinUnionSegment calling
 * into the links, which call back into the segments at both ends. A static counter tracks
 * instances that have not yet been finalized.
 */
namespace Agraph.Canvas
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections;

    /// <summary>
    /// Part of a partitioned AgraphLine.
    /// </summary>
    public class AgraphLineSegment
    {
        private       PointF                  startPoint;
        private       PointF                  stopPoint;
        private       double                  minK      ;
        private       double                  maxK      ;
        /// <summary>
        /// Widens the upper bound of the k interval in withinInterval.
        /// </summary>
        private const double                  errorMargin = 0.001;
        /// <summary>
        /// Changed with Interlocked because the finalizer that decrements it runs on the finalizer
        /// thread.
        /// </summary>
        private static int                    nrOfCreatedSegments = 0;
        /// <summary>
        /// -1 means no index assigned yet.
        /// </summary>
        private       int                     matrixIndex = -1;
        private       Color                   temperatureColor = Color.Black;
        private       Pen                     temperaturePen = null;
        private       AgraphUnionSegment      union = null;
        private       ArrayList               links = new ArrayList();
        /// <summary>
        /// link.detachSegments calls back into removeLink. While true, removeLink does nothing, so
        /// links is not modified during the foreach (which would throw); the list is cleared
        /// afterwards instead.
        /// </summary>
        private       bool                    detaching = false;

        public AgraphLineSegment(PointF start, PointF stop,double startK, double stopK)
        {
            System.Threading.Interlocked.Increment(ref nrOfCreatedSegments);
            temperaturePen = new Pen(temperatureColor, 1.0f);
            startPoint = start;
            stopPoint = stop;
            minK = startK;
            maxK = stopK;
        }

        ~AgraphLineSegment()
        {
            System.Threading.Interlocked.Decrement(ref nrOfCreatedSegments);
        }

        /// <summary>
        /// Scales both end points about the origin, e.g. (10,20) with rate 2 becomes (20,40).
        /// </summary>
        public void zoom(float zoomrate)
        {
            startPoint.X = startPoint.X * zoomrate;
            startPoint.Y = startPoint.Y * zoomrate;
            stopPoint.X = stopPoint.X * zoomrate;
            stopPoint.Y = stopPoint.Y * zoomrate;
        }

        public void detachLinks()
        {
            detaching = true;
            foreach (AgraphLink link in links)
            {
                link.detachSegments();
            }
            detaching = false;
            links.Clear();
        }

        public void setFirstPoint(PointF start) { startPoint = start; }
        public void setSecondPoint(PointF stop) { stopPoint = stop; }
        public static int population() { return nrOfCreatedSegments; }
        public void SetTemperatureColor(Color temperature)
        {
            temperatureColor = temperature;
            // The old pen is disposed before replacement so its GDI handle is released.
            temperaturePen.Dispose();
            temperaturePen = new Pen(temperatureColor, 1.0f);
        }

        public void clearIndex() 
        { 
            matrixIndex = -1; 
            // The union index is reset too, so the next updateIndex pass reassigns it.
            if(union != null) 
                union.MatrixIndex = -1; 
        }

        /// <summary>
        /// calctualtes if any AgraphLink is a union link and joins it in a union segment
        /// </summary>
        /// <returns>new AgraphUnionSegment if none exists already</returns>
        public AgraphUnionSegment createIfNoUnionSegment()
        {
            // Returns null if this segment is already in a union or no link is a union link. This
            // segment gets the union when a link's joinUnionSegment calls back into both of its
            // ends.
            if (union == null)
            {
                AgraphUnionSegment segment = new AgraphUnionSegment();
                bool joined = false;
                foreach (AgraphLink link in links)
                {
                    if (link.unionLink())
                    {
                        link.joinUnionSegment(segment);
                        joined = true;
                    }
                }
                if (joined) return segment;
            }
            return null;
        }

        public void joinUnionSegment(AgraphUnionSegment segment)
        {
            // The union == null guard stops the link-to-segment recursion once a segment has
            // joined, so cycles of union links end.
            if (union == null)
            {
                union = segment;
                foreach (AgraphLink link in links)
                {
                    if (link.unionLink())
                    {
                        link.joinUnionSegment(segment);
                    }
                }
            }
        }
        
        /// <summary>
        /// Set union to null
        /// </summary>
        public void clearUnion()
        {
            union = null;
        }

        public void addLink(AgraphLink newLink)
        {
            // Duplicates are ignored.
            if(!links.Contains(newLink)) links.Add(newLink);
        }

        public void removeLink(AgraphLink oldLink)
        {
            if(!detaching) links.Remove(oldLink);
        }

        public void joinIfNoUnion(AgraphUnionSegment segment)
        {
            // Unlike joinUnionSegment, this does not spread the union through links.
            if (union == null)
                union = segment;
        }

        /// <summary>
        /// updates index based on union.
        /// </summary>
        /// <param name="index">current index</param>
        /// <returns>index update index for next segment</returns>
        public int updateIndex(int index)
        {
            // Example with counter 3: without a union the segment gets 3 and returns 4. For the
            // first member of an unassigned union, the union and segment get 3 and 4 is returned.
            // A later member called with 4 gets 3 and returns 4 unchanged.
            if (union == null)
            {
                matrixIndex = index++;
                return index;
            }
            else
            {
                if (union.MatrixIndex == -1)
                {
                    union.MatrixIndex = index;
                    matrixIndex = index;
                    return index + 1;
                }
                matrixIndex = union.MatrixIndex;
                return index;
            }
        }

        public int getIndex() { return matrixIndex; }
        /// <summary>
        /// Counts every attached link, connected or not; connectionActive and getConnectedIndex
        /// take indexes 0 to this count minus 1.
        /// </summary>
        public int getNrOfConnects() { return links.Count; }
        /// <summary>
        /// indexing of intervje has to be one of the line AgraphLineSegments.
        /// </summary>
        public bool connectionActive(int i) { return ((AgraphLink)links[i]).Connected; }
        /// <summary>
        /// indexing of intervje has to be one of the line AgraphLineSegments.
        /// </summary>
        public int getConnectedIndex(int i) { return ((AgraphLink)links[i]).getConnectedSegmentIndex(this); }

        /// <summary>
        /// Calculates the length of the segment.
        /// </summary>
        /// <returns>length of segment</returns>
        private double length()
        {
            // Euclidean distance between the end points.
            return Math.Sqrt(Math.Pow(startPoint.X - stopPoint.X, 2)
                            + Math.Pow(startPoint.Y - stopPoint.Y, 2));
        }

        /// <summary>
        /// Calculates points inside the segment that can be used for hit detection
        /// </summary>
        /// <returns>ArrayList of RectangleF</returns>
        public ArrayList proximity()
        {
            ArrayList temp = new ArrayList();
            Size s = new Size(6, 6);
            // Example from (0,0) to (40,0): length 40, l = 10, dx = 4, dy = 0. The loop yields 6x6
            // rectangles with top-left at x-2, y-2 for x = 4, 8, ..., 36. If the length is 4 or
            // less, l is at most 1 and the list is empty.
            float l = (float)length() / 4;
            float dx = (stopPoint.X - startPoint.X) / l;
            float dy = (stopPoint.Y - startPoint.Y) / l;
            float x = startPoint.X;
            float y = startPoint.Y;
            for (float i = 1; i < l; i++)
            {
                x = dx + x;
                y = dy + y;
                float offsetx = x - 2;
                float offsety = y - 2;
                temp.Add(new RectangleF(new PointF(offsetx, offsety), s));

            }
            return temp;
        }

        /// <summary>
        /// Calculates if k-value is within this segemnt
        /// </summary>
        /// <param name="K">k-value of Point</param>
        /// <returns>within or not within</returns>
        public bool withinInterval(double K)
        {
            // A negative minK leaves the interval open below, so any K up to maxK matches. A
            // negative maxK leaves it open above. The minK test runs first.
            if (minK < 0) // step down
                return K <= maxK;
            if (maxK < 0) // step up
                return K >= minK;
            // minK is inclusive. The upper bound is maxK plus errorMargin, made inclusive by the
            // exact equality test.
            if (K == maxK + errorMargin || K == minK)
                return true;
            return (K < maxK + errorMargin && K > minK);
        }

        public void draw(Graphics g)
        {
            // Draws with the pen last set by SetTemperatureColor.
            g.DrawLine(temperaturePen, startPoint, stopPoint);
        }

        public void draw(Graphics g, Pen p)
        {
            g.DrawLine(p, startPoint, stopPoint);
        }
    }
}
