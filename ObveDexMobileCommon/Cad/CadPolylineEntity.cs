namespace ObveDex.Mobile.Cad
{
    /// <summary>
    /// The start of a polyline. Its vertices are the CadVertexEntity objects added to the
    /// CadControl right after it; a closed polyline repeats its first vertex at the end.
    /// </summary>
    public class CadPolylineEntity : CadEntity
    {
        public CadPolylineEntity()
        {
            LineStyle = DefaultLineStyle;
        }

        public override CadEntity.EntityType Type
        {
            get { return CadEntity.EntityType.Polyline; }
        }

        public CadEntity.LineStyle LineStyle { get; set; }
    }
}
