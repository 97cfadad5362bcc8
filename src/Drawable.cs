/*
 * Abstract base for drawable items carrying a text label and a code string; subclasses supply
 * drawing, hit testing by point or rectangle, positioning and selection.
 */
using System.Drawing;

namespace Agraph
{
    public abstract class Drawable
    {
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        /// <summary>
        /// Unlike Text, Code is virtual, so subclasses may override how it is read or stored.
        /// </summary>
        public virtual string Code
        {
            get { return code; }
            set { code = value; }
        }
        /// <summary>
        /// Both strings start empty, not null.
        /// </summary>
        protected string text = string.Empty;
        protected string code = string.Empty;

        public abstract void Draw(Graphics g);
        public abstract bool Hit(Point g);
        public abstract bool Hit(Rectangle rect);
        public abstract void SetPosition(Point g);
        public abstract void Select(bool b);

    }
}
