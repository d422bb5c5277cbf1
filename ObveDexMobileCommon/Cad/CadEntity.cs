namespace ObveDex.Mobile.Cad
{
    /// <summary>
    /// A drawing object of the CAD view: its layer and colour. The subclasses hold the geometry,
    /// in Coordinate values (N, E, Z).
    /// </summary>
    public abstract class CadEntity
    {
        /// <summary>
        /// The kinds of entity, as the job database stores them (an int). The parts name the point
        /// kind three ways: Point, POINT and CadPointEntity are the same value.
        /// </summary>
        public enum EntityType
        {
            Point,
            Circle,
            Line,
            Text,
            Polyline,
            Icon,
            Vertex,
            POINT = Point,
            CadPointEntity = Point,
        }

        /// <summary>
        /// How a line is drawn: by its layer (0), or one of the AutoCAD line types 1..9
        /// (DashDot is DASHDOT as part 004 writes it).
        /// </summary>
        public enum LineStyle
        {
            BYLAYER = 0,
            SOLID = 1,
            BORDER = 2,
            CENTER = 3,
            DASHDOT = 4,
            DASHED = 5,
            DIVIDE = 6,
            DOT = 7,
            HIDDEN = 8,
            PHANTOM = 9,
            DashDot = DASHDOT,
        }

        /// <summary>The line style of a new entity: SOLID.</summary>
        public static LineStyle DefaultLineStyle
        {
            get { return LineStyle.SOLID; }
        }

        /// <summary>Makes an entity on layer "0", coloured by its layer.</summary>
        protected CadEntity()
        {
            Layer = "0";
            ColorNumber = 0;
            DataHandle = -1;
        }

        /// <summary>The kind of the entity.</summary>
        public abstract EntityType Type { get; }

        /// <summary>The name of the entity's layer.</summary>
        public string Layer { get; set; }

        /// <summary>0 = the layer's colour, 1..255 = an AutoCAD colour index.</summary>
        public int ColorNumber { get; set; }

        /// <summary>The ID of the data the entity shows (a point's CoordID), -1 for none.</summary>
        public int DataHandle { get; set; }
    }
}
