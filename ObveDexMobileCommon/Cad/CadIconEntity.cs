using System.Drawing;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>
    /// An icon marking a point in the CAD view: drawn at its own pixel size, centred on Location,
    /// inside a square outline in the entity's colour (the icons are blank placeholders, so the
    /// outline is what shows).
    /// </summary>
    public class CadIconEntity : CadEntity
    {
        /// <summary>Gap between the icon and its outline of a new icon, in pixels.</summary>
        public const int DefaultMargin = 2;

        public CadIconEntity(Icon icon)
        {
            Icon = icon;
            Margin = DefaultMargin;
        }

        public override CadEntity.EntityType Type
        {
            get { return CadEntity.EntityType.Icon; }
        }

        /// <summary>The icon drawn; null draws only the outline.</summary>
        public Icon Icon { get; set; }

        /// <summary>The point the icon is centred on.</summary>
        public Coordinate Location { get; set; }

        /// <summary>Gap between the icon and its outline, in pixels (a wider gap rings the icons under it).</summary>
        public int Margin { get; set; }
    }
}
