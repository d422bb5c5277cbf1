/*
 * Paints a fixed diagram that explains how the offset coordinates are worked out. It draws the
 * reference line P1–P2, a perpendicular segment from a point on that line with an arrowhead at its
 * far end, two brackets, and labels for length and width. OffsetInitialForm calls the one static
 * method each time it repaints.
 */
using System.Drawing;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
	/// <summary>
	/// OffsetDraw の概要の説明です。
	/// </summary>
	internal class OffsetDraw
	{
		public OffsetDraw()
		{
		}

        /// <summary>
        /// オフセットの座標算出方法のメッセージを描画する
        /// </summary>
		public static void Draw_Offset(DrawDraw draw)
		{
			//オフセットの座標を算出方法のメッセージを描画する

			draw.OffsetX = 0;
			// Both offsets are zeroed first, so the point values below are drawn exactly as
			// written.
			draw.OffsetY = 0;

			Point p1 = new Point(  20,  20);
			Point p2 = new Point( 100,  60);
			Point o2 = new Point(  92,  16);
			// o1 lies on the line p1–p2, since the slope is 40/80 = 0.5, so y at x=76 is 20 + 28 =
			// 48; o1–o2, direction (16,-32), is perpendicular to p1–p2, direction (80,40).
			Point o1 = new Point(  76,  48);

			draw.DrawString(p1.X + 5,  p1.Y,           AppResources.Draw_P1);
			draw.DrawString(p2.X + 5,  p2.Y    , AppResources.Draw_P2, DrawDraw.TextPosition.TopRight);
            draw.DrawParenthesis(p1, o1, 15, DrawDraw.PointType.LeftTop);
            draw.DrawParenthesis(o1, o2, 10, DrawDraw.PointType.LeftTop);
			draw.DrawString(o1.X + 16, o1.Y - 3,      AppResources.Draw_Width);
			draw.DrawString(p1.X + 20, p1.Y + 35,     AppResources.Draw_Length);
            draw.DrawLine(p1,p2);
            draw.DrawLine(o2,o1);
			draw.DrawPoint(p1);
			draw.DrawPoint(o2,DrawDraw.PointType.Arrow);
			draw.DrawPoint(p2);

			// These two strokes are a right-angle mark at o1: (68,44)→(72,36), then
			// (72,36)→(80,40); their directions (4,-8) and (8,4) have a dot product of 0.
			draw.DrawLine(o1.X - 8, o1.Y - 4, o1.X - 4, o1.Y - 12);
			draw.DrawLine(o1.X - 4, o1.Y - 12, o1.X + 4, o1.Y - 8);
		}
	}
}
