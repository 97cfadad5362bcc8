/*
 * A Windows Forms control on which the user draws straight lines, selects them, drags their
 * endpoints, zooms to a dragged window and edits how crossing lines are linked and merged. Mouse
 * handlers drive a state machine of boolean flags: mouse down starts or finishes an action, mouse
 * move updates the point being dragged, and mouse up commits an endpoint drag by relinking
 * crossings and regenerating segments. Every line lives both in the lines list and in the
 * CanvasDrawer that paints it, so each add or remove must touch both. matrixCache holds a
 * MatrixAnalyzer that is built only when needed and reused for segment colouring; any change to
 * connections sets it to null so the next colouring rebuilds it. Loading rebuilds links, line
 * segments and union segments in a fixed order of passes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Agraph.Tools;

namespace Agraph.Canvas
{
    /// <summary>
    /// The control's Width and Height are the zoomed drawing size: SetZoom scales them with the
    /// zoom, and the hosting LineCanvas owns the scrolled viewport whose center this control reads
    /// and writes.
    /// </summary>
    public class lineCanvasControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Owner of the viewport; its ViewportCenter is read and written by UiLock, SetZoom and the
        /// zoom-window click.
        /// </summary>
        private LineCanvas parentCanvas;
        /// <summary>
        /// When true, left clicks draw lines with two clicks: the first adds a zero-length line and
        /// the second fixes its end.
        /// </summary>
        private bool createLineMode = false;
        /// <summary>
        /// True between the two clicks of line creation; currentLine is then the unfinished line
        /// whose second point follows the mouse.
        /// </summary>
        private bool draggingNewLine = false;
        /// <summary>
        /// Set on mouse down within 10 pixels of the selected line's first endpoint and cleared on
        /// every mouse up.
        /// </summary>
        private bool draggingFirstPoint = false;
        /// <summary>
        /// Set on mouse down within 10 pixels of the selected line's second endpoint and cleared on
        /// every mouse up.
        /// </summary>
        private bool draggingSecondPoint = false;

        /// <summary>
        /// When true, the next two left clicks define a zoom window; it is cleared after one zoom.
        /// </summary>
        private bool zoomMode = false;
        /// <summary>
        /// True between the two zoom clicks, while mouse moves update secondZoomPoint and the
        /// outline is drawn.
        /// </summary>
        private bool draggingZoomWindow = false;
        /// <summary>
        /// Corners of the zoom window in current control pixels; the first is set on the first
        /// click, the second on each mouse move.
        /// </summary>
        private PointF firstZoomPoint = new PointF(0, 0);
        private PointF secondZoomPoint = new PointF(0, 0);

        /// <summary>
        /// Product of all zoom factors applied so far; lines keep original points, and saving
        /// divides the control size by this value to store the unzoomed size.
        /// </summary>
        private float currentZoom = 1;

        /// <summary>
        /// These display flags are copied to each new line in mouseDown, and the setters below push
        /// them to lines that already exist.
        /// </summary>
        private bool snapToGrid = false;
        private bool showNumbers = false;
        private bool showRoot = false;
        private bool showDisconected = false;
        private bool showMerged = false;
        private bool showBarrier = false;
        private bool useGreyScale = false;
        /// <summary>
        /// While true, all three mouse handlers return at once, so the canvas cannot be edited.
        /// </summary>
        private bool uiLock = false;

        /// <summary>
        /// Viewport center saved when UiLock is set and restored when it is cleared.
        /// </summary>
        private Point lockedCenter = new Point(0, 0);
        /// <summary>
        /// Selects the colouring in CalculateLineTempratures: 0 plain, 1 scaled CV, 2 inverted RA,
        /// 3 scaled and inverted RA, 4 distance from the root; any other value turns temperature
        /// drawing on but recolours no segment.
        /// </summary>
        private int lineColorMode = 0;
        /// <summary>
        /// Passed to the analyzer only when it is built, so changing it must discard matrixCache.
        /// </summary>
        private int localityDistance = -1;

        //drawables
        private CanvasDrawer canvasItems;
        /// <summary>
        /// Every line on the canvas in creation or load order; the analyzer numbers segments in
        /// this order, and each line here is also registered with canvasItems.
        /// </summary>
        private ArrayList lines = new ArrayList();
        /// <summary>
        /// Unions of merged lines; inactive ones are pruned by removeUnusedUnions before the
        /// analyzer is built.
        /// </summary>
        private ArrayList unions = new ArrayList();
        /// <summary>
        /// The selected line, or the line being drawn; null when nothing is selected, and several
        /// handlers require it to be set.
        /// </summary>
        private AgraphLine currentLine = null;
        /// <summary>
        /// Serial given to the next new line and then incremented; Clear resets it to 1.
        /// </summary>
        private uint serialNumber = 1;

        //cache
        private MatrixAnalyzer matrixCache = null;

        //intersection
        private PointF intersectionPoint = new PointF(0, 0);
        /// <summary>
        /// The two lines under the last right click on a crossing; every intersection menu handler
        /// acts on this pair.
        /// </summary>
        private AgraphLine firstIntersected = null;
        private AgraphLine secondIntersected = null;

        private Point currentMousePosition = new Point(0, 0);

        #region IDESTUFF

        private System.Windows.Forms.ContextMenuStrip lineMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip backgroundMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem setSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem makeRootToolStripMenuItem;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Read-only header of the line menu that shows the clicked line's name, or its number when
        /// it has no name.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox LinePropertyTextBox;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip intersectionMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem connectivityToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem conductivityToolStripMenuItem;
        /// <summary>
        /// The two unmerge items are shown only when the crossing lines share a union that can be
        /// split, and their text is set to the line names.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem unmerge1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unmerge2ToolStripMenuItem;
        private System.Windows.Forms.ColorDialog unionColorDialog;
        private System.Windows.Forms.ToolStripMenuItem setToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disconnectAllLinksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectAllLinksToolStripMenuItem;

        /// <summary>
        /// The drawer gets a reference to this control; double buffering cuts the flicker from the
        /// many partial Invalidate calls below.
        /// </summary>
        public lineCanvasControl(LineCanvas lc)
		{
            InitializeComponent();
            parentCanvas = lc;
            canvasItems = new CanvasDrawer(this);
            this.DoubleBuffered = true;
		}

        /// <summary>
        /// Setting it true records the viewport center; setting it false moves the viewport back to
        /// the recorded center, or to (0, 0) if it was never locked.
        /// </summary>
        public bool UiLock
        {
            get { return uiLock; }
            set
            {
                if (value)
                    lockedCenter = parentCanvas.ViewportCenter;
                else
                    parentCanvas.ViewportCenter = lockedCenter;
                uiLock = value;
            }
        }

        /// <summary>
        /// Either change of the mode abandons a half-drawn line: a line that has only its first
        /// point is deleted from the canvas.
        /// </summary>
        public bool CreateLineMode
        {
            get { return createLineMode; }
            set
            {
                createLineMode = value;
                if (draggingNewLine)
                    deleteCurrentLine();
                draggingNewLine = false;
            }
        }

        /// <summary>
        /// Either change cancels a zoom drag in progress and repaints where its outline was.
        /// </summary>
        public bool ZoomMode
        {
            get { return zoomMode; }
            set
            {
                zoomMode = value;
                draggingZoomWindow = false;
                invalidateZoomWindow();
            }
        }

        /// <summary>
        /// The flag lives on the drawer, which paints the grid; this control only repaints.
        /// </summary>
        public bool ShowGrid
        {
            get
            {
                return canvasItems.showGrid;
            }
            set
            {
                canvasItems.showGrid = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Only the first and second clicks of line creation snap; dragged endpoints do not.
        /// </summary>
        public bool SnapToGrid
        {
            get
            {
                return snapToGrid;
            }
            set
            {
                snapToGrid = value;
                this.Invalidate();
            }
        }

        public bool ShowNumbers
        {
            get
            {
                return showNumbers;
            }
            set
            {
                showNumbers = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Pushes the flag to every existing line; lines created later copy showRoot in mouseDown.
        /// </summary>
        public bool ShowRoot
        {
            get { return showRoot; }
            set
            {
                showRoot = value;
                foreach (AgraphLine l in lines)
                    l.DrawRoot = value;

                this.Invalidate();
            }
        }

        /// <summary>
        /// calculateTemperatureColor reads this flag, so every segment colour is recomputed at
        /// once.
        /// </summary>
        public bool UseGreyScale
        {
            get { return useGreyScale; }
            set
            {
                useGreyScale = value;
                CalculateLineTempratures();

                this.Invalidate();
            }
        }

        /// <summary>
        /// Recolours at once; mode 0 only switches temperature drawing off on all lines.
        /// </summary>
        public int LineColorMode
        {
            get { return lineColorMode; }
            set
            {
                lineColorMode = value;
                CalculateLineTempratures();

                this.Invalidate();
            }
        }

        /// <summary>
        /// The analyzer receives the distance only when it is created, so the cache is dropped
        /// before the colours are recomputed.
        /// </summary>
        public int LocalityDistance
        {
            get { return localityDistance; }
            set
            {
                localityDistance = value;
                matrixCache = null;
                CalculateLineTempratures();

                this.Invalidate();
            }
        }

        /// <summary>
        /// Turns the two zoom corners, dragged in any direction, into a rectangle with non-negative
        /// size: left and top are truncated, width and height rounded. Example: first (30, 50) and
        /// second (10, 20) give left 10, top 20, width 20, height 30.
        /// </summary>
        private Rectangle getZoomrectangle()
        {
            float tl, tt, tw, th;
            if (secondZoomPoint.X < firstZoomPoint.X)
            {
                tl = secondZoomPoint.X;
                tw = firstZoomPoint.X - secondZoomPoint.X;
            }
            else
            {
                tl = firstZoomPoint.X;
                tw = secondZoomPoint.X - firstZoomPoint.X;
            }

            if (secondZoomPoint.Y < firstZoomPoint.Y)
            {
                tt = secondZoomPoint.Y;
                th = firstZoomPoint.Y - secondZoomPoint.Y;
            }
            else
            {
                tt = firstZoomPoint.Y;
                th = secondZoomPoint.Y - firstZoomPoint.Y;
            }

            return new Rectangle((int)tl, (int)tt, (int)(tw + 0.5), (int)(th + 0.5));
        }

        /// <summary>
        /// The image is held and drawn by canvasItems.
        /// </summary>
        public Image AgraphBackgroundImage
        {
            get { return canvasItems.BackgroundImage; }
            set
            {
                canvasItems.BackgroundImage = value;
                this.Invalidate();
            }
        }

        public bool ShowBackground
        {
            get { return canvasItems.showBackground; }
            set
            {
                canvasItems.showBackground = value;
                this.Invalidate();
            }
        }

        public bool AntiAlias
        {
            get { return canvasItems.antiAlias; }
            set
            {
                canvasItems.antiAlias = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// SetDrawDisconnects, SetDrawMerged and SetDrawSplitters each store the flag for new
        /// lines, copy it to every existing line and repaint.
        /// </summary>
        public void SetDrawDisconnects(bool drawState)
        {
            showDisconected = drawState;
            foreach (AgraphLine l in lines)
                l.DrawDisconnect = drawState;
            this.Invalidate();
        }

        public void SetDrawMerged(bool drawState)
        {
            showMerged = drawState;
            foreach (AgraphLine l in lines)
                l.DrawMerged = drawState;
            this.Invalidate();
        }

        public void SetDrawSplitters(bool drawState)
        {
            showBarrier = drawState;
            foreach (AgraphLine l in lines)
                l.DrawSplitter = drawState;
            this.Invalidate();
        }

        /// <summary>
        /// Rescales every line, the control and the viewport by d, the ratio of the requested zoom
        /// to the current one, which is capped so the control does not grow past 6000 pixels. The
        /// cap may make the returned zoom smaller than the requested one, so callers must use the
        /// return value. Asking for the current zoom returns at once with no change.
        /// </summary>
        public float SetZoom(float zoom)
        {
            if (currentZoom == zoom)
                return zoom;

            float d = zoom / currentZoom;

            //limit max screen size to 6000
            if (this.Width < this.Height && this.Width * d > 6000)
                d = 6000 / this.Width;
            else if (this.Height * d > 6000)
                d = 6000 / this.Height;

            float newZoom = d * currentZoom;

            Point center = parentCanvas.ViewportCenter;

            // Lines are rescaled first and only then are their links refreshed, so the links are
            // computed from the new coordinates.
            foreach (AgraphLine l in lines)
                l.SetZoom(newZoom);

            foreach (AgraphLine l in lines)
                l.updateExistingLinks();

            this.Width = (int)(this.Width * d + 0.5);
            this.Height = (int)(this.Height * d + 0.5);
            currentZoom = newZoom;
            canvasItems.SetZoom(newZoom);
            this.Invalidate();
            // Scales the old center by the same factor, so the same part of the drawing stays in
            // view; d = 2 moves a center of (400, 300) to (800, 600).
            parentCanvas.ViewportCenter = new Point((int)(center.X * d), (int)(center.Y * d));

            return newZoom;
        }

        /// <summary>
        /// Returns the center of the bounding box of all original, unzoomed endpoints; the low
        /// corner starts from the first line's first point. Example: lines (10, 20)-(50, 40) and
        /// (30, 0)-(70, 10) give the box 10..70 by 0..40 and the center (40, 20). With no lines the
        /// result is (0, 0).
        /// </summary>
        public PointF FindCenterPoint()
        {
            double lx = 0;
            double ly = 0;
            double hx = 0;
            double hy = 0;
            bool first = true;

            foreach (AgraphLine l in lines)
            {
                if (first)
                {
                    lx = l.getOriginalFirstPoint().X;
                    ly = l.getOriginalFirstPoint().Y;

                    first = false;
                }
                if (l.getOriginalFirstPoint().X < lx)
                    lx = l.getOriginalFirstPoint().X;
                if (l.getOriginalFirstPoint().X > hx)
                    hx = l.getOriginalFirstPoint().X;
                if (l.getOriginalFirstPoint().Y < ly)
                    ly = l.getOriginalFirstPoint().Y;
                if (l.getOriginalFirstPoint().Y > hy)
                    hy = l.getOriginalFirstPoint().Y;
                if (l.getOriginalSecondPoint().X < lx)
                    lx = l.getOriginalSecondPoint().X;
                if (l.getOriginalSecondPoint().X > hx)
                    hx = l.getOriginalSecondPoint().X;
                if (l.getOriginalSecondPoint().Y < ly)
                    ly = l.getOriginalSecondPoint().Y;
                if (l.getOriginalSecondPoint().Y > hy)
                    hy = l.getOriginalSecondPoint().Y;
            }

            return new PointF((float)((lx + hx) / 2), (float)((ly + hy) / 2));
        }

        /// <summary>
        /// Finds the zoom at which the bounding box of all original endpoints fits a view of xdim
        /// by ydim, leaving 20 pixels across and 60 down, and takes the smaller of the two factors.
        /// Example: a box 200 wide and 100 high in a 420 by 160 view gives 400 / 200 = 2 across and
        /// 100 / 100 = 1 down, so 1.
        /// </summary>
        public float FindZoomAll(double xdim, double ydim)
        {
            double lx = 0;
            double ly = 0;
            double hx = 0;
            double hy = 0;
            bool first = true;

            foreach (AgraphLine l in lines)
            {
                if (first)
                {
                    lx = l.getOriginalFirstPoint().X;
                    ly = l.getOriginalFirstPoint().Y;

                    first = false;
                }
                if (l.getOriginalFirstPoint().X < lx)
                    lx = l.getOriginalFirstPoint().X;
                if (l.getOriginalFirstPoint().X > hx)
                    hx = l.getOriginalFirstPoint().X;
                if (l.getOriginalFirstPoint().Y < ly)
                    ly = l.getOriginalFirstPoint().Y;
                if (l.getOriginalFirstPoint().Y > hy)
                    hy = l.getOriginalFirstPoint().Y;
                if (l.getOriginalSecondPoint().X < lx)
                    lx = l.getOriginalSecondPoint().X;
                if (l.getOriginalSecondPoint().X > hx)
                    hx = l.getOriginalSecondPoint().X;
                if (l.getOriginalSecondPoint().Y < ly)
                    ly = l.getOriginalSecondPoint().Y;
                if (l.getOriginalSecondPoint().Y > hy)
                    hy = l.getOriginalSecondPoint().Y;
            }

            double xs = hx - lx;
            double ys = hy - ly;
            double z = 1;

            // With zero width the factor starts at 1 and the height can only lower it; with both
            // spans zero the result is 1.
            if (xs != 0)
            {
                z = (xdim - 20) / xs;
            }
            if (ys != 0 && z > (ydim - 60) / ys)
                z = (ydim - 60) / ys;

            return (float)z;
        }

        /// <summary>
        /// Reorders the zoom corners so the first is the top-left (smaller x and y) and the second
        /// the bottom-right; mouseDown relies on this when it centers the view after zooming.
        /// </summary>
        public void alignZoomPoints()
        {
            float maxy, miny, minx, maxx;

            if (firstZoomPoint.X < secondZoomPoint.X)
            {
                minx = firstZoomPoint.X;
                maxx = secondZoomPoint.X;
            }
            else
            {
                minx = secondZoomPoint.X;
                maxx = firstZoomPoint.X;
            }
            if (firstZoomPoint.Y > secondZoomPoint.Y)
            {
                miny = secondZoomPoint.Y;
                maxy = firstZoomPoint.Y;
            }
            else
            {
                miny = firstZoomPoint.Y;
                maxy = secondZoomPoint.Y;
            }
            firstZoomPoint = new PointF(minx, miny);
            secondZoomPoint = new PointF(maxx, maxy);
        }

        /// <summary>
        /// Returns the factor, relative to the current zoom, that makes the dragged rectangle fill
        /// the control less a 20-pixel margin, taking the smaller axis so all of it fits. Example:
        /// a 820 by 620 control and a 200 by 100 rectangle give 800 / 200 = 4 and 600 / 100 = 6, so
        /// 4. A drag with zero width gives an infinite x factor in float arithmetic, and the height
        /// decides.
        /// </summary>
        private float calculateZoomFactor()
        {
            float maxy, miny, minx, maxx;

            if (firstZoomPoint.X < secondZoomPoint.X)
            {
                minx = firstZoomPoint.X;
                maxx = secondZoomPoint.X;
            }
            else
            {
                minx = secondZoomPoint.X;
                maxx = firstZoomPoint.X;
            }
            if (firstZoomPoint.Y > secondZoomPoint.Y)
            {
                miny = secondZoomPoint.Y;
                maxy = firstZoomPoint.Y;
            }
            else
            {
                miny = firstZoomPoint.Y;
                maxy = secondZoomPoint.Y;
            }

            float tlwidth = maxx - minx;
            float tlheight = maxy - miny;
            float x_zoom = (this.Width - 20) / tlwidth;
            float y_zoom = (this.Height - 20) / tlheight;
            if (x_zoom > y_zoom) return y_zoom;
            else return x_zoom;
        }
        /// <summary>
        /// Repaints only the rectangles the selected line reports as its surroundings, truncated to
        /// whole pixels; callers invoke it before moving or deselecting a line so the area it
        /// leaves is redrawn.
        /// </summary>
        public void InvalidateCurrentLine()
        {
            if (currentLine != null)
            {
                ArrayList rects = currentLine.proximity();
                foreach (System.Drawing.RectangleF rf in rects)
                    this.Invalidate(new System.Drawing.Rectangle(new Point((int)rf.Location.X,
                        (int)rf.Location.Y), new Size((int)rf.Size.Width, (int)rf.Size.Height)));
            }
        }

        /// <summary>
        /// Like InvalidateCurrentLine but with the union's area, for changes that show on every
        /// line of the union.
        /// </summary>
        public void InvalidateCurrentUnion()
        {
            if (currentLine != null)
            {
                ArrayList rects = currentLine.unionProximity();
                foreach (System.Drawing.RectangleF rf in rects)
                    this.Invalidate(new System.Drawing.Rectangle(new Point((int)rf.Location.X,
                        (int)rf.Location.Y), new Size((int)rf.Size.Width, (int)rf.Size.Height)));
            }
        }

        /// <summary>
        /// Repaints a 20 by 20 square whose corner sits 5 pixels above and left of the last
        /// intersection point.
        /// </summary>
        public void InvalidateCurrentIntersection()
        {
            this.Invalidate(new System.Drawing.Rectangle(new Point((int)
                (intersectionPoint.X - 5), (int)(intersectionPoint.Y - 5))
                , new Size(20, 20)));
        }

        /// <summary>
        /// Repaints the union areas of both lines of the last right-clicked crossing, skipping
        /// either one that is null.
        /// </summary>
        public void InvalidateCurrentIntersectedLines()
        {
            if (firstIntersected != null)
            {
                ArrayList rects = firstIntersected.unionProximity();
                foreach (System.Drawing.RectangleF rf in rects)
                    this.Invalidate(new System.Drawing.Rectangle(new Point((int)rf.Location.X,
                        (int)rf.Location.Y), new Size((int)rf.Size.Width, (int)rf.Size.Height)));
            }
            if (secondIntersected != null)
            {
                ArrayList rects = secondIntersected.unionProximity();
                foreach (System.Drawing.RectangleF rf in rects)
                    this.Invalidate(new System.Drawing.Rectangle(new Point((int)rf.Location.X,
                        (int)rf.Location.Y), new Size((int)rf.Size.Width, (int)rf.Size.Height)));
            }
        }

        /// <summary>
        /// Repaints only four 3-pixel strips along the zoom rectangle's edges, not its inside; it
        /// is called before and after the second corner moves so the old outline is erased.
        /// Example: corners (10, 20) and (110, 70) make the top strip (9, 19, 103, 3).
        /// </summary>
        private void invalidateZoomWindow()
        {
            int maxy, miny, minx, maxx;
            int width, height;

            if (firstZoomPoint.X < secondZoomPoint.X)
            {
                minx = (int)firstZoomPoint.X;
                maxx = (int)secondZoomPoint.X;
            }
            else
            {
                minx = (int)secondZoomPoint.X;
                maxx = (int)firstZoomPoint.X;
            }
            if (firstZoomPoint.Y > secondZoomPoint.Y)
            {
                miny = (int)secondZoomPoint.Y;
                maxy = (int)firstZoomPoint.Y;
            }
            else
            {
                miny = (int)firstZoomPoint.Y;
                maxy = (int)secondZoomPoint.Y;
            }

            width = maxx - minx;
            height = maxy - miny;

            this.Invalidate(new Rectangle(minx - 1, miny - 1, width + 3, 3));
            this.Invalidate(new Rectangle(minx - 1, maxy - 1, width + 3, 3));
            this.Invalidate(new Rectangle(minx - 1, miny - 1, 3, height + 3));
            this.Invalidate(new Rectangle(maxx - 1, miny - 1, 3, height + 3));
        }

        /// <summary>
        /// Refreshes the changed line's existing links, then adds a link to each other line that it
        /// now crosses. Any change of links alters the analyzer's graph, so the cache is dropped.
        /// </summary>
        private void updateLineLinks(AgraphLine changedLine)
        {
            changedLine.updateExistingLinks();

            foreach (AgraphLine l in lines)
            {
                if (l != changedLine && l.LineIntersect(changedLine))
                {
                    l.createLinkIfNotPresent(changedLine);
                }
            }

            matrixCache = null;
        }

        /// <summary>
        /// Requires currentLine to be set. The line is unlinked from its neighbours before it
        /// leaves both collections, and its area is invalidated while currentLine still refers to
        /// it; then the remaining lines regenerate their segments.
        /// </summary>
        private void deleteCurrentLine()
        {
            currentLine.unlink();
            canvasItems.RemoveDrawableItem(currentLine);
            lines.Remove(currentLine);
            InvalidateCurrentLine();
            currentLine = null;
            matrixCache = null;
            regenerateInvalidated();
        }

        /// <summary>
        /// Compares each line only with the lines before it, so every pair is tested once, and
        /// selects both lines of every crossing pair.
        /// </summary>
        public void markIntersected()
        {
            ArrayList done = new ArrayList();

            foreach (AgraphLine l in lines)
            {
                foreach (AgraphLine l2 in done)
                {
                    if (l.LineIntersect(l2))
                    {
                        l.Select(true);
                        l2.Select(true);
                    }
                }
                done.Add(l);
            }

            this.Invalidate();
        }

        /// <summary>
        /// Euclidean distance, used for the 10-pixel endpoint grab test in mouseDown.
        /// </summary>
        public double distance(Point p1, Point p2)
        {
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }
        public double distance(PointF p1, PointF p2)
        {
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }
        
        #endregion

        #region Save/Load

        /// <summary>
        /// The name is stored on the drawer; setting it repaints.
        /// </summary>
        public string FileName
        {
            set
            {
                canvasItems.FileName = value;
                this.Invalidate();
            }
            get
            {
                return canvasItems.FileName;
            }
        }

        /// <summary>
        /// Empties lines, unions and the drawer together and drops the analyzer; serialNumber
        /// returns to 1, so the next new line is numbered 1.
        /// </summary>
        public void Clear()
        {
            currentLine = null;
            matrixCache = null;
            unions.Clear();
            lines.Clear();
            canvasItems.Clear();
            draggingFirstPoint = false;
            draggingNewLine = false;

            serialNumber = 1;

            this.Invalidate();
        }

        /// <summary>
        /// Inactive unions are gathered first and removed afterwards, because removing from an
        /// ArrayList inside its own foreach throws.
        /// </summary>
        public void removeUnusedUnions()
        {
            ArrayList deletable = new ArrayList();
            foreach (AgraphUnion u in unions)
            {
                if (!u.isActive())
                    deletable.Add(u);
            }
            foreach (AgraphUnion u in deletable)
                unions.Remove(u);
        }

        /// <summary>
        /// The bitmap is built by the drawer.
        /// </summary>
        public Bitmap SaveAsBitmap()
        {
            return canvasItems.SaveAsBitmap();
        }

        public void ClearBackgroundImage()
        {
            canvasItems.ClearBackgroundImage();
            this.Invalidate();
        }
        
        /// <summary>
        /// Recolours every segment of every active line from the analyzer's results for the current
        /// lineColorMode. Mode 0 switches temperature drawing off on all lines and returns before
        /// any analyzer is built. Otherwise the analyzer is built, trimmed and analyzed once, then
        /// reused until some change sets matrixCache to null.
        /// </summary>
        public void CalculateLineTempratures()
        {
            foreach (AgraphLine l in lines)
            {
                if (lineColorMode == 0)
                    l.DrawTemperature = false;
                else
                    l.DrawTemperature = true;
            }

            if (lineColorMode == 0)
                return;

            //setup analyzer
            if (matrixCache == null)
            {
                matrixCache = CreateMatrixAnalyzer();
                matrixCache.trimMaxdist();
                matrixCache.AnalyzeData();
            }

            // The minima and maxima scale modes 1 and 3; if a maximum equals its minimum, the
            // scaled value is NaN or infinite and calculateTemperatureColor maps it to an end
            // colour.
            double RAMax = matrixCache.getRAMax();
            double RAMin = matrixCache.getRAMin();
            double CVMax = matrixCache.getCVMax();
            double CVMin = matrixCache.getCVMin();

            int rootId = -1;
            double maxD = 1;

            if (lineColorMode == 4)
            {
                //find root: the analyzer's nodes are segments, so the root is its first segment
                for (int i = 0; i < lines.Count; i++)
                {
                    if (((AgraphLine)lines[i]).IsRoot)
                    {
                        // A root line's position in lines does not matter: only its first
                        // segment's index is used; rootId stays -1 when no line is marked root.
                        rootId = ((AgraphLine)lines[i]).getMatrixIndex(0);
                        break;
                    }
                }

                // The analyzer has one node for each segment index; an unreached pair keeps that
                // node count as its distance.
                int nodes = 0;
                foreach (AgraphLine l in lines)
                    for (int i = 0; i < l.getNrOfSegments(); i++)
                        nodes = Math.Max(nodes, l.getMatrixIndex(i) + 1);

                // maxD is the largest root distance that is still below the node count and starts
                // at 1, so it is never zero and unreached segments are left out of the scale.
                // Example: distances 0, 1 and 3 give maxD = 3, and a segment at distance 1 gets
                // temperature 1 - 1/3, about 0.67.
                for (int i = 0; i < nodes; i++)
                {
                    // With no root, tl stays 0 and maxD stays 1.
                    double tl = 0;
                    if (rootId != -1)
                        tl = matrixCache.GetDistance(rootId, i);
                    if (tl > maxD && tl < nodes)
                        maxD = tl;
                }
            }

            // With no root nothing is recoloured and only the message is shown.
            if (lineColorMode == 4 && rootId < 0)
            {
                System.Windows.Forms.MessageBox.Show("Calculating distance from root, but root is inactive", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                foreach (AgraphLine l in lines)
                {
                    // Inactive lines keep whatever segment colours they had.
                    if (l.Active)
                    {
                        int nr = l.getNrOfSegments();
                        for (int i = 0; i < nr; i++)
                        {
                            AgraphLineSegment als = l.getSegment(i);
                            int index = als.getIndex();
                            if (lineColorMode == 1)
                            {
                                // Mode 1 scales CV to 0..1; with CVMin 2 and CVMax 6, a CV of 5
                                // gives (5 - 2) / 4 = 0.75.
                                als.SetTemperatureColor(calculateTemperatureColor((matrixCache.getCV(index) - CVMin) / (CVMax - CVMin)));
                            }
                            else if (lineColorMode == 2)
                            {
                                // Mode 2 uses RA as it is, inverted, so an RA of 0.25 gives 0.75.
                                als.SetTemperatureColor(calculateTemperatureColor(1 - matrixCache.getRA(index)));
                            }
                            else if (lineColorMode == 3)
                            {
                                // Mode 3 scales RA and inverts it; with RAMin 0.2 and RAMax 0.6,
                                // an RA of 0.3 gives 1 - 0.25 = 0.75.
                                als.SetTemperatureColor(calculateTemperatureColor(1 - (matrixCache.getRA(index) - RAMin) / (RAMax - RAMin)));
                            }
                            else if (lineColorMode == 4)
                            {
                                // Mode 4 shades by distance from the root segment, so the root
                                // itself gets 1 and the farthest counted segment gets 0.
                                als.SetTemperatureColor(calculateTemperatureColor(1 - matrixCache.GetDistance(rootId, index) / maxD));
                            }
                        }
                    }
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Maps a temperature, nominally 0..1, to a grey shade or to one of ten colour bands.
        /// </summary>
        private Color calculateTemperatureColor(double temperature)
        {
            Color newColor;
            if (useGreyScale)
            {
                // Values below 0 are drawn as 0 (black), and values above 1 or NaN as 1 (white).
                temperature = temperature < 0 ? 0 : (temperature <= 1 ? temperature : 1);
                // The curve rises fast and then flattens, reaching exactly 1 at temperature 1
                // because 1 - 1/8 = 0.875. Example: temperature 0.5 gives (1 - 0.354) / 0.875,
                // about 0.739, so grey level 188.
                double d = (1 - Math.Pow(8, -temperature)) / 0.875;
                int i = (int)(255 * d);
                newColor = Color.FromArgb(i, i, i);
            }
            else
            {
                // Ten bands 0.1 wide; negatives fall in the first band, and values of 0.9 or more,
                // NaN included since it fails every comparison, get the last colour.
                if (temperature < 0.1)
                    newColor = Color.FromArgb(82, 0, 128);
                else if (temperature < 0.2)
                    newColor = Color.FromArgb(0, 0, 254);
                else if (temperature < 0.3)
                    newColor = Color.FromArgb(3, 157, 255);
                else if (temperature < 0.4)
                    newColor = Color.FromArgb(0, 240, 255);
                else if (temperature < 0.5)
                    newColor = Color.FromArgb(110, 255, 35);
                else if (temperature < 0.6)
                    newColor = Color.FromArgb(199, 255, 0);
                else if (temperature < 0.7)
                    newColor = Color.FromArgb(254, 255, 65);
                else if (temperature < 0.8)
                    newColor = Color.FromArgb(254, 189, 1);
                else if (temperature < 0.9)
                    newColor = Color.FromArgb(255, 90, 0);
                else
                    newColor = Color.FromArgb(255, 8, 0);
            }

            return newColor;
        }

        /// <summary>
        /// Builds the analyzer from the current lines. Unused unions are pruned and all indexes
        /// cleared before lines are numbered, so no index from an earlier build survives. Each
        /// updateIndex call receives the next free index and returns the one after its own, so the
        /// final value is the node count. Every active connection of every segment becomes a
        /// symmetric edge, and then the distance matrix is computed.
        /// </summary>
        private MatrixAnalyzer CreateMatrixAnalyzer()
        {
            removeUnusedUnions();

            foreach (AgraphLine l in lines)
            {
                l.clearindex();
            }

            int i = 0;
            foreach (AgraphLine l in lines)
            {
                i = l.updateIndex(i);
            }

            int count = i;
            MatrixAnalyzer ma = new MatrixAnalyzer(count);
            ma.SetLocalityDistance(localityDistance);
            for (i = 0; i < count; i++)
            {
                // Nodes are named by their index as text and all start active.
                ma.SetName(Convert.ToString(i), i);
                ma.SetActive(true, i);
            }

            foreach (AgraphLine l in lines)
            {
                int nr = l.getNrOfSegments();
                for (int segcount = 0; segcount < nr; segcount++)
                {
                    AgraphLineSegment als = l.getSegment(segcount);
                    int curindex = als.getIndex();
                    int nrcons = als.getNrOfConnects();

                    for (int nr2 = 0; nr2 < nrcons; nr2++)
                    {
                        if (als.connectionActive(nr2))
                        {
                            int conindex = als.getConnectedIndex(nr2);

                            // A segment connected to its own index adds no edge.
                            if (conindex == curindex)
                            {
                                continue;

                            }

                            // An index below 0 means a segment was left without a number; it is
                            // reported and the edge skipped.
                            if (conindex < 0 || curindex < 0)
                                MessageBox.Show("Writing: " + curindex.ToString() + ", " + conindex.ToString(), "Analyzer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            else
                            {
                                ma.SetConnection(true, curindex, conindex);
                                ma.SetConnection(true, conindex, curindex);
                            }
                        }
                    }
                }
            }
            ma.CreateDistanceMatrixUsingVertexList();

            // A graph with unconnected nodes is only reported; the analyzer is still returned and
            // used.
            if (ma.UnconnectedNodes())
            {
                MessageBox.Show("Unconnected lines detected, calculations corrupt", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return ma;

        }

        /// <summary>
        /// Writes the unzoomed size, the line and union counts, then each line and each union.
        /// Example: a control 1200 wide at zoom 2 stores 600.
        /// </summary>
        public void SaveToAgraphStream(AgraphFileStream outstream)
        {
            outstream.addInt((int)(this.Width / currentZoom + 0.5));
            outstream.addInt((int)(this.Height / currentZoom + 0.5));
            outstream.addInt(lines.Count);
            outstream.addInt(unions.Count);
            foreach (AgraphLine l in lines)
                outstream.addAgraphLine(l);
            foreach (AgraphUnion u in unions)
                outstream.addAgraphUnion(u);
        }

        /// <summary>
        /// Replaces the canvas contents with a stream's contents. The size is read before Clear,
        /// and every line is added to both lines and the drawer. Only streams whose version is
        /// above 1.0 carry links and unions, which are attached by looking up the loaded lines.
        /// </summary>
        public void LoadFromAgraphStream(AgraphFileStream instream)
        {
            this.Width = instream.getInt();
            this.Height = instream.getInt();
            Clear();
            int nr = instream.getInt();
            for (int i = 0; i < nr; i++)
            {
                AgraphLine l = instream.getAgraphLine();
                lines.Add(l);
                canvasItems.AddDrawableItem(l);
            }

            if (instream.Version() > 1.0)
            {
                ArrayList links = instream.getAgraphLinks();
                foreach (AgraphLink link in links)
                    link.attach(lines);
                nr = instream.getInt();

                for (int i = 0; i < nr; i++)
                {
                    AgraphUnion u = instream.getAgraphUnion();
                    u.attach(lines);
                    unions.Add(u);
                }
            }

            // When the first line has no links, as with a stream without stored links, links are
            // rebuilt by testing each pair of lines once (j > i) for crossing.
            if (lines.Count > 0 && ((AgraphLine)lines[0]).nrOfLinks() == 0)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    for (int j = i + 1; j < lines.Count; j++)
                    {
                        if (((AgraphLine)lines[i]).LineIntersect((AgraphLine)lines[j]))
                        {
                            ((AgraphLine)lines[i]).createLinkIfNotPresent((AgraphLine)lines[j]);
                        }
                    }
                    ((AgraphLine)lines[i]).invalidate();
                }
            }
            // Separate passes over lines: every line generates its segments before any line
            // attaches them, and union segments are built last.
            foreach (AgraphLine l in lines)
                l.generateLineSegments();

            foreach (AgraphLine l in lines)
            {
                l.attachLineSegments();
            }

            foreach (AgraphUnion u in unions)
            {
                u.createUnionSegments();
            }
        }
        #endregion

        #region EventHandling

        /// <summary>
        /// Left clicks finish or start a zoom window, create lines in two clicks, or select a line
        /// and start an endpoint drag; right clicks open the intersection, line or background menu.
        /// Both buttons are tested, not one or the other.
        /// </summary>
        private void mouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (uiLock)
                return;

            if (e.Button == MouseButtons.Left)
            {
                if (zoomMode)
                {
                    // Second zoom click: erase the outline, normalize the corners, then zoom by
                    // the factor that fits the rectangle, capped at 6000 pixels.
                    if (draggingZoomWindow)
                    {
                        draggingZoomWindow = false;
                        invalidateZoomWindow();

                        alignZoomPoints();
                        float zoom = calculateZoomFactor();

                        //limit max screen size to 6000
                        if ((this.Width * zoom > 6000 || this.Height * zoom > 6000) && this.Width > this.Height)
                            zoom = 6000 / this.Width;
                        else if (this.Height * zoom > 6000)
                            zoom = 6000 / this.Height;

                        float newZoom = zoom * currentZoom;

                        SetZoom(newZoom);
                        // The rectangle's center in current pixels, times the zoom factor, is
                        // where it lies after zooming. Example: corners (100, 100) and (300, 200)
                        // at factor 2 give the center (400, 300).
                        parentCanvas.ViewportCenter = new Point((int)((secondZoomPoint.X + firstZoomPoint.X) * zoom / 2),
                            (int)((secondZoomPoint.Y + firstZoomPoint.Y) * zoom / 2));

                        // The field is set directly, so the zoom mode ends after one zoom.
                        zoomMode = false;
                    }
                    else
                    {
                        draggingZoomWindow = true;
                        firstZoomPoint.X = e.X;
                        firstZoomPoint.Y = e.Y;
                    }
                }
                else if (createLineMode)
                {
                    Point tp = new Point(e.X, e.Y);
                    if (snapToGrid)
                    {
                        // Moves the click to the center of its grid cell: with a grid of 20, x =
                        // 47 gives 47 - 7 + 10 = 50.
                        int modx = e.X % canvasItems.gridSize;
                        int mody = e.Y % canvasItems.gridSize;
                        tp.Offset(-modx + canvasItems.gridSize / 2, -mody + canvasItems.gridSize / 2);

                    }
                    if (draggingNewLine)
                    {
                        draggingNewLine = false;
                        InvalidateCurrentLine();
                        // Second click: fix the end, link the new line to every line it crosses,
                        // regenerate segments and deselect the line.
                        currentLine.setSecondPoint(tp);
                        updateLineLinks(currentLine);
                        regenerateInvalidated();
                        InvalidateCurrentLine();
                        currentLine = null;
                    }
                    else
                    {
                        PointF pf = new PointF();
                        pf.X = tp.X;
                        pf.Y = tp.Y;
                        // First click: the new line starts with both points at the click and with
                        // the current zoom, then copies the current display flags.
                        AgraphLine l = new AgraphLine(pf, pf, serialNumber++, currentZoom);
                        l.DrawDisconnect = showDisconected;
                        l.DrawMerged = showMerged;
                        l.DrawSplitter = showBarrier;
                        l.Text = string.Empty;
                        l.DrawRoot = showRoot;
                        canvasItems.AddDrawableItem(l);
                        lines.Add(l);
                        draggingNewLine = true;
                        if (currentLine != null)
                            InvalidateCurrentLine();
                        currentLine = l;
                        // A new line changes the graph, so the analyzer is dropped.
                        matrixCache = null;
                    }
                }
                else
                {
                    if (currentLine != null)
                    {
                        // The first endpoint is tested first, so when both are within 10 pixels
                        // the first endpoint is dragged; a click away from both deselects the
                        // line.
                        if (distance(currentLine.getFirstPoint(), e.Location) < 10)
                        {
                            draggingFirstPoint = true;
                            draggingSecondPoint = false;
                        }
                        else if (distance(currentLine.getSecondPoint(), e.Location) < 10)
                        {
                            draggingSecondPoint = true;
                            draggingFirstPoint = false;
                        }
                        else
                        {
                            InvalidateCurrentLine();
                            currentLine = null;
                        }
                    }

                    if (!draggingFirstPoint && !draggingSecondPoint)
                    {
                        Drawable d = canvasItems.findAtPosition(e.X, e.Y);
                        if (d != null)
                        {
                            // The exact type is compared, so only a drawable whose type is
                            // AgraphLine itself gets selected.
                            if (d.GetType() == typeof(AgraphLine))
                            {
                                if (currentLine != null)
                                {
                                    InvalidateCurrentLine();
                                }
                                currentLine = (AgraphLine)d;
                                InvalidateCurrentLine();
                            }
                        }
                    }
                }
            }

            if (e.Button == MouseButtons.Right)
            {
                ArrayList intersectedLines = canvasItems.findIntersection(e.X, e.Y);
                Drawable drawable = canvasItems.findAtPosition(e.X, e.Y);

                // Deal with intersecting lines
                if ((intersectedLines != null) && (intersectedLines.Count > 1))
                {
                    firstIntersected = (AgraphLine)intersectedLines[0];
                    secondIntersected = (AgraphLine)intersectedLines[1];

                    // Menu texts are set from the pair's current state, so each item offers the
                    // opposite action.
                    if (firstIntersected.isDisconnectedFrom(secondIntersected))
                        connectivityToolStripMenuItem.Text = "Connect";
                    else
                        connectivityToolStripMenuItem.Text = "Disconnect";

                    if (firstIntersected.sameUnionAs(secondIntersected))
                    {
                        conductivityToolStripMenuItem.Text = "Unmerge";
                        if (!firstIntersected.canSeparateFrom(secondIntersected))
                        {
                            unmerge1ToolStripMenuItem.Visible = false;
                            unmerge2ToolStripMenuItem.Visible = false;
                        }
                        else
                        {
                            unmerge1ToolStripMenuItem.Visible = true;
                            unmerge1ToolStripMenuItem.Text = firstIntersected.Name;
                            if(unmerge1ToolStripMenuItem.Text == "")
                                unmerge1ToolStripMenuItem.Text = "Unnamed line";
                            unmerge2ToolStripMenuItem.Visible = true;
                            unmerge2ToolStripMenuItem.Text = secondIntersected.Name;
                            if(unmerge2ToolStripMenuItem.Text == "")
                                unmerge2ToolStripMenuItem.Text = "Unnamed line";
                        }
                    }
                    else
                    {
                        unmerge1ToolStripMenuItem.Visible = false;
                        unmerge2ToolStripMenuItem.Visible = false;
                        conductivityToolStripMenuItem.Text = "Merge";
                    }

                    intersectionPoint = firstIntersected.FindIntersection(secondIntersected);
                    // The menu opens at the crossing point, not at the mouse position.
                    intersectionMenuStrip.Show(this,
                        new Point((int)intersectionPoint.X, (int)intersectionPoint.Y));
                }
                else
                {
                    // Give option to modify properties (generic right click) or if we have an active or hot shape
                    // and it's a line, open line properties dialog
                    if (drawable != null)
                    {
                        if (drawable.GetType() == typeof(AgraphLine))
                        {
                            // The old selection is repainted before and the new one after the
                            // change, so both areas redraw.
                            InvalidateCurrentLine();
                            currentLine = (AgraphLine)drawable;
                            InvalidateCurrentLine();

                            // An unnamed line is labelled by its number.
                            if (currentLine.Name == string.Empty)
                            {
                                LinePropertyTextBox.Text = lineNumberText(currentLine);
                                if (LinePropertyTextBox.Text == string.Empty)
                                    LinePropertyTextBox.Text = "Generic line name";
                            }
                            else
                                LinePropertyTextBox.Text = currentLine.Name;

                            lineMenuStrip.Show(this, e.Location);
                        }
                    }
                    else
                        backgroundMenuStrip.Show(this, e.Location);
                }

            }
        }

        /// <summary>
        /// The number of a line from the matrix index of each segment, for example Line 3 - 4 - 5;
        /// an index of -1 on the first segment means the line has not been numbered yet, and the
        /// text is empty.
        /// </summary>
        private string lineNumberText(AgraphLine line)
        {
            // Segment indexes exist only after CreateMatrixAnalyzer has numbered the lines, so
            // until then the text is empty.
            if (line.getMatrixIndex(0) == -1)
                return string.Empty;
            string tmp = "Line " + line.getMatrixIndex(0);
            for (int i = 1; i < line.getNrOfSegments(); ++i)
                tmp = tmp + " - " + line.getMatrixIndex(i);
            return tmp;
        }

        /// <summary>
        /// Only one drag state acts per move, tested in this order; the line's area is invalidated
        /// before its point moves. The new line's end follows the mouse without relinking, because
        /// links are computed on the second click or mouse up.
        /// </summary>
        private void mouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (uiLock)
                return;
            currentMousePosition.X = e.X;
            currentMousePosition.Y = e.Y;
            if (draggingZoomWindow)
            {
                invalidateZoomWindow();
                secondZoomPoint.X = e.X;
                secondZoomPoint.Y = e.Y;
                invalidateZoomWindow();
            }
            else if (draggingNewLine)
            {
                InvalidateCurrentLine();
                currentLine.setSecondPoint(new Point(e.X, e.Y));
            }
            else if (draggingFirstPoint)
            {
                InvalidateCurrentLine();
                currentLine.setFirstPoint(new Point(e.X, e.Y));
            }
            else if (draggingSecondPoint)
            {
                InvalidateCurrentLine();
                currentLine.setSecondPoint(new Point(e.X, e.Y));
            }

        }

        /// <summary>
        /// For every line, rebuilds geometry and segments; then in separate passes attaches
        /// segments and rebuilds union segments. Callers run it after any change to points or
        /// connections.
        /// </summary>
        public void regenerateInvalidated()
        {
            foreach (AgraphLine l in lines)
            {
                l.generateGeomeryData();
                l.generateLineSegments();
            }
            foreach (AgraphLine l in lines)
            {
                l.attachLineSegments();
            }
            foreach (AgraphUnion u in unions)
            {
                u.createUnionSegments();
            }
        }

        /// <summary>
        /// Invalidates every line first and then runs the segment, attach and union passes; unlike
        /// regenerateInvalidated it does not call generateGeomeryData itself.
        /// </summary>
        public void regenerateAll()
        {
            foreach (AgraphLine l in lines)
            {
                l.invalidate();
            }
            foreach (AgraphLine l in lines)
            {
                l.generateLineSegments();
            }
            foreach (AgraphLine l in lines)
            {
                l.attachLineSegments();
            }
            foreach (AgraphUnion u in unions)
            {
                u.createUnionSegments();
            }
        }

        /// <summary>
        /// An endpoint drag is committed on release: links and segments are recomputed once here,
        /// not on each move. Both drag flags are cleared on any button's release.
        /// </summary>
        private void mouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (uiLock)
                return;
            if (currentLine != null && (draggingFirstPoint || draggingSecondPoint))
            {
                updateLineLinks(currentLine);
                regenerateInvalidated();
            }
            draggingFirstPoint = false;
            draggingSecondPoint = false;
        }

        /// <summary>
        /// The drawer paints the background and items first; line numbers, the selected line and
        /// the zoom outline are drawn on top.
        /// </summary>
        private void draw(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            canvasItems.drawAll(g);

            if (showNumbers)
            {
                Font font = new Font("Verdana", 8);
                foreach (AgraphLine l in lines)
                {
                    PointF first = l.getFirstPoint();
                    PointF second = l.getSecondPoint();
                    // Numbers sit 4 pixels right of and below each line's midpoint, and lines that
                    // have not been indexed draw an empty string.
                    g.DrawString(lineNumberText(l), font, Brushes.Black, (first.X + second.X) / 2 + 4, (first.Y + second.Y) / 2 + 4);
                }
                font.Dispose();
            }

            if (currentLine != null)
            {
                Pen aPen = new Pen(Color.Black, 1);

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The circles have a diameter of 10 and are centered on the endpoints that can be
                // grabbed within 10 pixels.
                g.DrawEllipse(aPen, currentLine.getFirstPoint().X - 5, currentLine.getFirstPoint().Y - 5, 10, 10);
                g.DrawEllipse(aPen, currentLine.getSecondPoint().X - 5, currentLine.getSecondPoint().Y - 5, 10, 10);
                currentLine.Draw(g);
                aPen.Dispose();
            }
            if (draggingZoomWindow)
            {
                Pen p = new Pen(Color.Black, 1);
                g.DrawRectangle(p, getZoomrectangle());
                p.Dispose();
            }
        }

        /// <summary>
        /// Draws every line but the selected one.
        /// </summary>
        public void drawFixedLines(System.Drawing.Graphics g)
        {
            foreach (AgraphLine l in lines)
                if (l != currentLine)
                    l.Draw(g);
        }

        /// <summary>
        /// Renders the background and the lines at the control's current size; the selected line is
        /// left out because drawFixedLines skips it, and the caller owns the returned bitmap.
        /// </summary>
        public Bitmap SaveLineSnapshotBitmap()
        {
            System.Drawing.Bitmap tmpBm = new System.Drawing.Bitmap(this.Bounds.Width, this.Bounds.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(tmpBm);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            canvasItems.DrawBackground(g);
            drawFixedLines(g);
            g.Dispose();

            return tmpBm;
        }

        /// <summary>
        /// maxtrixUpdated is read once the dialog has closed; the lock set here keeps the canvas
        /// from being edited while it is open.
        /// </summary>
        private void LineProperties_Click(object sender, EventArgs e)
        {
            UiLock = true;
            AgraphLinePropertiesDialog d = new AgraphLinePropertiesDialog(currentLine, this);
            d.ShowDialog();
            // The analyzer is dropped only when the dialog reports a change to the matrix.
            if (d.maxtrixUpdated())
                matrixCache = null;
        }

        /// <summary>
        /// Clears IsRoot on every line so exactly one line is root, then recolours. The analyzer is
        /// kept because the root is looked up on each colouring.
        /// </summary>
        private void MakeRoot_Click(object sender, EventArgs e)
        {
            foreach (AgraphLine l in lines)
                l.IsRoot = false;

            currentLine.IsRoot = true;
            CalculateLineTempratures();
            this.Invalidate();
        }

        /// <summary>
        /// deleteCurrentLine requires the line menu's line to still be selected.
        /// </summary>
        private void DeleteCurrentLine_Click(object sender, EventArgs e)
        {
            deleteCurrentLine();
        }

        private void ContextMenu_DropDownClosed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The size entered is in current zoomed pixels; lines are not rescaled.
        /// </summary>
        private void ChangeSize_Click(object sender, EventArgs e)
        {
            EnterSizeDialog esd = new EnterSizeDialog();
            esd.setCurrentX(this.Width);
            esd.setCurrentY(this.Height);
            DialogResult dr = esd.ShowDialog();
            if (dr == DialogResult.OK)
            {
                this.Width = esd.xDialogResult();
                this.Height = esd.yDialogResult();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Connects the pair if disconnected; otherwise disconnects it, except when both lines are
        /// in one union, which leaves them connected. Then the analyzer is dropped, segments
        /// regenerated and the crossing repainted.
        /// </summary>
        private void ToggleConnectivity_Click(object sender, EventArgs e)
        {
            if (firstIntersected.isDisconnectedFrom(secondIntersected))
            {
                firstIntersected.connect(secondIntersected);
            }
            else
            {
                if (!firstIntersected.sameUnionAs(secondIntersected))
                    firstIntersected.disConnect(secondIntersected);
            }
            matrixCache = null;
            regenerateInvalidated();
            InvalidateCurrentIntersection();
        }

        /// <summary>
        /// Acts on every link of the selected line, so the analyzer is dropped and all segments
        /// regenerated.
        /// </summary>
        private void disconnectAll_Click(object sender, EventArgs e)
        {
            currentLine.disConnectAll();
            matrixCache = null;
            regenerateInvalidated();
            this.Invalidate();
        }

        private void connectAll_Click(object sender, EventArgs e)
        {
            currentLine.connectAll();
            matrixCache = null;
            regenerateInvalidated();
            this.Invalidate();
        }

        /// <summary>
        /// Takes the first line of the pair out of its union; only the two lines' union areas are
        /// repainted.
        /// </summary>
        private void RemoveFirstLineFromUnion_Click(object sender, EventArgs e)
        {
            firstIntersected.leaveAndUpdateUnion();
            matrixCache = null;
            InvalidateCurrentIntersectedLines();
        }

        private void RemoveSecondLineFromUnion_Click(object sender, EventArgs e)
        {
            secondIntersected.leaveAndUpdateUnion();
            matrixCache = null;
            InvalidateCurrentIntersectedLines();
        }

        /// <summary>
        /// Splits the pair's union when they share one that can be separated, and merges them
        /// otherwise. A returned union is added to the list; a null result prunes inactive unions
        /// instead. Afterwards every union rebuilds its segments.
        /// </summary>
        private void ToggleUnity_Click(object sender, EventArgs e)
        {
            if (firstIntersected.sameUnionAs(secondIntersected))
            {
                if (firstIntersected.canSeparateFrom(secondIntersected))
                {
                    AgraphUnion au = firstIntersected.splitUnion(secondIntersected);

                    if (au == null)
                        removeUnusedUnions();
                    else
                    {
                        unions.Add(au);
                    }
                }
            }
            else
            {
                AgraphUnion au = firstIntersected.mergeUnion(secondIntersected);
                if (au == null)
                {
                    removeUnusedUnions();
                }
                else
                {
                    unions.Add(au);
                }
            }
            matrixCache = null;
            InvalidateCurrentIntersectedLines();

            foreach (AgraphUnion au in unions)
                au.createUnionSegments();
        }

        private void ShowUnionColorDialog_Click(object sender, EventArgs e)
        {
            DialogResult colorResult = unionColorDialog.ShowDialog();
            if (colorResult == DialogResult.OK)
            {
                // The colour is stored on the line either way; a line on its own repaints only its
                // area, otherwise the union's larger area is repainted.
                if (currentLine.independent())
                {
                    currentLine.CustomColor = unionColorDialog.Color;
                    InvalidateCurrentLine();
                }
                else
                {
                    currentLine.CustomColor = unionColorDialog.Color;
                    InvalidateCurrentUnion();
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the three context menu strips created with it as container; the
            // colour dialog is not added to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lineMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.LinePropertyTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeRootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectAllLinksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectAllLinksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.intersectionMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.connectivityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.conductivityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unmerge1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unmerge2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unionColorDialog = new System.Windows.Forms.ColorDialog();
            this.lineMenuStrip.SuspendLayout();
            this.backgroundMenuStrip.SuspendLayout();
            this.intersectionMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lineMenuStrip
            // 
            this.lineMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LinePropertyTextBox,
            this.toolStripSeparator1,
            this.propertiesToolStripMenuItem,
            this.disconnectAllLinksToolStripMenuItem,
            this.connectAllLinksToolStripMenuItem,
            this.makeRootToolStripMenuItem,
            this.setToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.lineMenuStrip.Name = "lineMenuStrip";
            this.lineMenuStrip.Size = new System.Drawing.Size(174, 187);
            // 
            // LinePropertyTextBox
            // 
            this.LinePropertyTextBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.LinePropertyTextBox.Name = "LinePropertyTextBox";
            this.LinePropertyTextBox.ReadOnly = true;
            this.LinePropertyTextBox.Size = new System.Drawing.Size(100, 21);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(170, 6);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.LineProperties_Click);
            // 
            // makeRootToolStripMenuItem
            // 
            this.makeRootToolStripMenuItem.Name = "makeRootToolStripMenuItem";
            this.makeRootToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.makeRootToolStripMenuItem.Text = "Make root";
            this.makeRootToolStripMenuItem.Click += new System.EventHandler(this.MakeRoot_Click);
            // 
            // setToolStripMenuItem
            // 
            this.setToolStripMenuItem.Name = "setToolStripMenuItem";
            this.setToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.setToolStripMenuItem.Text = "Set custom color";
            this.setToolStripMenuItem.Click += new System.EventHandler(this.ShowUnionColorDialog_Click);
            // 
            // disconnectAllLinksToolStripMenuItem
            // 
            this.disconnectAllLinksToolStripMenuItem.Name = "disconnectAllLinksToolStripMenuItem";
            this.disconnectAllLinksToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.disconnectAllLinksToolStripMenuItem.Text = "Disconnect all links";
            this.disconnectAllLinksToolStripMenuItem.Click += new System.EventHandler(this.disconnectAll_Click);
            // 
            // connectAllLinksToolStripMenuItem
            // 
            this.connectAllLinksToolStripMenuItem.Name = "connectAllLinksToolStripMenuItem";
            this.connectAllLinksToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.connectAllLinksToolStripMenuItem.Text = "Connect all links";
            this.connectAllLinksToolStripMenuItem.Click += new System.EventHandler(this.connectAll_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.DropDownClosed += new System.EventHandler(this.ContextMenu_DropDownClosed);
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteCurrentLine_Click);
            // 
            // backgroundMenuStrip
            // 
            this.backgroundMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setSizeToolStripMenuItem});
            this.backgroundMenuStrip.Name = "backgroundMenuStrip";
            this.backgroundMenuStrip.Size = new System.Drawing.Size(124, 26);
            // 
            // setSizeToolStripMenuItem
            // 
            this.setSizeToolStripMenuItem.Name = "setSizeToolStripMenuItem";
            this.setSizeToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
            this.setSizeToolStripMenuItem.Text = "Set Size";
            this.setSizeToolStripMenuItem.Click += new System.EventHandler(this.ChangeSize_Click);
            // 
            // intersectionMenuStrip
            // 
            this.intersectionMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectivityToolStripMenuItem,
            this.conductivityToolStripMenuItem});
            this.intersectionMenuStrip.Name = "intersectionMenuStrip";
            this.intersectionMenuStrip.Size = new System.Drawing.Size(144, 48);
            // 
            // connectivityToolStripMenuItem
            // 
            this.connectivityToolStripMenuItem.Name = "connectivityToolStripMenuItem";
            this.connectivityToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.connectivityToolStripMenuItem.Text = "connectivity";
            this.connectivityToolStripMenuItem.Click += new System.EventHandler(this.ToggleConnectivity_Click);
            // 
            // conductivityToolStripMenuItem
            // 
            this.conductivityToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unmerge1ToolStripMenuItem,
            this.unmerge2ToolStripMenuItem});
            this.conductivityToolStripMenuItem.Name = "conductivityToolStripMenuItem";
            this.conductivityToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.conductivityToolStripMenuItem.Text = "conductivity";
            this.conductivityToolStripMenuItem.Click += new System.EventHandler(this.ToggleUnity_Click);
            // 
            // unmerge1ToolStripMenuItem
            // 
            this.unmerge1ToolStripMenuItem.Name = "unmerge1ToolStripMenuItem";
            this.unmerge1ToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.unmerge1ToolStripMenuItem.Text = "Unmerge1";
            this.unmerge1ToolStripMenuItem.Visible = false;
            this.unmerge1ToolStripMenuItem.Click += new System.EventHandler(this.RemoveFirstLineFromUnion_Click);
            // 
            // unmerge2ToolStripMenuItem
            // 
            this.unmerge2ToolStripMenuItem.Name = "unmerge2ToolStripMenuItem";
            this.unmerge2ToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.unmerge2ToolStripMenuItem.Text = "Unmerge2";
            this.unmerge2ToolStripMenuItem.Visible = false;
            this.unmerge2ToolStripMenuItem.Click += new System.EventHandler(this.RemoveSecondLineFromUnion_Click);
            // 
            // lineCanvasControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "lineCanvasControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.draw);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mouseUp);
            this.lineMenuStrip.ResumeLayout(false);
            this.lineMenuStrip.PerformLayout();
            this.backgroundMenuStrip.ResumeLayout(false);
            this.intersectionMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
    }

}
