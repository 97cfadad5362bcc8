namespace Agraph.Canvas
{
    using System.Collections;
    using System.Drawing;

    /// <summary>
    /// Several drawn lines merged into one line of the graph. The members are joined by the links
    /// they have with each other, and segments that meet across such a link share one
    /// AgraphUnionSegment. A union never keeps a single line.
    /// </summary>
    public class AgraphUnion
    {
        private ArrayList lines = new ArrayList();
        /// <summary>
        /// Member ids read from a file, until attach finds their lines.
        /// </summary>
        private ArrayList ids = new ArrayList();
        private Color unionColor = Color.Black;
        private Pen unionPen = new Pen(Color.Black, 1);
        private bool splitter = false;

        public AgraphUnion()
        {
        }

        /// <summary>
        /// Called by AgraphLine.joinUnion before the line points at this union, so a line that is
        /// a barrier when it joins makes the whole union a barrier.
        /// </summary>
        public void addLine(AgraphLine line)
        {
            if (lines.Contains(line))
                return;
            lines.Add(line);
            if (line.Splitter && !splitter)
                Splitter = true;
        }

        public void addLine(uint id)
        {
            ids.Add(id);
        }

        /// <summary>
        /// Every line whose id was read for this union joins it.
        /// </summary>
        public void attach(ArrayList allLines)
        {
            foreach (AgraphLine line in allLines)
            {
                if (ids.Contains(line.getId()))
                    line.joinUnion(this);
            }
        }

        public ArrayList getIds()
        {
            ArrayList result = new ArrayList();
            foreach (AgraphLine line in lines)
                result.Add(line.getId());
            return result;
        }

        public bool isMember(AgraphLine line)
        {
            return lines.Contains(line);
        }

        public bool isActive()
        {
            return lines.Count > 0;
        }

        public Color UnionColor
        {
            get { return unionColor; }
            set
            {
                unionColor = value;
                unionPen = new Pen(value, 1);
            }
        }

        public Pen getUnionPen()
        {
            return unionPen;
        }

        /// <summary>
        /// The field is set before the members, so AgraphLine.Splitter does not call back here.
        /// </summary>
        public bool Splitter
        {
            get { return splitter; }
            set
            {
                splitter = value;
                foreach (AgraphLine line in lines)
                    line.Splitter = value;
            }
        }

        public ArrayList proximity()
        {
            ArrayList result = new ArrayList();
            foreach (AgraphLine line in lines)
                result.AddRange(line.proximity());
            return result;
        }

        /// <summary>
        /// Every line of this union joins fusion, leaving this one empty for removeUnusedUnions.
        /// </summary>
        public void joinUnion(AgraphUnion fusion)
        {
            foreach (AgraphLine line in new ArrayList(lines))
                line.joinUnion(fusion);
            lines.Clear();
        }

        /// <summary>
        /// True when first and second stay joined through other members without their own link,
        /// so unmerging that link cannot separate them.
        /// </summary>
        public bool areCircular(AgraphLine first, AgraphLine second)
        {
            return side(second, first).Contains(first);
        }

        /// <summary>
        /// The members on second's side of its link with first leave this union. A side left with
        /// one line makes that line independent; when both sides keep two or more, second's side
        /// forms the returned union, otherwise null is returned.
        /// </summary>
        public AgraphUnion splitUnion(AgraphLine first, AgraphLine second)
        {
            ArrayList secondSide = side(second, first);
            ArrayList firstSide = new ArrayList(lines);
            foreach (AgraphLine line in secondSide)
                firstSide.Remove(line);

            if (secondSide.Count > 1 && firstSide.Count > 1)
            {
                AgraphUnion newUnion = new AgraphUnion();
                newUnion.UnionColor = unionColor;
                foreach (AgraphLine line in secondSide)
                {
                    lines.Remove(line);
                    line.joinUnion(newUnion);
                }
                return newUnion;
            }
            if (secondSide.Count == 1)
                release(second);
            if (firstSide.Count == 1)
                release((AgraphLine)firstSide[0]);
            return null;
        }

        /// <summary>
        /// The line leaves with its segments; a lone last line leaves too, and the union segments
        /// are rebuilt for the rest.
        /// </summary>
        public void removeLine(AgraphLine line)
        {
            release(line);
            if (lines.Count == 1)
                release((AgraphLine)lines[0]);
            createUnionSegments();
        }

        /// <summary>
        /// Drops the members' union segments; createUnionSegments builds them again once the
        /// links are attached to the new line segments.
        /// </summary>
        public void invalidate()
        {
            foreach (AgraphLine line in lines)
                line.clearUnionSegments();
        }

        public void createUnionSegments()
        {
            invalidate();
            foreach (AgraphLine line in lines)
                line.createAndAttachUnionSegments();
        }

        private void release(AgraphLine line)
        {
            lines.Remove(line);
            line.leaveUnion();
        }

        /// <summary>
        /// The members reachable from start over links between members, without the link that
        /// start has with other.
        /// </summary>
        private ArrayList side(AgraphLine start, AgraphLine other)
        {
            ArrayList found = new ArrayList();
            found.Add(start);
            for (int i = 0; i < found.Count; i++)
            {
                AgraphLine current = (AgraphLine)found[i];
                foreach (AgraphLink link in current.getLinks())
                {
                    if (link.contains(start) && link.contains(other))
                        continue;
                    foreach (AgraphLine member in lines)
                    {
                        if (member != current && link.contains(member) && !found.Contains(member))
                            found.Add(member);
                    }
                }
            }
            return found;
        }
    }
}
