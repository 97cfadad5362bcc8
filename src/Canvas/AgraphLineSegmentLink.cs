/*
 * Pairs two segments. joinIfNoUnion puts both ends into a given union, leaving a segment that
 * already has one unchanged and not spreading the union through links.
 */
namespace Agraph.Canvas
{
    /// <summary>
    /// Links two AgraphLineSegments.
    /// </summary>
    public class AgraphLineSegmentLink
    {
        private AgraphLineSegment firstSegment = null;
        private AgraphLineSegment secondSegement = null;

        public AgraphLineSegmentLink(AgraphLineSegment first, AgraphLineSegment second)
        {
            firstSegment = first;
            secondSegement = second;
        }

        public void joinIfNoUnion(AgraphUnionSegment segment)
        {
            firstSegment.joinIfNoUnion(segment);
            secondSegement.joinIfNoUnion(segment);
        }
    }
}
