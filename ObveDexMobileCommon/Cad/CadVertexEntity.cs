using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>A vertex of the CadPolylineEntity added before it.</summary>
    public class CadVertexEntity : CadEntity
    {
        public CadVertexEntity(Coordinate p)
        {
            Point = p;
        }

        public override CadEntity.EntityType Type
        {
            get { return CadEntity.EntityType.Vertex; }
        }

        public Coordinate Point { get; private set; }

        /// <summary>
        /// The bulge of the segment from this vertex to the next one, with the sign of
        /// CadLineEntity.Bulge (positive turns clockwise as drawn).
        /// </summary>
        public double Bulge { get; set; }
    }
}
