/*
 * Holds a pair of integer indexes, from and to, which default to zero.
 */
using Agraph.Canvas;

namespace Agraph.Tools
{
    internal class LcPath
    {
        public int to;
        public int from;

        public LcPath()
        {
            this.from = 0;
            this.to = 0;
        }

        public LcPath(int i, int j)
        {
            this.from = i;
            this.to = j;
        }
    }
}
