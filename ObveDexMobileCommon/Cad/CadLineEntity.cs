using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>A straight line from P1 to P2, or an arc when Bulge is not 0.</summary>
    public partial class CadLineEntity : CadEntity
    {
        public CadLineEntity(Coordinate p1, Coordinate p2)
        {
            P1 = p1;
            P2 = p2;
            LineStyle = DefaultLineStyle;
        }

        public override CadEntity.EntityType Type
        {
            get { return CadEntity.EntityType.Line; }
        }

        public Coordinate P1 { get; private set; }

        public Coordinate P2 { get; private set; }

        /// <summary>Moves the start (P1).</summary>
        public Coordinate LocationStart
        {
            set { P1 = value; }
        }

        /// <summary>Moves the end (P2).</summary>
        public Coordinate LocationEnd
        {
            set { P2 = value; }
        }

        public CadEntity.LineStyle LineStyle { get; set; }

        /// <summary>
        /// 0 for a straight line; otherwise tan(sweep / 4) of an arc from P1 to P2. A positive bulge
        /// turns clockwise as drawn (north up, east right), i.e. counter-clockwise with N as x and
        /// E as y; a DXF bulge, counter-clockwise with E as x, is stored with the opposite sign.
        /// </summary>
        public double Bulge { get; set; }
    }
}
