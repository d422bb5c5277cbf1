namespace ObveDex.Mobile.Cad
{
    /// <summary>A named layer: the colour and line style of its by-layer entities, and whether they are shown.</summary>
    public class CadLayer
    {
        public CadLayer(string name, int colorCode, CadEntity.LineStyle style, bool visible)
        {
            Name = name;
            ColorCode = colorCode;
            LineStyle = style;
            Visible = visible;
        }

        /// <summary>The line style of a new layer: SOLID.</summary>
        public static CadEntity.LineStyle DefaultLineStyle
        {
            get { return CadEntity.LineStyle.SOLID; }
        }

        public string Name { get; private set; }

        /// <summary>An AutoCAD colour index 1..255.</summary>
        public int ColorCode { get; private set; }

        public CadEntity.LineStyle LineStyle { get; private set; }

        /// <summary>False when the layer's entities are not drawn.</summary>
        public bool Visible { get; private set; }
    }
}
