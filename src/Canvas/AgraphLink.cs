namespace Agraph.Canvas
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections;

    /// <summary>
    /// A connection between two lines
    /// </summary>
    public class AgraphLink
    {
        private      AgraphLine           firstLine       = null;
        private      AgraphLine           secondLine      = null;
        private      AgraphLineSegment    firstSegment    = null;
        private      AgraphLineSegment    secondSegement  = null;
        private      int                  firstLineIndex  = -1;
        private      int                  secondLineIndex = -1;
        private      uint                 firstId         =  0;
        private      uint                 secondId        =  0;
        private      bool                 userDefined     = false;
        private      bool                 unAttached      = false;
        private      bool                 connected       = false;
        private      bool                 firstLineIsSplitter = false;
        private      bool                 secondLineIsSplitter = false;
        private      double               firstK          = 0;
        private      double               secondK         = 0;

        #region Constructors & Deconstuctors
        private static int nrOfCreatedLinks = 0;
        /// <summary>
        /// Makes a link between two lines.
        /// </summary>
        /// <param name="c1">References line</param>
        /// <param name="c2">References  line</param>
        public AgraphLink(AgraphLine c1, AgraphLine c2)
        {
            System.Threading.Interlocked.Increment(ref nrOfCreatedLinks);
            firstLine = c1;
            secondLine = c2;
            if (firstLine.Splitter) firstLineIsSplitter = true;
            if (secondLine.Splitter) secondLineIsSplitter = true;
            // to access the functions of lines these needs to be assigned with links too.
            firstLine.addLink(this);
            secondLine.addLink(this);
            // Both lines must be set before intersection() is called, as it reads both.
            firstK = firstLine.calculateKFrom(intersection());
            secondK = secondLine.calculateKFrom(intersection());
            // are initialized but will not be connected to segments without being Actived
            // with an Agraph object "attachSegment"
            firstSegment    = firstLine.getSegment(firstK);
            secondSegement  = secondLine.getSegment(secondK);
        }

        /// <summary>
        /// XML constructor, regenerates pointers from lines to components 
        /// this processing is postponed so that this connection can be created without 
        /// any lines created.
        /// </summary>
        /// <param name="id1">First id of line</param>
        /// <param name="id2">Second id of line</param>
        public AgraphLink(uint id1, uint id2)
        {
            System.Threading.Interlocked.Increment(ref nrOfCreatedLinks);
            this.firstId   = id1;
            this.secondId  = id2;
            unAttached = true;
        }

        /// <summary>
        /// Pointers from lines to components are regenerated, called by AgraphObject class.
        /// </summary>
        /// <param name="lines">The list of Agraphlines that have been regenerated from XML file.</param>
        public void attach(ArrayList lines)
        {
            if (unAttached)
            {
                foreach (AgraphLine al in lines)
                {
                    // If both ids match the same line, only firstLine is set, the link stays
                    // unattached and both lines are cleared again.
                    if (al.getId() == firstId)
                        this.firstLine = al;
                    else if (al.getId() == secondId)
                        this.secondLine = al;
                }
                if (firstLine != null && secondLine != null)
                {
                    if (firstLine.Splitter) firstLineIsSplitter = true;
                    if (secondLine.Splitter) secondLineIsSplitter = true;
                    firstLine.addLink(this);
                    secondLine.addLink(this);
                    firstK = firstLine.calculateKFrom(intersection());
                    secondK = secondLine.calculateKFrom(intersection());
                    firstSegment = firstLine.getSegment(firstK);
                    secondSegement = secondLine.getSegment(secondK);
                    unAttached = false;
                }
                else
                {
                    firstLine = null;
                    secondLine = null;
                }
            }
        }
        
        ~AgraphLink() { System.Threading.Interlocked.Decrement(ref nrOfCreatedLinks); }
        public static int population() { return nrOfCreatedLinks; }


        /// <summary>
        /// Xml contructor, with hidden knowledge of if connection is created or not
        /// </summary>
        /// <param name="id1">first line id</param>
        /// <param name="id2">second line id</param>
        /// <param name="con">if connection was present in xml file</param>
        public AgraphLink(uint id1, uint id2, bool con)
        {
            System.Threading.Interlocked.Increment(ref nrOfCreatedLinks);
            firstId = id1;
            secondId = id2;
            connected = con;
            unAttached = true;
        }
        #endregion Constructors & Deconstuctors
        /// <summary>
        /// used by AgraphMatrix to create the matrix string.
        /// </summary>
        public string getLinkIndexesString()
        {
            if (firstSegment != null && secondSegement != null)
                return firstSegment.getIndex().ToString() + " " + secondSegement.getIndex().ToString();
            return "Disconnected";
        }
        /// <summary>
        /// Recalculates the indexed k-value of link against it's two invaded lines 
        /// and invalidades both lines and their segremnts
        /// </summary>
        public void updateLink()
        {
            firstK = firstLine.calculateKFrom(intersection());
            secondK = secondLine.calculateKFrom(intersection());
            // Only a splitter cuts the other line, so only the line crossed by a splitter needs
            // repartitioning.
            if(firstLine.Splitter) secondLine.invalidate();
            if(secondLine.Splitter) firstLine.invalidate();
        }

        /// <summary>
        /// called by AgraphLines partitions mechanism
        /// </summary>
        /// <param name="parent">parent line</param>
        /// <param name="child">one of the line AgraphLineSegments</param>
        public void attachSegment(AgraphLine parent, AgraphLineSegment child)
        {
            if (parent == firstLine)
                firstSegment = child;
            else if (parent == secondLine)
                secondSegement = child;
        }

        public void detachSegment(AgraphLineSegment ls)
        {
            if (firstSegment == ls)
                firstSegment = null;
            else if (secondSegement == ls)
                secondSegement = null;

        }

        /// <summary>
        /// called by AgraphLines partitions mechanism through AgraphObject
        /// or automatically by Link when state is changed.
        /// </summary>
        /// <returns></returns>
        public int attachSegments()
        {
            // Only a connected link hooks into segment link lists; returns 1 if it did, else 0, so
            // callers can count them.
            if (connected == true)
            {
                if (firstLine != null && secondLine != null)
                {
                    firstSegment = firstLine.getSegment(firstK);
                    secondSegement = secondLine.getSegment(secondK);
                    if (firstSegment != null && secondSegement != null)
                    {
                        firstSegment.addLink(this);
                        secondSegement.addLink(this);
                        return 1;
                    }
                    else
                        System.Windows.Forms.MessageBox.Show("Attempting to activate nullsegment", "Link/attachSegments", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Attempting to activate null line", "Link/attachSegments", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return 0;
        }

        public void detachSegments()
        {
            if (firstSegment != null)
                firstSegment.removeLink(this);
            if (secondSegement != null)
                secondSegement.removeLink(this);
            firstSegment = null;
            secondSegement = null;
        }
        /// <summary>
        /// Invalidates connected lines to this link, recalculate from link.
        /// </summary>
        public void updateConnectedLines()
        {
            firstLine.invalidate();
            secondLine.invalidate();
        }
        /// <summary>
        /// invalidates the connected line to this link.
        /// Used to stop update loops.
        /// </summary>
        /// <param name="changed"></param>
        public void updateConnectedLine(AgraphLine changed)
        {
            if (firstLine == changed)
                secondLine.invalidate();
            if (secondLine == changed)
                firstLine.invalidate();
        }
        public void setSplitterLine(AgraphLine splitter, bool state)
        {
            if (firstLine == splitter)
            {
                firstLineIsSplitter = state;
            }
            else if (secondLine == splitter)
            {
                secondLineIsSplitter = state;
            }
            // Changing a splitter turns off any link the user did not set, so only user-defined
            // links keep their state.
            if (userDefined == false)
                connected = false;
        }

        public bool isSplitterLink()
        {
            return(firstLineIsSplitter || secondLineIsSplitter);
        }

        /// <summary>
        /// Connected means "on" in when refering to switches.
        /// </summary>
        public bool Connected
        {
            get{ return connected; }
            set { connected = value; }
        }

        public bool UserDefined
        {
            get { return userDefined; }
            set { userDefined = value; }
        }

        public void clearLink()
        {
            firstLine.removeLink(this);
            secondLine.removeLink(this);
            // Invalidation reads the lines, so it must come before they are set to null.
            if (secondLine.Splitter) firstLine.invalidate();
            if (firstLine.Splitter) secondLine.invalidate();
            firstLine = null;
            secondLine = null;
            if (firstSegment != null)
                firstSegment.removeLink(this);
            if (secondSegement != null)
                secondSegement.removeLink(this);
            firstSegment = null;
            secondSegement = null;
        }

        /// <summary>
        /// Checks if there is not two lines to connect this link.
        /// </summary>
        /// <returns>returns true if this link is incomplete or unused</returns>
        public bool unused()
        {
            return (firstLine == null || secondLine == null);
        }

        public bool unionLink()
        {
            return firstLine.sameUnionAs(secondLine);
        }

        public uint getFirstId()
        {
            if (unAttached) return firstId;
            return firstLine.getId();
        }

        public uint getSecondId()
        {
            if (unAttached) return secondId;
            return secondLine.getId();
        }

        public bool isFirstLine(AgraphLine line)
        {
            return firstLine == line;
        }

        public bool contains(AgraphLine line)
        {
            if (line != firstLine && line != secondLine)
                return false;
            return true;
        }

        public PointF intersection()
        {
            return firstLine.FindIntersection(secondLine);
        }

        public bool isWithinSegement()
        {
            return firstLine.LineIntersect(secondLine);
        }

        public void setIndex(int index, AgraphLine line)
        {
            if (line == firstLine)
                firstLineIndex = index;
            else if (line == secondLine)
                secondLineIndex = index;
        }

        public int getConnectedSegmentIndex(AgraphLineSegment ls)
        {
            // Returns the partner segment's index; -1 if ls is neither segment. Throws if the
            // partner segment is null.
            if (ls == firstSegment)
                return secondSegement.getIndex();
            else if (ls == secondSegement)
                return firstSegment.getIndex();
            return -1;
        }

        /// <summary>
        /// K value on certain line.
        /// </summary>
        public double getK(AgraphLine line)
        {
            if (firstLine == line)
                return firstK;
            else if (secondLine == line)
                return secondK;
            // A line not in this link gets k 0, which can make it sort among real k-values.
            return 0;
        }
        public void joinUnionSegment(AgraphUnionSegment segment)
        {
            if ((!(firstSegment == null)) && (!(secondSegement == null)))
            {
                firstSegment.joinUnionSegment(segment);
                secondSegement.joinUnionSegment(segment);
            }
            else
                MessageBox.Show("Trying to activate null segment"
                                , "Merging Segments"
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Error);
        }
        /// <summary>
        /// Regenerates unions on connected lines, promts sorting.
        /// </summary>
        public void regenerateUnions()
        {
            firstLine.promptRegenerationOfUnion();
            secondLine.promptRegenerationOfUnion();
        }
    }

    /// <summary>
    /// Special comparer for AgraphLinks to sort along a line.
    /// </summary>
    class AgraphLinkComparer : IComparer
    {
        private AgraphLine line = null;

        public AgraphLinkComparer(AgraphLine baseline)
        {
            line = baseline;
        }

        /// <summary>
        /// Orders links by their k-value on the base line, giving their order along that line.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            if (x is AgraphLink && y is AgraphLink)
            {
                AgraphLink first = (AgraphLink)x;
                AgraphLink second = (AgraphLink)y;

                if (first.getK(line) < second.getK(line))
                    return (-1);
                if (first.getK(line) > second.getK(line))
                    return (1);
                return (0);
            }
            throw new ArgumentException("Object is not an AgraphLink");
        }
    }
}
