// Stand-in for Microsoft Visual Basic PowerPacks (not served on these machines): the members that
// aznExport's designer sets. The container draws its line shapes.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    public abstract class Shape
    {
        public string Name { get; set; }

        internal abstract void Draw(Graphics g);
    }

    public class LineShape : Shape
    {
        public int X1 { get; set; }
        public int Y1 { get; set; }
        public int X2 { get; set; }
        public int Y2 { get; set; }

        internal override void Draw(Graphics g)
        {
            g.DrawLine(SystemPens.ControlDark, X1, Y1, X2, Y2);
        }
    }

    public class ShapeCollection : List<Shape>
    {
        private readonly Control m_owner;

        internal ShapeCollection(Control owner) { m_owner = owner; }

        public new void AddRange(IEnumerable<Shape> shapes)
        {
            base.AddRange(shapes);
            m_owner.Invalidate();
        }
    }

    public class ShapeContainer : UserControl
    {
        private readonly ShapeCollection m_shapes;

        public ShapeContainer()
        {
            m_shapes = new ShapeCollection(this);
        }

        public ShapeCollection Shapes { get { return m_shapes; } }

        // Behind the other controls of its parent, as a drawing surface
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null) SendToBack();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Shape shape in m_shapes) shape.Draw(e.Graphics);
        }
    }
}
