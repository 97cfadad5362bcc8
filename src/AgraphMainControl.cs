/*
 * Runs an interactive graph editor on a WinForms canvas. Mouse clicks add nodes and connectors to
 * one shared item list, select them and drag them, and context menus rename, renumber, recolour,
 * root, toggle or delete them. Queries, drawing passes, saving and analysis walk that list and
 * tell nodes from connectors by their exact type. Nodes placed by mouse take the next index, and
 * renumbering and removal shift the other nodes so indices run from 0 to the node count minus one.
 * Temperature colouring builds a MatrixAnalyzer from the list and maps each node's result to a
 * colour, and Save writes the list and the view flags as XML.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Agraph.Canvas;
using Agraph.Tools;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Pen = System.Drawing.Pen;

#endregion

namespace Agraph
{
    /// <summary>
    /// There is one selected item, held in selectedItem. The modifier keys are tracked from this
    /// control's own key events, so they only register while the control has keyboard focus.
    /// </summary>
    public class AgraphMainControl : UserControl
    {
        /// <summary>
        /// Holds nodes and connectors in the order they were added. Hit testing picks the first
        /// match in this order, and Save writes items in this order.
        /// </summary>
        private ArrayList items = new ArrayList();
        /// <summary>
        /// Refreshed from NodeCount when a node is placed and reset to zero by Clear. NodeCount
        /// itself recounts the list on every call.
        /// </summary>
        private int nodeCount;
        /// <summary>
        /// The single selected node or connector, or null. The selection helpers keep each item's
        /// Select flag in step with this field.
        /// </summary>
        private Drawable selectedItem = null;
        /// <summary>
        /// Set by a left press on a node and cleared when the left button is released. OnMouseMove
        /// moves the selected node only while this is set.
        /// </summary>
        private bool dragging = false;
        /// <summary>
        /// Modifier state as last reported by keyDown and keyUp. These flags change how clicks add
        /// nodes and connectors.
        /// </summary>
        private bool shiftDown, ctrlDown, altDown = false;
        /// <summary>
        /// Pixel spacing for both the grid lines and snapping. Snapping puts nodes at the centre of
        /// a cell, which is 50 px in from its lines at this size.
        /// </summary>
        private int gridSize = 100;
        private bool showGrid = true;
        private bool snapToGrid = true;
        private bool showRoot = true;
        private bool showNumbers = true;
        /// <summary>
        /// 0 draws nodes in their fill colour. Any other value draws temperature colours, and
        /// values 1 to 4 choose the measure in CalculateNodeTempratures.
        /// </summary>
        private int nodeColorMode;
        private Color gridColor = Color.FromArgb(240, 240, 240);
        private Image backgroundImage = null;
        private string fileName = string.Empty;
        /// <summary>
        /// Chooses what a left click does. NODE places nodes, CONNECTOR joins nodes, and any other
        /// state only selects and drags.
        /// </summary>
        public DRAW_STATE DrawState = DRAW_STATE.NONE;
        /// <summary>
        /// Switches calculateTemperatureColor from the colour bands to a grey ramp.
        /// </summary>
        public bool useGrayScale = false;
        /// <summary>
        /// These three output flags are only stored here and written by Save.
        /// </summary>
        public bool outputSummary = true;
        public bool outputInternalDistances = false;
        public bool outputConnections = false;
        /// <summary>
        /// Supplies MergeRectangles, which lets the control repaint the union of the changed areas
        /// instead of the whole control.
        /// </summary>
        private CanvasDrawer canvasItems;
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent has to run first so the menus exist before any click can reach them.
        /// </summary>
        public AgraphMainControl()
        {
            InitializeComponent();
            canvasItems = new CanvasDrawer(this);
        }

        /// <summary>
        /// Kept in its own field, and OnPaint and SaveAsBitmap draw it unscaled at the top-left
        /// corner. Setting it repaints the control.
        /// </summary>
        public override Image BackgroundImage
        {
            get
            {
                return backgroundImage;
            }
            set
            {
                backgroundImage = value;
                Invalidate();
            }
        }

        public void ClearBackgroundImage()
        {
            backgroundImage = null;
            Invalidate();
        }

        /// <summary>
        /// Keeps only the file name with its extension removed, shown on the canvas by
        /// DrawFileName; a name with no extension is kept whole.
        /// </summary>
        public string FileName
        {
            set
            {
                fileName = Path.GetFileNameWithoutExtension(value);
            }
        }

        public bool ShowGrid
        {
            get
            {
                return showGrid;
            }
            set
            {
                showGrid = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Changing the flag repaints the control. Snapping applies to later node placements and to
        /// drag releases.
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
                Invalidate();
            }
        }

        /// <summary>
        /// Recounts by scanning the whole list on every call, so the cost grows with the number of
        /// items. Only objects whose exact type is Node are counted.
        /// </summary>
        public int NodeCount
        {
            get
            {
                int count = 0;
                foreach (Drawable d in items)
                {
                    if (d.GetType() == typeof(Node))
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Pushes the flag to every existing node so they all agree. OnMouseDown copies the same
        /// flag into each new node.
        /// </summary>
        public bool ShowRoot
        {
            get
            {
                return showRoot;
            }
            set
            {
                showRoot = value;
                foreach (Drawable d in items)
                {
                    if (d.GetType() == typeof(Node))
                        ((Node)d).DrawRoot = ShowRoot;
                }
                Invalidate();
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
                foreach (Drawable d in items)
                {
                    if (d.GetType() == typeof(Node))
                        ((Node)d).DrawNumber = showNumbers;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// The setter only switches nodes between fill-colour and temperature drawing. The
        /// temperature colours come from CalculateNodeTempratures, which this setter does not call.
        /// </summary>
        public int NodeColorMode
        {
            get
            {
                return this.nodeColorMode;
            }
            set
            {
                this.nodeColorMode = value;
                foreach (Drawable d in items)
                {
                    if (d.GetType() == typeof(Node))
                        if (this.nodeColorMode == 0)
                            ((Node)d).DrawTemperature(false);
                        else
                            ((Node)d).DrawTemperature(true);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Returns the first node whose Index matches, or null when none does, for example for an
        /// index of -1.
        /// </summary>
        public Node GetNode(int index)
        {
            foreach (Drawable d in items)
            {
                if (d.GetType() == typeof(Node))
                {
                    if (((Node)d).Index == index)
                        return (Node)d;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when nothing is selected or when the selected item is a connector.
        /// </summary>
        public int GetselectedNodeIndex()
        {
            if (selectedItem != null && selectedItem.GetType() == typeof(Node))
                return ((Node)selectedItem).Index;
            return -1;
        }

        /// <summary>
        /// Connectors are gathered in a first pass and removed in a second. Removing from an
        /// ArrayList while a foreach is enumerating it throws.
        /// </summary>
        public void RemoveConnectors()
        {
            ArrayList conItems = new ArrayList();
            foreach (Drawable d in items)
            {
                if (d.GetType() == typeof(Connector))
                    conItems.Add(d);
            }
            foreach (Drawable d in conItems)
            {
                ((Connector)d).detachConnector();
                items.Remove(d);
            }
            conItems.Clear();
            conItems = null;
            Invalidate();
        }

        /// <summary>
        /// Repaints only the old selection's hull, then clears the Select flag on every item, not
        /// just on the tracked one.
        /// </summary>
        public void unselectCurrentSelected()
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                    Invalidate(((Node)selectedItem).Hull());
                else
                    if (selectedItem.GetType() == typeof(Connector))
                        Invalidate(((Connector)selectedItem).Hull());
            }
            foreach (Drawable d in items)
                d.Select(false);
            selectedItem = null;
        }

        /// <summary>
        /// Unselecting first means at most one item carries the Select flag.
        /// </summary>
        private void selectDrawable(Drawable newSelect)
        {
            unselectCurrentSelected();
            newSelect.Select(true);
            selectedItem = newSelect;
            if (newSelect.GetType() == typeof(Node))
            {
                Invalidate(((Node)newSelect).Hull());
            }
            else
                if (newSelect.GetType() == typeof(Connector))
                {
                    Invalidate(((Connector)newSelect).Hull());
                }
        }

        /// <summary>
        /// A node rebuilds its hull before its text changes, while a connector only takes the new
        /// text. The caller is responsible for repainting.
        /// </summary>
        public void SetselectedItemName(string text)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                    ((Node)selectedItem).createHull();
                selectedItem.Text = text;
            }
        }

        /// <summary>
        /// Moves the selected node to a new index and shifts the nodes in between by one, so
        /// indices stay unique and contiguous. With nodes 0 to 4, moving node 1 to 3 turns nodes 2
        /// and 3 into 1 and 2, and the moved node becomes 3. Moving node 3 to 1 turns nodes 1 and 2
        /// into 2 and 3. Indices outside 0 to NodeCount minus 1 are ignored. Each node's Code is
        /// rewritten to match its new index.
        /// </summary>
        public void SetselectedNodeIndex(int index)
        {
            if (selectedItem != null && selectedItem.GetType() == typeof(Node))
            {
                int newIndex = index;
                int oldIndex = ((Node)selectedItem).Index;
                if (newIndex > -1 && newIndex < NodeCount)
                {
                    if (newIndex == oldIndex)
                        return;
                    if (newIndex > oldIndex)
                    {
                        foreach (Drawable d in items)
                        {
                            if (d.GetType() == typeof(Node))
                            {
                                if (((Node)d).Index > oldIndex && ((Node)d).Index <= newIndex)
                                {
                                    ((Node)d).Index -= 1;
                                    ((Node)d).Code = Convert.ToString(((Node)d).Index);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (Drawable d in items)
                        {
                            if (d.GetType() == typeof(Node))
                            {
                                if (((Node)d).Index < oldIndex && ((Node)d).Index >= newIndex)
                                {
                                    ((Node)d).Index += 1;
                                    ((Node)d).Code = Convert.ToString(((Node)d).Index);
                                }
                            }
                        }
                    }
                    selectedItem.Code = Convert.ToString(newIndex);
                    ((Node)selectedItem).Index = newIndex;
                }
            }
        }

        /// <summary>
        /// Recolours every node, not only the selected one.
        /// </summary>
        public void SetNodeColor(Color color)
        {
            foreach (Drawable d in items)
            {
                if (d.GetType() == typeof(Node))
                {
                    ((Node)d).FillColor = color;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Appends the item without repainting or renumbering. Callers add a node with a fitting
        /// index and invalidate the control themselves.
        /// </summary>
        public void AddDrawableItem(Drawable item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Removing a node first removes each connector that touches it, then closes the gap in the
        /// indices, then recomputes temperatures. That recomputation can show the warning dialogs
        /// of GetMatrixAnalyzer and CalculateNodeTempratures.
        /// </summary>
        public void RemoveDrawableItem(Drawable item)
        {
            if (items.Contains(item))
            {
                if (item.GetType() == typeof(Node))
                {
                    bool removed = true;
                    // The scan restarts after each removal because changing the list ends the
                    // foreach. It stops once a full pass finds no matching connector. Connectors
                    // are matched by the Code of their end nodes, not by reference.
                    while (removed)
                    {
                        removed = false;
                        foreach (Drawable d in items)
                        {
                            if (d.GetType() == typeof(Connector))
                            {
                                if (((Connector)d).FirstNode.Code == ((Node)item).Code ||
                                                            ((Connector)d).SecondNode.Code == ((Node)item).Code)
                                {
                                    ((Connector)d).detachConnector();
                                    items.Remove(d);
                                    removed = true;
                                    break;
                                }
                            }
                        }
                    }
                    // For example, removing index 2 from nodes 0 to 4 renumbers nodes 3 and 4 to 2
                    // and 3 and rewrites their Code.
                    int index = ((Node)item).Index;

                    foreach (Drawable d in items)
                    {
                        if (d.GetType() == typeof(Node))
                        {
                            if (((Node)d).Index > index)
                            {
                                ((Node)d).Index -= 1;
                                ((Node)d).Code = Convert.ToString(((Node)d).Index);
                            }
                        }

                    }
                }
                else
                    if (item.GetType() == typeof(Connector))
                    {
                        ((Connector)item).detachConnector();
                    }
                items.Remove(item);
                // The selection is dropped whatever it was, since the removed item may have been
                // the selected one.
                selectedItem = null;
                CalculateNodeTempratures();
                Invalidate();
            }
        }

        /// <summary>
        /// Empties the canvas without detaching any connectors, because the nodes and connectors
        /// are discarded together.
        /// </summary>
        public void Clear()
        {
            this.selectedItem = null;
            this.items.Clear();
            this.nodeCount = 0;
            this.Invalidate();
        }

        public void RemoveAll()
        {
            Clear();
        }

        /// <summary>
        /// Builds a MatrixAnalyzer sized to the node count. Each node is registered at its index
        /// with its text, or with its index as text when the text is empty, and with its active
        /// flag. Each active connector is entered in both directions, so the graph is treated as
        /// undirected, and inactive connectors add no connection. If distances reveal unconnected
        /// nodes, each node is asked to mark itself and a modal warning is shown before the
        /// analyzer is returned.
        /// </summary>
        public MatrixAnalyzer GetMatrixAnalyzer()
        {
            MatrixAnalyzer ma = new MatrixAnalyzer(NodeCount);
            foreach (Drawable d in items)
            {
                if (d.GetType() == typeof(Node))
                {
                    Node n = (Node)d;
                    if (n.Index > -1 || n.Index < NodeCount)
                    {
                        if (n.Text != string.Empty)
                            ma.SetName(n.Text, n.Index);
                        else
                            ma.SetName(Convert.ToString(n.Index), n.Index);
                        ma.SetActive(n.IsActive, n.Index);
                    }
                }
                if (d.GetType() == typeof(Connector))
                {
                    Node firstNode = ((Connector)d).FirstNode;
                    Node secondNode = ((Connector)d).SecondNode;
                    if (((Connector)d).IsActive)
                    {
                        ma.SetConnection(true, firstNode.Index, secondNode.Index);
                        ma.SetConnection(true, secondNode.Index, firstNode.Index);
                    }
                }
            }
            ma.CreateDistanceMatrixUsingVertexList();
            if (ma.UnconnectedNodes())
            {
                AGraphWarningDialog warningMessage = new AGraphWarningDialog(this);
                warningMessage.SetWarningMessage("Unconnected nodes detected, calculations corrupt");
                foreach (Drawable d in items)
                {
                    if (d.GetType() == typeof(Node))
                    {
                        Node n = (Node)d;
                        n.ShowIfUnconnected();
                    }
                }
                warningMessage.ShowDialog(this);
                warningMessage.Dispose();
            }
            return ma;
        }

        /*
         * Calculates the nodes' temperature given coloring mode
         * first a Matrix Analyzer is created and analyzes the data
         * then the temperature of each node is calculated depending
         * on the choice. The Matrix Analyzer returns all variables
         * used to calculate the temperature of the node given RA or CV
         * then it is calculated and changed as needed
         */
        public void CalculateNodeTempratures()
        {
            // Builds and analyses the current graph. This step can show the unconnected-nodes
            // warning before any colouring happens.
            MatrixAnalyzer ma = this.GetMatrixAnalyzer();
            ma.AnalyzeData();

            double RAMax = ma.getRAMax();
            double RAMin = ma.getRAMin();
            double CVMax = ma.getCVMax();
            double CVMin = ma.getCVMin();

            int rootNode = -1;
            bool nodeIsActive = true;
            // Starts at 1, so the mode 4 division never divides by less than 1, even when every
            // distance is 0 or 1.
            double longestDistance = 1;

            // Mode 4 takes the first node in list order that is flagged as root and remembers
            // whether that node is active.
            if (this.nodeColorMode == 4)
            {
                foreach (Drawable d in this.items)
                {
                    if (d.GetType() == typeof(Node) && ((Node)d).isRoot)
                    {
                        rootNode = ((Node)d).Index;
                        nodeIsActive = ((Node)d).IsActive;
                        break;
                    }
                }

                // Finds the largest distance from the root that is below NodeCount; larger
                // distances are left out. For example, distances 0, 1, 2 and 3 give a longest
                // distance of 3.
                for (int i = 0; i < NodeCount; i++)
                {
                    double dist = 0;
                    if (rootNode != -1)
                    {
                        dist = ma.GetDistance(rootNode, i);
                    }
                    if (dist > longestDistance && dist < NodeCount)
                        longestDistance = dist;
                }
            }

            // Mode 4 needs an active root; rootNode stays -1 when no node has isRoot set, and then
            // no node colours are changed at all.
            if (this.nodeColorMode == 4 && (rootNode < 0 || !nodeIsActive))
            {
                AGraphWarningDialog warningMessage = new AGraphWarningDialog(this);
                warningMessage.SetWarningMessage("Calculating distance from root, but root is inactive");
                warningMessage.ShowDialog(this);
                warningMessage.Dispose();
            }
            else
            {
                foreach (Drawable d in this.items)
                {
                    // Inactive nodes keep whatever colour they had. Mode 0 matches no branch and
                    // changes no colour. Each branch scales its measure to the range 0 to 1, and
                    // modes 2 and 3 invert RA so a higher RA gives a cooler colour. For mode 1, a
                    // CV of 5 with min 2 and max 8 gives 0.5. For mode 4, a distance of 2 with
                    // longest distance 3 gives 1 - 2/3, about 0.33.
                    if (d.GetType() == typeof(Node) && ((Node)d).IsActive)
                    {
                        /* colormode = connective value */
                        if (this.nodeColorMode == 1)
                        {
                            ((Node)d).SetTemperatureColor(this.calculateTemperatureColor((ma.getCV(((Node)d).Index) - CVMin) / (CVMax - CVMin)));
                        }
                        /* colormode = integration */
                        else
                            if (this.nodeColorMode == 2)
                            {
                                ((Node)d).SetTemperatureColor(this.calculateTemperatureColor(1.0 - ma.getRA(((Node)d).Index)));
                            }
                            /* colormode = RRA */
                            else
                                if (this.nodeColorMode == 3)
                                {
                                    ((Node)d).SetTemperatureColor(this.calculateTemperatureColor(1.0 - (ma.getRA(((Node)d).Index) - RAMin) / (RAMax - RAMin)));
                                }
                                /* nodemode = distance from root node */
                                else
                                    if (this.nodeColorMode == 4)
                                    {
                                        ((Node)d).SetTemperatureColor(this.calculateTemperatureColor(1.0 - (ma.GetDistance(rootNode, ((Node)d).Index) / longestDistance)));
                                    }
                    }
                }
            }
            // The control repaints even when the warning was shown and no colour changed.
            Invalidate();
        }

        // temperature is between 0 - 1, purple is 0 to red is 1.
        public Color calculateTemperatureColor(double temperature)
        {
            if (useGrayScale)
            {
                // Grey ramp from temperature t: (1 - 8^-t) / 0.875, so t=0 gives 0 (black) and t=1
                // gives (1 - 0.125)/0.875 = 1 (white); t=0.5 gives about 0.74, i.e. grey 188.
                // Values below 0 are drawn as 0 (black), and values above 1 or NaN as 1 (white).
                temperature = temperature < 0 ? 0 : (temperature <= 1 ? temperature : 1);
                double greyScaleValue = (1.0 - Math.Pow(8, -temperature)) / 0.875;
                int color = (int)(255.0 * greyScaleValue);
                return (Color.FromArgb(color, color, color));
            }
            // The ten bands are each 0.1 wide and are tested from the bottom up. A value below 0
            // falls in the first band, and a value of 0.9 or more, or NaN, falls in the last. For
            // example, 0.35 fails the first three tests and returns the fourth colour.
            if (temperature < 0.1)
                return (Color.FromArgb(82, 0, 128));
            if (temperature < 0.2)
                return (Color.FromArgb(0, 0, 254));
            if (temperature < 0.3)
                return (Color.FromArgb(3, 157, 255));
            if (temperature < 0.4)
                return (Color.FromArgb(0, 240, 255));
            if (temperature < 0.5)
                return (Color.FromArgb(110, 255, 35));
            if (temperature < 0.6)
                return (Color.FromArgb(199, 255, 0));
            if (temperature < 0.7)
                return (Color.FromArgb(254, 255, 65));
            if (temperature < 0.8)
                return (Color.FromArgb(254, 189, 1));
            if (temperature < 0.9)
                return (Color.FromArgb(255, 90, 0));
            return (Color.FromArgb(255, 8, 0));
        }

        /// <summary>
        /// Draws from back to front: background image, grid, connectors, nodes over the connector
        /// ends, then the file name. Only connectors and nodes whose area hits the clip rectangle
        /// are redrawn, which keeps partial invalidations cheap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            if (backgroundImage != null)
                DrawBackgroundImage(g);

            if (showGrid)
                DrawGrid(g);

            DrawConnectors(g, e.ClipRectangle);
            DrawNodes(g, e.ClipRectangle);
            if (fileName != string.Empty)
            {
                DrawFileName(g);
            }
        }

        protected void DrawBackgroundImage(Graphics g)
        {
            g.DrawImageUnscaled(backgroundImage, 0, 0);
        }

        /// <summary>
        /// Used only for bitmap export, because a new bitmap starts transparent. The screen relies
        /// on the control's white BackColor instead.
        /// </summary>
        protected void DrawWhiteBackground(Graphics g)
        {
            Rectangle bounds = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
            g.FillRectangle(new SolidBrush(Color.White), bounds);
        }

        /// <summary>
        /// Writes the name in the lower-left corner, 26 px above the bottom edge.
        /// </summary>
        protected void DrawFileName(Graphics g)
        {
            Font font = new Font("Verdana", 12);
            Color color = Color.FromArgb(50, 50, 50);
            Brush brush = new SolidBrush(color);
            g.DrawString(fileName, font, brush, new PointF(12, Height - 26));
            font.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Draws in list order, so an item added later covers earlier ones. OnPaint and
        /// SaveAsBitmap use the separate connector and node passes instead.
        /// </summary>
        protected void DrawItems(Graphics g)
        {
            foreach (Drawable d in items)
                d.Draw(g);
        }

        protected void DrawNodes(Graphics g)
        {
            foreach (Drawable d in items)
                if (d.GetType() == typeof(Node))
                    d.Draw(g);
        }

        protected void DrawNodes(Graphics g, Rectangle bound)
        {
            foreach (Drawable d in items)
                if (d.GetType() == typeof(Node))
                {
                    if (((Node)d).Hit(bound))
                        d.Draw(g);
                }
        }

        protected void DrawConnectors(Graphics g)
        {
            foreach (Drawable d in items)
            {
                if (d.GetType() == typeof(Connector))
                    d.Draw(g);
            }
        }

        protected void DrawConnectors(Graphics g, Rectangle bound)
        {
            foreach (Drawable d in items)
            {
                if (d.GetType() == typeof(Connector))
                {
                    if (((Connector)d).Hit(bound))
                        d.Draw(g);
                }
            }
        }

        /// <summary>
        /// Lines start one grid step in from the top and left edges, so no line is drawn at 0. For
        /// a 314 by 385 control at the default step, there are vertical lines at 100, 200 and 300
        /// and horizontal lines at 100, 200 and 300.
        /// </summary>
        protected void DrawGrid(Graphics g)
        {
            Rectangle bounds = Bounds;
            Pen pen = new Pen(gridColor, 1);
            for (int j = gridSize; j < bounds.Height; j += gridSize)
                g.DrawLine(pen, 0, j, bounds.Width, j);
            for (int i = gridSize; i < bounds.Width; i += gridSize)
                g.DrawLine(pen, i, 0, i, bounds.Height);
            pen.Dispose();
        }

        /// <summary>
        /// Writes a header, then one element per node or connector in list order, then one state
        /// element with the view and output flags. Connectors store their end nodes by Index, and
        /// those saved indices are what tie connectors to nodes. Booleans go through
        /// Convert.ToString and come out as True or False.
        /// </summary>
        public void Save(string fileName)
        {
            XmlTextWriter Out = new XmlTextWriter(fileName, Encoding.UTF8);
            Out.WriteStartDocument(true);
            Out.WriteStartElement("AGraph");
            Out.WriteStartElement("header");
            Out.WriteAttributeString("version", Convert.ToString(0.3));
            Out.WriteEndElement();
            foreach (Drawable d in items)
            {
                if (d.GetType() == typeof(Node))
                {
                    Node n = (Node)d;
                    Out.WriteStartElement("node");
                    Out.WriteAttributeString("index", n.Index.ToString());
                    Out.WriteAttributeString("posX", n.CenterPoint.X.ToString());
                    Out.WriteAttributeString("posY", n.CenterPoint.Y.ToString());
                    // An empty name is stored as a marker text and an empty Code is stored as the
                    // index, so neither attribute is written as an empty string.
                    if (n.Text != string.Empty)
                        Out.WriteAttributeString("text", n.Text);
                    else
                        Out.WriteAttributeString("text", "LcNoName");
                    if (n.Code != string.Empty)
                        Out.WriteAttributeString("code", n.Code);
                    else
                        Out.WriteAttributeString("code", n.Index.ToString());
                    Out.WriteAttributeString("red", Convert.ToString(n.FillColor.R));
                    Out.WriteAttributeString("green", Convert.ToString(n.FillColor.G));
                    Out.WriteAttributeString("blue", Convert.ToString(n.FillColor.B));
                    Out.WriteAttributeString("active", Convert.ToString(n.IsActive));
                    Out.WriteAttributeString("nodeIsRoot", Convert.ToString(n.isRoot));
                    Out.WriteEndElement();
                }
                if (d.GetType() == typeof(Connector))
                {
                    Connector c = (Connector)d;
                    Out.WriteStartElement("connector");
                    Out.WriteAttributeString("firstNode", c.FirstNode.Index.ToString());
                    Out.WriteAttributeString("secondNode", c.SecondNode.Index.ToString());
                    Out.WriteAttributeString("active", Convert.ToString(c.IsActive));
                    Out.WriteEndElement();
                }
            }
            Out.WriteStartElement("state");
            Out.WriteAttributeString("showGrid", Convert.ToString(showGrid));
            Out.WriteAttributeString("snapToGrid", Convert.ToString(snapToGrid));
            Out.WriteAttributeString("showNumbers", Convert.ToString(showNumbers));
            Out.WriteAttributeString("showRoot", Convert.ToString(showRoot));
            Out.WriteAttributeString("colorTemperatureRadioState", Convert.ToString(NodeColorMode));
            Out.WriteAttributeString("blackAndWhiteColors", Convert.ToString(useGrayScale));
            /* for statstik output */
            Out.WriteAttributeString("outputSummary", Convert.ToString(outputSummary));
            Out.WriteAttributeString("outputInternalDistances", Convert.ToString(outputInternalDistances));
            Out.WriteAttributeString("outputConnections", Convert.ToString(outputConnections));
            Out.WriteEndElement();
            Out.WriteEndDocument();
            Out.Close();
        }

        /// <summary>
        /// Renders the whole canvas into a new bitmap the size of the control, with no clipping. A
        /// white base is painted first so transparent areas export as white. The caller owns the
        /// returned bitmap and must dispose it.
        /// </summary>
        public Bitmap SaveAsBitmap()
        {
            Bitmap bmp = new Bitmap(Bounds.Width, Bounds.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            DrawWhiteBackground(g);
            if (backgroundImage != null)
                DrawBackgroundImage(g);

            if (showGrid)
                DrawGrid(g);

            DrawConnectors(g);
            DrawNodes(g);
            if (fileName != string.Empty)
                DrawFileName(g);
            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// What a left click does depends on DrawState and the modifier keys. With Alt held in NODE
        /// or CONNECTOR state, creation is skipped and the click falls through to plain selection
        /// and dragging.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (DrawState == DRAW_STATE.NODE && !altDown)
                {
                    // Snapping moves the point to the centre of its grid cell. With a step of 100,
                    // a click at (230, 170) has remainders 30 and 70, is shifted by 20 and -20,
                    // and lands at (250, 150).
                    Point p = new Point(e.X, e.Y);
                    if (snapToGrid)
                    {
                        int snaptox = e.X % gridSize;
                        int snaptoy = e.Y % gridSize;
                        p.Offset(-snaptox + (gridSize / 2), -snaptoy + (gridSize / 2));
                    }
                    // The new node takes the current node count as its index, which is the next
                    // free index and keeps indices contiguous.
                    Node newNode = new Node(p, 30, this.NodeCount);
                    newNode.SetPosition(p);
                    newNode.DrawNumber = showNumbers;
                    newNode.DrawRoot = showRoot;
                    newNode.Text = string.Empty;
                    AddDrawableItem(newNode);
                    nodeCount = NodeCount;
                    Rectangle bounds = newNode.Hull();
                    // Ctrl joins the selected node to the new one and moves the selection to the
                    // new node, so repeated Ctrl clicks draw a chain. Shift also joins them but
                    // keeps the old selection, so repeated Shift clicks fan out from one node.
                    // With neither key, the node is just added and the selection stays as it was.
                    if (ctrlDown)
                    {
                        if (selectedItem != null && selectedItem.GetType() == typeof(Node))
                        {
                            Connector newCn = new Connector((Node)selectedItem, newNode);
                            this.AddDrawableItem(newCn);
                            this.Invalidate(canvasItems.MergeRectangles(((Node)selectedItem).Hull(), newNode.Hull()));
                        }
                        selectDrawable(newNode);
                    }
                    else
                    {
                        if (shiftDown)
                        {
                            if (selectedItem != null && selectedItem.GetType() == typeof(Node))
                            {
                                this.AddDrawableItem(new Connector((Node)selectedItem, newNode));
                                bounds = canvasItems.MergeRectangles(bounds, ((Node)selectedItem).Hull());
                            }
                        }
                    }
                    Invalidate(bounds);
                    // Returning here stops the same click from also selecting or dragging the new
                    // node.
                    return;
                }
                else
                {
                    if (this.DrawState == DRAW_STATE.CONNECTOR && !altDown)
                    {
                        // In connector state the first node clicked becomes the selection. A click
                        // on a second node joins the two unless a connector already links them in
                        // either direction, and clicking the same node adds nothing. After that,
                        // Ctrl moves the selection to the clicked node, Shift keeps the first one,
                        // and with neither key the selection is cleared. If a connector was
                        // selected, the click only unselects it.
                        foreach (Drawable d in items)
                        {
                            if (d.Hit(new Point(e.X, e.Y)))
                            {
                                if (d.GetType() == typeof(Node))
                                {
                                    if (selectedItem == null)
                                    {
                                        selectDrawable((Node)d);
                                        return;
                                    }
                                    else
                                        if (selectedItem.GetType() == typeof(Node))
                                        {
                                            if (((Node)selectedItem).Index != ((Node)d).Index)
                                            {
                                                bool exists = false;
                                                foreach (Drawable cn in items)
                                                {
                                                    if (cn.GetType() == typeof(Connector))
                                                    {
                                                        if (((Connector)cn).FirstNode == (Node)selectedItem && ((Connector)cn).SecondNode == (Node)d)
                                                            exists = true;
                                                        if (((Connector)cn).SecondNode == (Node)selectedItem && ((Connector)cn).FirstNode == (Node)d)
                                                            exists = true;
                                                    }
                                                }
                                                if (!exists)
                                                {
                                                    this.AddDrawableItem(new Connector((Node)selectedItem, (Node)d));
                                                }
                                            }
                                            this.Invalidate(canvasItems.MergeRectangles(((Node)selectedItem).Hull(), ((Node)d).Hull()));

                                            if (ctrlDown)
                                            {
                                                selectDrawable((Node)d);
                                            }
                                            else
                                            {
                                                if (!shiftDown)
                                                {
                                                    unselectCurrentSelected();
                                                }
                                            }
                                        }
                                        else
                                            this.unselectCurrentSelected();
                                    return;
                                }
                            }
                        }
                    }
                    // This is reached in other states, when Alt is held, or in connector state
                    // when no node was hit. It selects the first item under the cursor in list
                    // order and starts a drag if that item is a node. A click on empty canvas
                    // leaves the selection unchanged.
                    foreach (Drawable d in items)
                    {
                        if (d.Hit(new Point(e.X, e.Y)))
                        {
                            selectDrawable(d);
                            if (d.GetType() == typeof(Node))
                            {
                                dragging = true;
                            }
                            break;
                        }
                    }
                }
            }
            // A right click selects the hit item. For a node it opens the node menu at the node's
            // centre, with the toggle entry labelled for the node's current state; for a connector
            // it opens the connector menu at the cursor.
            if (e.Button == MouseButtons.Right)
            {
                foreach (Drawable d in items)
                {
                    if (d.Hit(new Point(e.X, e.Y)))
                    {
                        selectDrawable(d);
                        if (d.GetType() == typeof(Node))
                        {
                            if (((Node)d).IsActive)
                                this.toggleActivateToolStripMenuItem.Text = "Deactivate";
                            else
                                this.toggleActivateToolStripMenuItem.Text = "Activate";
                            this.nodeMenuStrip.Show(this, ((Node)d).CenterPoint);
                        }
                        else
                            this.conectorMenuStrip.Show(this, new Point(e.X, e.Y));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// While a node is dragged, the repaint area is the union of its old hull, the hulls of its
        /// connectors and its hull at the new position. This avoids repainting the whole control on
        /// every move.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            if (selectedItem != null && selectedItem.GetType() == typeof(Node))
            {
                if (dragging)
                {
                    Rectangle bounds = ((Node)selectedItem).Hull();
                    foreach (Drawable d in items)
                    {
                        if (d.GetType() == typeof(Connector))
                        {
                            if (((Connector)d).FirstNode == (Node)selectedItem || ((Connector)d).SecondNode == (Node)selectedItem)
                            {
                                ((Connector)d).createHull();
                                bounds = canvasItems.MergeRectangles(bounds, ((Connector)d).Hull());
                            }
                        }
                    }
                    selectedItem.SetPosition(p);
                    bounds = canvasItems.MergeRectangles(bounds, ((Node)selectedItem).Hull());
                    Invalidate(bounds);
                }
            }
        }

        /// <summary>
        /// Releasing a dragged node snaps it to the centre of the cell under the cursor, just as
        /// placing a node does. The whole control is repainted because the node's connectors moved
        /// too.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (snapToGrid && selectedItem != null && dragging)
                {
                    Point p = new Point(e.X, e.Y);
                    int snaptox = e.X % gridSize;
                    int snaptoy = e.Y % gridSize;
                    p.Offset(-snaptox + (gridSize / 2), -snaptoy + (gridSize / 2));
                    selectedItem.SetPosition(p);
                    Invalidate();
                }
                dragging = false;
            }
        }

        /// <summary>
        /// Only sets the flags; clearing them is left to keyUp.
        /// </summary>
        protected void keyDown(object sender, KeyEventArgs e)
        {
            if (e.Shift)
            {
                this.shiftDown = true;
            }
            if (e.Control)
                ctrlDown = true;
            if (e.Alt)
                altDown = true;
        }

        /// <summary>
        /// Clears all three flags, then sets again any modifier the event still reports. Letting go
        /// of Shift while Ctrl is still held therefore keeps Ctrl active.
        /// </summary>
        protected void keyUp(object sender, KeyEventArgs e)
        {
            shiftDown = false;
            ctrlDown = false;
            altDown = false;
            if (e.Shift)
            {
                shiftDown = true;
            }
            if (e.Control)
                ctrlDown = true;
            if (e.Alt)
                altDown = true;
        }

        /// <summary>
        /// Turns the node menu's colour submenu on; deactivateCustomNodeColorMenu turns it off
        /// again.
        /// </summary>
        public void activateCustomNodeColorMenu()
        {
            this.setNodeColorToolStripMenuItem.Enabled = true;
        }

        public void deactivateCustomNodeColorMenu()
        {
            this.setNodeColorToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Relies on the right click having selected this node before the menu opened. The dialog
        /// starts with the node's current name when it has one.
        /// </summary>
        private void SetNodeName_Click(object sender, EventArgs e)
        {
            Node selectedNode = this.GetNode(this.GetselectedNodeIndex());
            RenameItemDialog rename = new RenameItemDialog();
            if (selectedNode.Text != "")
                rename.setCurrentDialogText(selectedNode.Text);
            DialogResult result = rename.ShowDialog();
            if (result.Equals(DialogResult.OK))
            {
                SetselectedItemName(rename.textDialogResult());
                Invalidate();
            }
            rename.Dispose();
        }

        /// <summary>
        /// The dialog's maximum of NodeCount minus 1 matches the range that SetselectedNodeIndex
        /// accepts.
        /// </summary>
        private void SetNodeNumber_Click(object sender, EventArgs e)
        {
            EnterNumberDialog enterNumber = new EnterNumberDialog();
            enterNumber.setDialogNumber(GetselectedNodeIndex());
            enterNumber.setMaxNumber(NodeCount - 1);
            DialogResult result = enterNumber.ShowDialog();
            if (result.Equals(DialogResult.OK))
            {
                this.SetselectedNodeIndex(enterNumber.numberDialogResult());
                Invalidate();
            }
            enterNumber.Dispose();
        }

        /// <summary>
        /// Each colour handler changes only a selected node's fill. With a connector selected, it
        /// still repaints but changes nothing.
        /// </summary>
        private void SetNodeColorWhite_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.White;
                }
                Invalidate();
            }
        }

        private void SetNodeColorLightGrey_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.LightGray;
                }
                Invalidate();
            }
        }

        private void SetNodeColorGray_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.FromArgb(154, 154, 154);
                }
                Invalidate();
            }
        }

        private void SetNodeColorRed_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.FromArgb(255, 57, 30);
                }
                Invalidate();
            }
        }

        private void SetNodeColorBlue_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.Blue;
                }
                Invalidate();
            }
        }

        private void SetNodeColorGreen_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.FromArgb(0, 94, 32);
                }
                Invalidate();
            }
        }

        private void SetNodeColorCyan_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.FromArgb(117, 255, 255);
                }
                Invalidate();
            }
        }

        private void SetNodeColorTan_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.FromArgb(198, 156, 108);
                }
                Invalidate();
            }
        }

        private void SetNodeColorPink_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.FromArgb(244, 168, 170);
                }
                Invalidate();
            }
        }

        private void SetNodeColorYellow_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                if (selectedItem.GetType() == typeof(Node))
                {
                    ((Node)selectedItem).FillColor = Color.FromArgb(255, 255, 5);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Clears the root flag on every node before setting it on the selected one, so at most one
        /// node is root. Temperatures are then recomputed because mode 4 measures distances from
        /// the root.
        /// </summary>
        private void MakeRoot_Click(object sender, EventArgs e)
        {
            if (selectedItem != null && selectedItem.GetType() == typeof(Node))
            {
                foreach (Drawable d in items)
                {
                    if (d.GetType() == typeof(Node))
                    {
                        ((Node)d).isRoot = false;
                    }
                }
                ((Node)selectedItem).isRoot = true;
                this.CalculateNodeTempratures();
                Invalidate();
            }
        }

        /// <summary>
        /// Deactivating a node deactivates every connector that touches it. Reactivating the node
        /// turns those connectors back on, except any whose other end is still inactive. For
        /// example, if A is inactive and B is reactivated, the connector A-B stays off until A is
        /// reactivated too.
        /// </summary>
        private void ActivateNode_Click(object sender, EventArgs e)
        {
            if (this.selectedItem != null && this.selectedItem.GetType() == typeof(Node))
            {
                if (((Node)this.selectedItem).IsActive)
                {
                    ((Node)this.selectedItem).IsActive = false;
                    foreach (Drawable d in items)
                    {
                        if (d.GetType() == typeof(Connector))
                        {
                            if (((Connector)d).FirstNode == (Node)selectedItem || ((Connector)d).SecondNode == (Node)selectedItem)
                            {
                                ((Connector)d).IsActive = false;
                            }
                        }
                    }
                }
                else
                {
                    ((Node)this.selectedItem).IsActive = true;
                    foreach (Drawable d in items)
                    {
                        if (d.GetType() == typeof(Connector))
                        {
                            if (((Connector)d).FirstNode == (Node)selectedItem || ((Connector)d).SecondNode == (Node)selectedItem)
                            {
                                ((Connector)d).IsActive = true;
                                if (((Connector)d).FirstNode == (Node)selectedItem)
                                {
                                    foreach (Drawable node in items)
                                    {
                                        if (node.GetType() == typeof(Node))
                                        {
                                            if (((Node)node) == ((Connector)d).SecondNode)
                                            {
                                                if (!((Node)node).IsActive)
                                                    ((Connector)d).IsActive = false;
                                            }
                                        }
                                    }
                                }
                                else
                                    if (((Connector)d).SecondNode == (Node)selectedItem)
                                    {
                                        foreach (Drawable node in items)
                                        {
                                            if (node.GetType() == typeof(Node))
                                            {
                                                if (((Node)node) == ((Connector)d).FirstNode)
                                                {
                                                    if (!((Node)node).IsActive)
                                                        ((Connector)d).IsActive = false;
                                                }
                                            }
                                        }
                                    }
                            }
                        }
                    }
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Both the node menu and the connector menu use this handler, so it deletes whichever item
        /// the right click selected.
        /// </summary>
        private void DeleteDrawable_Click(object sender, EventArgs e)
        {
            if (this.selectedItem != null)
            {
                RemoveDrawableItem(this.selectedItem);
            }
        }

        /// <summary>
        /// Disposing the designer container also disposes both context menus, since they were
        /// created with it as their owner.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two context menus and wires their items and the key handlers. The toggle
        /// entry's label set here is replaced on every right click on a node.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nodeMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setNodeNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setNodeNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setNodeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.whiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lightGrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.greenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cyanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yellowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeRootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toggleActivateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteNodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.conectorMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeMenuStrip.SuspendLayout();
            this.conectorMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // nodeMenuStrip
            // 
            this.nodeMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setNodeNameToolStripMenuItem,
            this.setNodeNumberToolStripMenuItem,
            this.setNodeColorToolStripMenuItem,
            this.makeRootToolStripMenuItem,
            this.toggleActivateToolStripMenuItem,
            this.deleteNodeToolStripMenuItem});
            this.nodeMenuStrip.Name = "nodeMenuStrip";
            this.nodeMenuStrip.Size = new System.Drawing.Size(168, 158);
            // 
            // setNodeNameToolStripMenuItem
            // 
            this.setNodeNameToolStripMenuItem.Name = "setNodeNameToolStripMenuItem";
            this.setNodeNameToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.setNodeNameToolStripMenuItem.Text = "Set node name";
            this.setNodeNameToolStripMenuItem.Click += new System.EventHandler(this.SetNodeName_Click);
            // 
            // setNodeNumberToolStripMenuItem
            // 
            this.setNodeNumberToolStripMenuItem.Name = "setNodeNumberToolStripMenuItem";
            this.setNodeNumberToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.setNodeNumberToolStripMenuItem.Text = "Set node number";
            this.setNodeNumberToolStripMenuItem.Click += new System.EventHandler(this.SetNodeNumber_Click);
            // 
            // setNodeColorToolStripMenuItem
            // 
            this.setNodeColorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.whiteToolStripMenuItem,
            this.lightGrayToolStripMenuItem,
            this.grayToolStripMenuItem,
            this.redToolStripMenuItem,
            this.blueToolStripMenuItem,
            this.greenToolStripMenuItem,
            this.cyanToolStripMenuItem,
            this.tanToolStripMenuItem,
            this.pinkToolStripMenuItem,
            this.yellowToolStripMenuItem});
            this.setNodeColorToolStripMenuItem.Name = "setNodeColorToolStripMenuItem";
            this.setNodeColorToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.setNodeColorToolStripMenuItem.Text = "Set node color";
            // 
            // whiteToolStripMenuItem
            // 
            this.whiteToolStripMenuItem.Name = "whiteToolStripMenuItem";
            this.whiteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.whiteToolStripMenuItem.Text = "White";
            this.whiteToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorWhite_Click);
            // 
            // lightGrayToolStripMenuItem
            // 
            this.lightGrayToolStripMenuItem.Name = "lightGrayToolStripMenuItem";
            this.lightGrayToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.lightGrayToolStripMenuItem.Text = "Light gray";
            this.lightGrayToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorLightGrey_Click);
            // 
            // grayToolStripMenuItem
            // 
            this.grayToolStripMenuItem.Name = "grayToolStripMenuItem";
            this.grayToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.grayToolStripMenuItem.Text = "Gray";
            this.grayToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorGray_Click);
            // 
            // redToolStripMenuItem
            // 
            this.redToolStripMenuItem.Name = "redToolStripMenuItem";
            this.redToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.redToolStripMenuItem.Text = "Red";
            this.redToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorRed_Click);
            // 
            // blueToolStripMenuItem
            // 
            this.blueToolStripMenuItem.Name = "blueToolStripMenuItem";
            this.blueToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.blueToolStripMenuItem.Text = "Blue";
            this.blueToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorBlue_Click);
            // 
            // greenToolStripMenuItem
            // 
            this.greenToolStripMenuItem.Name = "greenToolStripMenuItem";
            this.greenToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.greenToolStripMenuItem.Text = "Green";
            this.greenToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorGreen_Click);
            // 
            // cyanToolStripMenuItem
            // 
            this.cyanToolStripMenuItem.Name = "cyanToolStripMenuItem";
            this.cyanToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.cyanToolStripMenuItem.Text = "Cyan";
            this.cyanToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorCyan_Click);
            // 
            // tanToolStripMenuItem
            // 
            this.tanToolStripMenuItem.Name = "tanToolStripMenuItem";
            this.tanToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.tanToolStripMenuItem.Text = "Tan";
            this.tanToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorTan_Click);
            // 
            // pinkToolStripMenuItem
            // 
            this.pinkToolStripMenuItem.Name = "pinkToolStripMenuItem";
            this.pinkToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.pinkToolStripMenuItem.Text = "Pink";
            this.pinkToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorPink_Click);
            // 
            // yellowToolStripMenuItem
            // 
            this.yellowToolStripMenuItem.Name = "yellowToolStripMenuItem";
            this.yellowToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.yellowToolStripMenuItem.Text = "Yellow";
            this.yellowToolStripMenuItem.Click += new System.EventHandler(this.SetNodeColorYellow_Click);
            // 
            // makeRootToolStripMenuItem
            // 
            this.makeRootToolStripMenuItem.Name = "makeRootToolStripMenuItem";
            this.makeRootToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.makeRootToolStripMenuItem.Text = "Make root";
            this.makeRootToolStripMenuItem.Click += new System.EventHandler(this.MakeRoot_Click);
            // 
            // toggleActivateToolStripMenuItem
            // 
            this.toggleActivateToolStripMenuItem.Name = "toggleActivateToolStripMenuItem";
            this.toggleActivateToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.toggleActivateToolStripMenuItem.Text = "Deactivate";
            this.toggleActivateToolStripMenuItem.Click += new System.EventHandler(this.ActivateNode_Click);
            // 
            // deleteNodeToolStripMenuItem
            // 
            this.deleteNodeToolStripMenuItem.Name = "deleteNodeToolStripMenuItem";
            this.deleteNodeToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.deleteNodeToolStripMenuItem.Text = "Delete node";
            this.deleteNodeToolStripMenuItem.Click += new System.EventHandler(this.DeleteDrawable_Click);
            // 
            // conectorMenuStrip
            // 
            this.conectorMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.conectorMenuStrip.Name = "conectorMenuStrip";
            this.conectorMenuStrip.Size = new System.Drawing.Size(117, 26);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteDrawable_Click);
            // 
            // AgraphMainControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "AgraphMainControl";
            this.Size = new System.Drawing.Size(314, 385);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.keyDown);
            this.nodeMenuStrip.ResumeLayout(false);
            this.conectorMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// These are the designer-created menus and items. At run time the handlers refer to
        /// nodeMenuStrip, conectorMenuStrip, toggleActivateToolStripMenuItem and
        /// setNodeColorToolStripMenuItem.
        /// </summary>
        private ContextMenuStrip nodeMenuStrip;
        private ToolStripMenuItem setNodeNameToolStripMenuItem;
        private ToolStripMenuItem setNodeNumberToolStripMenuItem;
        private ToolStripMenuItem setNodeColorToolStripMenuItem;
        private ToolStripMenuItem whiteToolStripMenuItem;
        private ToolStripMenuItem lightGrayToolStripMenuItem;
        private ToolStripMenuItem grayToolStripMenuItem;
        private ToolStripMenuItem redToolStripMenuItem;
        private ToolStripMenuItem blueToolStripMenuItem;
        private ToolStripMenuItem greenToolStripMenuItem;
        private ToolStripMenuItem cyanToolStripMenuItem;
        private ToolStripMenuItem tanToolStripMenuItem;
        private ToolStripMenuItem pinkToolStripMenuItem;
        private ToolStripMenuItem yellowToolStripMenuItem;
        private ToolStripMenuItem makeRootToolStripMenuItem;
        private ToolStripMenuItem toggleActivateToolStripMenuItem;
        private ToolStripMenuItem deleteNodeToolStripMenuItem;
        private ContextMenuStrip conectorMenuStrip;
        private ToolStripMenuItem deleteToolStripMenuItem;
    }
}
