/*
 * A circle for the CAD drawing. Its center and radius are fixed at construction, and its line
 * style starts as the default and may be changed.
 */
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>A circle.</summary>
    public class CadCircleEntity : CadEntity
    {
        public CadCircleEntity(Coordinate center, double radius)
        {
            Center = center;
            Radius = radius;
            LineStyle = DefaultLineStyle;
        }

        public override CadEntity.EntityType Type
        {
            get { return CadEntity.EntityType.Circle; }
        }

        public Coordinate Center { get; private set; }

        /// <summary>The radius in drawing units.</summary>
        public double Radius { get; private set; }

        public CadEntity.LineStyle LineStyle { get; set; }
    }
}
