namespace Agraph.Canvas
{
    /// <summary>
    /// The segments of merged lines that meet across a union link; they share one matrix index.
    /// </summary>
    public class AgraphUnionSegment
    {
        private int matrixIndex = -1;

        public AgraphUnionSegment()
        {
        }

        /// <summary>
        /// -1 until AgraphLineSegment.updateIndex hands out the next free index.
        /// </summary>
        public int MatrixIndex
        {
            get { return matrixIndex; }
            set { matrixIndex = value; }
        }
    }
}
