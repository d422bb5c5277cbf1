using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.Cad
{
    /// <summary>A line of text placed by one of its anchor points.</summary>
    public class CadTextEntity : CadEntity
    {
        /// <summary>Which point of the text stands on the base point.</summary>
        public enum AnchorPosition
        {
            TopLeft,
            TopCenter,
            TopRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            BaselineLeft,
            BaselineCenter,
            BaselineRight,
            BottomLeft,
            BottomCenter,
            BottomRight,
            MiddleMiddle = MiddleCenter,
        }

        public CadTextEntity(Coordinate basePoint, string text, double height)
        {
            BasePoint = basePoint;
            Text = text;
            Height = height;
            Anchor = AnchorPosition.BaselineLeft;
        }

        public override CadEntity.EntityType Type
        {
            get { return CadEntity.EntityType.Text; }
        }

        public Coordinate BasePoint { get; private set; }

        public string Text { get; private set; }

        /// <summary>The height of a capital letter, in drawing units.</summary>
        public double Height { get; private set; }

        /// <summary>The direction of the baseline in radians, counter-clockwise from east.</summary>
        public double Rotation { get; set; }

        public AnchorPosition Anchor { get; set; }
    }
}
