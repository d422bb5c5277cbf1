using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>A point, drawn as a small mark with its name beside it.</summary>
    public class CadPointEntity : CadEntity
    {
        public CadPointEntity(Coordinate p, string name)
        {
            Point = p;
            Name = name;
        }

        public override CadEntity.EntityType Type
        {
            get { return CadEntity.EntityType.Point; }
        }

        public Coordinate Point { get; private set; }

        /// <summary>The point's position (the same as Point).</summary>
        public Coordinate Location
        {
            get { return Point; }
        }

        /// <summary>The point's name; empty for none.</summary>
        public string Name { get; private set; }
    }
}
