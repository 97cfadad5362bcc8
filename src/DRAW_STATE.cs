/*
 * Declares the three drawing states, NODE, CONNECTOR and NONE.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;

namespace Agraph
{
    public enum DRAW_STATE
    {
        /// <summary>
        /// Numbering starts at one, so default(DRAW_STATE), which is zero, names no member.
        /// </summary>
        NODE = 1,
        CONNECTOR = 2,
        NONE = 3
    }
}
