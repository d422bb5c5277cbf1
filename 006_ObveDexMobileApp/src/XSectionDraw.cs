/*
 * Draws small fixed explanatory diagrams for the cross-section survey settings onto a DrawDraw
 * surface. The public entry points read an XSecData setting (instrument position, start point,
 * height reference point or measuring direction) and hand off to one private figure routine. Each
 * figure routine except DrawGround zeroes the draw offsets, lays out hard-coded points in a space
 * about 120 wide and 75 high, then draws the ground profile, point markers, arrows, the instrument
 * icon and resource labels, and most finish with DrawGround. The class keeps no state between
 * calls, so the only state shared between figures is whatever the passed DrawDraw object holds.
 */
using System.Drawing;

using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// All members are static and every coordinate is a literal, so changing one figure's layout
    /// means editing the numbers inside that routine; no layout is shared between routines except
    /// the hatch strip in DrawGround.
    /// </summary>
    class XSectionDraw
    {
        /// <summary>
        /// The constructor does nothing; callers reach every figure through the static methods.
        /// </summary>
        public XSectionDraw() { }

        /// <summary>
        /// 図面の表示をする
        /// </summary>
        /// <param name="draw">表示する描画クラス</param>
        /// <param name="data">横断測量の設定</param>
        /// <param name="page">表示しているページ</param>
        public static void Draw( DrawDraw draw, XSecData data, int page )
        {
            // The page number selects which setting is pictured: page 0 shows the instrument
            // position and page 1 the measuring direction. Any other page, or an enum value not
            // listed in the inner switches, leaves the surface untouched.
            switch (page)
            {
                case 0:
                    switch (data.InstrumentPosition)
                    {
                        case InstrumentPosition.Other:
                            Draw_XSec_TSSet(draw, 0);
                            break;
                        case InstrumentPosition.XSection:
                            // mode 1 puts the instrument icon on the red survey point itself
                            // instead of off to the side.
                            Draw_XSec_TSSet(draw, 1);
                            break;
                    }
                    break;
                case 1:
                    // Left_Right becomes mode 0 and Right_Left mode 1 in Draw_XSec_Direction,
                    // which swaps the labels, the arrow direction and the red point.
                    switch (data.LeftSideFirst)
                    {
                        case XMeasureCalc.RightLeft.Left_Right: //左から右
                            Draw_XSec_Direction(draw, 0);
                            break;
                        case XMeasureCalc.RightLeft.Right_Left: //右から左
                            Draw_XSec_Direction(draw, 1);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 地盤高の求め方を説明する
        /// </summary>
        /// <param name="draw">表示する描画クラス</param>
        /// <param name="data">横断測量の設定</param>
        public static void DrawHeight(DrawDraw draw, XSecData data)
        {
            // Any InstrumentPosition other than Other, including XSection, takes the on-the-line
            // branch.
            if (data.InstrumentPosition == InstrumentPosition.Other)
                DrawHeight_Other(draw, data);
            else
                DrawHeight_XSection(draw, data);
        }

        /// <summary>
        /// 中心から基準点に対して器械があるか
        /// </summary>
        /// <param name="draw">表示する描画クラス</param>
        /// <param name="data">横断測量の設定</param>
        public static void DrawBMCenter(DrawDraw draw, XSecData data)
        {
            // Both branches pass mode true (the centre point is labelled) and type false (the red
            // marker sits on the third point, not on the benchmark). The off-line branch uses the
            // routine that aims the icon arrow by mode and type, so here the arrow ends at (78,45)
            // next to the centre point.
            if (data.InstrumentPosition == InstrumentPosition.Other)
                DrawHeight_BMCenterWidth_Other(draw, true, false);
            else
                DrawHeight_BMCenter_XSection(draw, true, false);
        }
        /// <summary>
        /// 幅杭から基準点に対して器械があるか
        /// </summary>
        /// <param name="draw">表示する描画クラス</param>
        /// <param name="data">横断測量の設定</param>
        public static void DrawBMWidth(DrawDraw draw, XSecData data)
        {
            // mode false makes the off-line figure label the width point and aim the icon arrow at
            // (58,35) beside it; the on-line routine with mode false adds the width-length
            // dimension between the width and centre points.
            if (data.InstrumentPosition == InstrumentPosition.Other)
                DrawHeight_BMCenterWidth_Other(draw, false, false);
            else
                DrawHeight_BMCenterWidth_XSection(draw, false);
        }

        /// <summary>
        /// Pictures the case where the width length is measured from the width point to the centre,
        /// choosing the off-line or on-the-line layout by the instrument position.
        /// </summary>
        public static void DrawWidthWidthCenter(DrawDraw draw, XSecData data)
        {
            if (data.InstrumentPosition == InstrumentPosition.Other)
                Draw_WidthWidthCenter_Other(draw);
            else
                Draw_WidthWidthCenter_XSection(draw);
        }

        /// <summary>
        /// 器械の設置位置
        /// </summary>
        /// <param name="draw"></param>
        /// <param name="mode">0 測線上でない場合、1 測線上の場合</param>
        private static void Draw_XSec_TSSet(DrawDraw draw, int mode)
        {
            // A four-point polyline plus pEnd stands for the ground, with p[1] at (30,55) as the
            // point being surveyed.
            Point[] p = new Point[4];
            p[0] = new Point(5, 35);
            p[1] = new Point(30, 55);
            p[2] = new Point(55, 40);
            p[3] = new Point(80, 50);
            Point pEnd = new Point(110, 40);
            Point pIcon = new Point(50, 25);
            Point pText = new Point(55, 10);
            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            // Zeroing both offsets first means an offset left on the shared draw object by an
            // earlier caller cannot shift this figure.
            draw.OffsetX = 0;
            draw.OffsetY = 0;

            draw.DrawLine(p[0], p[1]);
            draw.DrawLine(p[1], p[2]);
            draw.DrawLine(p[2], p[3]);
            draw.DrawLine(p[3], pEnd);

            // Both modes draw the same three markers with p[1] in red; they differ only in where
            // the icon and labels go.
            if (mode == 0)
            {
                draw.DrawPoint(p[1], DrawDraw.PointType.Red);
                draw.DrawPoint(p[2]);
                draw.DrawPoint(p[3]);

                // The arrow runs from the icon at (50,25) down to (30,52), three units above the
                // red point at (30,55), so it points at the survey point without covering the
                // marker.
                draw.DrawLineArrow(pIcon.X, pIcon.Y, 30, 52);
                draw.DrawIcon(pIcon, icon);
                draw.DrawString(0, 65, Properties.Resources.Draw_StartPos, DrawDraw.TextPosition.UnderLeft);
                draw.DrawString(pText, Properties.Resources.Draw_Instrument_Other, DrawDraw.TextPosition.RightBottom);
            }
            else
            {
                draw.DrawPoint(p[1], DrawDraw.PointType.Red);
                draw.DrawPoint(p[2]);
                draw.DrawPoint(p[3]);
                // The icon sits 8 below the red point, at (30,63), and its label 15 below, at
                // (30,70), so the icon reads as standing on the line.
                draw.DrawIcon(p[1].X, p[1].Y + 8, icon);
                draw.DrawString(p[1].X, p[1].Y + 15
                           , Properties.Resources.Draw_Instrument_Pos
                           , DrawDraw.TextPosition.UnderLeft);

                draw.DrawString(pText, Properties.Resources.Draw_Instrument_OnTheXSection, DrawDraw.TextPosition.RightBottom);
            }
        }

        /// <summary>
        /// 左右の測定方向を表示する
        /// </summary>
        /// <param name="draw"></param>
        /// <param name="mode">0 左から右, 1 右から左</param>
        private static void Draw_XSec_Direction(DrawDraw draw, int mode)
        {
            draw.OffsetY = 0;
            draw.OffsetX = 0;

            //回転の図
            Point pLenght1 = new Point(5, 55);
            Point pLenght2 = new Point(30, 55);
            Point pLenght3 = new Point(5, 70);
            Point pLenght4 = new Point(28, 65);

            // p5 to p8 form a three-segment ground line; p6 and p7 are the two labelled points
            // whose roles swap with mode.
            Point p5 = new Point(10, 30);
            Point p6 = new Point(35, 20);
            Point p7 = new Point(85, 35);
            Point p8 = new Point(110, 20);

            //判定の図
            Point p1 = new Point(45, 40);
            Point p2 = new Point(70, 40);

            // 回転の説明
            if (mode == 0)
            {
                draw.DrawString(p6.X, 10, Properties.Resources.Draw_Dir_StartPos , DrawDraw.TextPosition.RightBottom);
                draw.DrawString(p7.X, 10, Properties.Resources.Draw_Dir_SurveyPos, DrawDraw.TextPosition.RightBottom);
                draw.DrawString(55, 50, Properties.Resources.Draw_Dir_Light, DrawDraw.TextPosition.RightBottom);

                draw.DrawString(0, 75, Properties.Resources.Draw_Dir_Direction, DrawDraw.TextPosition.UnderLeft);
            }
            else
            {
                draw.DrawString(p6.X, 10, Properties.Resources.Draw_Dir_SurveyPos, DrawDraw.TextPosition.RightBottom);
                draw.DrawString(p7.X, 10, Properties.Resources.Draw_Dir_StartPos , DrawDraw.TextPosition.RightBottom);
                draw.DrawString(55, 50, Properties.Resources.Draw_Dir_Reft , DrawDraw.TextPosition.RightBottom);

                draw.DrawString(0, 75, Properties.Resources.Draw_Dir_Direction, DrawDraw.TextPosition.UnderLeft);
            }

            // The corner figure and the ground line are the same in both modes, so they are drawn
            // once outside the branches.
            draw.DrawLine(pLenght1, pLenght2);
            draw.DrawLine(pLenght1, pLenght3);
            draw.DrawLineArrow(pLenght1, pLenght4);

            draw.DrawLine(p5, p6);
            draw.DrawLine(p6, p7);
            draw.DrawLine(p7, p8);

            // 判定方法
            if (mode == 0)
            {
                draw.DrawLineArrow(p1, p2);

                draw.DrawPoint(p6);
                draw.DrawPoint(p7, DrawDraw.PointType.Red);
            }
            else
            {
                draw.DrawLineArrow(p2, p1);

                draw.DrawPoint(p6, DrawDraw.PointType.Red);
                draw.DrawPoint(p7);
            }
        }

        /// <summary>
        /// 地盤高から測線上でない場合
        /// </summary>
        /// <param name="draw"></param>
        /// <param name="data"></param>
        private static void DrawHeight_Other(DrawDraw draw, XSecData data)
        {
            // Center and the two benchmark starts each map to a single figure, but Width needs a
            // second choice on XSectionHeightRefPoint because the height can be read at the centre
            // or at the width point.
            switch (data.XSectionStartPoint)
            {
                case XSectionStartPoint.Center:
                    DrawHeight_Center_Other(draw);
                    break;
                case XSectionStartPoint.Width:
                    switch(data.XSectionHeightRefPoint)
                    {
                        case XSectionHeightRefPoint.Center:
                            DrawHeight_WidthCenter_Other(draw);
                            break;
                        case XSectionHeightRefPoint.Width:
                            DrawHeight_WidthWidth_Other(draw);
                            break;
                    }
                    break;
                case XSectionStartPoint.BM_Width:
                    // type true on both benchmark cases puts the red marker on the benchmark at
                    // (30,55). The two cases use different routines, though: BM_Width uses the one
                    // that also aims the icon arrow at the benchmark.
                    DrawHeight_BMCenterWidth_Other(draw, false, true);
                    break;
                case XSectionStartPoint.BM_Center:
                    DrawHeight_BMCenter_Other(draw, true, true);
                    break;
            }
        }

        /// <summary>
        /// 器械が測線上でなく測線中で傾斜なし
        /// </summary>
        /// <param name="draw"></param>
        private static void DrawHeight_Center_Other(DrawDraw draw)
        {
            // The five ground points are symmetric around p[2] at (60,55), the lowest point, which
            // is the centre point and gets the red marker.
            Point[] p = new Point[5];
            p[0] = new Point(15, 20);
            p[1] = new Point(25, 50);
            p[2] = new Point(60, 55);
            p[3] = new Point(95, 50);
            p[4] = new Point(105, 20);
            Point pHeightText = new Point(p[2].X, 10);
            Point pIcon = new Point(40, 25);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(p[0], p[1], Color.Blue);
            draw.DrawLine(p[1], p[2], Color.Blue);
            draw.DrawLine(p[2], p[3], Color.Blue);
            draw.DrawLine(p[3], p[4], Color.Blue);

            //地盤の点
            draw.DrawPoint(p[0]);
            draw.DrawPoint(p[1]);
            draw.DrawPoint(p[2], DrawDraw.PointType.Red);
            draw.DrawPoint(p[3]);
            draw.DrawPoint(p[4]);

            // The arrow from the icon at (40,25) ends at (55,44), above and left of the centre
            // point, showing the instrument is aimed at the centre from off the line.
            draw.DrawLineArrow(pIcon.X, pIcon.Y, 55, 44);
            draw.DrawIcon(pIcon, icon);
            // Two arrows over the same segment in opposite directions, from (60,55) to (60,10),
            // give a two-way height dimension at the centre.
            draw.DrawLineArrow(p[2], pHeightText);
            draw.DrawLineArrow(pHeightText, p[2]);

            draw.DrawString(p[2].X, 30, Properties.Resources.Draw_Height, DrawDraw.TextPosition.UnderLeft);
            draw.DrawString(p[2], Properties.Resources.Draw_CenterPoint, DrawDraw.TextPosition.LeftBottom);
            // The hatch strip starts at x 45, so its ten strokes cover x 45 to 77 above the
            // centre.
            DrawGround(draw, 45);
        }

        private static void DrawHeight_WidthCenter_Other(DrawDraw draw)
        {
            Point[] p = new Point[5];
            p[0] = new Point(15, 20);
            p[1] = new Point(25, 50);
            p[2] = new Point(60, 55);
            p[3] = new Point(95, 50);
            p[4] = new Point(105, 20);
            Point pHeightText = new Point(p[2].X, 10);
            // Same profile as the centre case; only the icon moves to (45,35) and its arrow turns
            // toward (25,20), near the width point p[0] at (15,20).
            Point pIcon = new Point(45, 35);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(p[0], p[1], Color.Blue);
            draw.DrawLine(p[1], p[2], Color.Blue);
            draw.DrawLine(p[2], p[3], Color.Blue);
            draw.DrawLine(p[3], p[4], Color.Blue);

            //地盤の点
            draw.DrawPoint(p[0]);
            draw.DrawPoint(p[1]);
            draw.DrawPoint(p[2], DrawDraw.PointType.Red);
            draw.DrawPoint(p[3]);
            draw.DrawPoint(p[4]);

            // The instrument is aimed at the width point while the red marker and the height arrow
            // stay on the centre, since in this case the height is referred to the centre.
            draw.DrawLineArrow(pIcon.X, pIcon.Y, 25, 20);
            draw.DrawIcon(pIcon, icon);
            draw.DrawLineArrow(p[2], pHeightText);
            draw.DrawLineArrow(pHeightText, p[2]);

            draw.DrawString(p[2].X, 30, Properties.Resources.Draw_Height, DrawDraw.TextPosition.UnderLeft);
            // TextPosition.Down is used here so the width label hangs below the high outer point
            // p[0] rather than to its left.
            draw.DrawString(p[0]
                       , Properties.Resources.Draw_WidthPoint
                       , DrawDraw.TextPosition.Down);
            draw.DrawString(p[2], Properties.Resources.Draw_CenterPoint, DrawDraw.TextPosition.LeftBottom);
            DrawGround(draw, 45);
        }

        private static void DrawHeight_WidthWidth_Other(DrawDraw draw)
        {
            // px shifts every x by 10 to leave room on the left for the height label; for example
            // p[0] becomes (30,40) and p[2] becomes (75,55).
            int px = 10;
            Point[] p = new Point[5];
            p[0] = new Point(20 + px, 40);
            p[1] = new Point(30 + px, 50);
            p[2] = new Point(65 + px, 55);
            p[3] = new Point(100 + px, 50);
            p[4] = new Point(110 + px, 20);
            Point pHeightText = new Point(p[0].X, 10);
            Point pIcon = new Point(50 + px, 35);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(p[0], p[1], Color.Blue);
            draw.DrawLine(p[1], p[2], Color.Blue);
            draw.DrawLine(p[2], p[3], Color.Blue);
            draw.DrawLine(p[3], p[4], Color.Blue);

            draw.DrawLineArrow(pIcon.X, pIcon.Y, 25 + px, 40);
            draw.DrawIcon(pIcon, icon);
            // The height dimension stands on the width point p[0], from (30,40) up to (30,10),
            // since in this case the height is referred to the width point.
            draw.DrawLineArrow(p[0], pHeightText);
            draw.DrawLineArrow(pHeightText, p[0]);

            draw.DrawString(15, 25, Properties.Resources.Draw_Height, DrawDraw.TextPosition.RightBottom);

            draw.DrawString(p[0].X - 10, p[0].Y, Properties.Resources.Draw_WidthPoint, DrawDraw.TextPosition.LeftBottom);

            draw.DrawString(p[2], Properties.Resources.Draw_CenterPoint, DrawDraw.TextPosition.LeftBottom);

            // A dotted line from the centre (75,55) up to (75,15) marks where the width-length
            // arrow ends.
            Point pWidthText = new Point(p[2].X, 15);
            draw.DrawLineDot(p[2], pWidthText);

            draw.DrawString(40, 10, Properties.Resources.Draw_WidthLength, DrawDraw.TextPosition.UnderLeft);

            // Paired arrows at y 25 between x 30 and x 75 draw the width length from the width
            // point to the centre as a two-way dimension.
            int py = 25;
            draw.DrawLineArrow(p[0].X, py, p[2].X, py);
            draw.DrawLineArrow(p[2].X, py, p[0].X, py);

            //地盤の点
            draw.DrawPoint(p[0], DrawDraw.PointType.Red);
            draw.DrawPoint(p[1]);
            draw.DrawPoint(p[2]);
            draw.DrawPoint(p[3]);
            draw.DrawPoint(p[4]);
            // The strip starts at 15 here, on the left over the width point, instead of at 45 over
            // the centre.
            DrawGround(draw, 5 + px);
        }

        /// <summary>
        /// The only caller is DrawHeight_Other for BM_Center, which passes mode true and type true.
        /// type picks the red point: true reds the benchmark pLine1 and false reds pLine3. mode
        /// picks the label: true names pLine3 the centre point and false names pLine2 the width
        /// point.
        /// </summary>
        private static void DrawHeight_BMCenter_Other(DrawDraw draw, bool mode, bool type)
        {
            Point pLine1 = new Point(30, 55);
            Point pLine2 = new Point(55, 40);
            Point pLine3 = new Point(80, 50);
            Point pLine4 = new Point(110, 40);

            Point pHeightText1 = new Point(30, 10);
            Point pIcon1 = new Point(70, 15);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;

            //地盤の傾斜
            draw.DrawLine(pLine2, pLine3, Color.Blue);
            draw.DrawLine(pLine3, pLine4, Color.Blue);

            if (type)
            {
                draw.DrawPoint(pLine1, DrawDraw.PointType.Red);
                draw.DrawPoint(pLine2);
                draw.DrawPoint(pLine3);
            }
            else
            {
                draw.DrawPoint(pLine1);
                draw.DrawPoint(pLine2);
                draw.DrawPoint(pLine3, DrawDraw.PointType.Red);
            }

            // Here the icon arrow always ends at (35,50), just above the benchmark, whatever the
            // mode or type.
            draw.DrawLineArrow(pIcon1.X, pIcon1.Y, 35, 50);
            draw.DrawIcon(pIcon1, icon);
            // The two-way height arrow runs from the benchmark at (30,55) up to (30,10).
            draw.DrawLineArrow(pLine1, pHeightText1);
            draw.DrawLineArrow(pHeightText1, pLine1);

            draw.DrawString(15, 30, Properties.Resources.Draw_Height, DrawDraw.TextPosition.RightBottom);

            draw.DrawString(pLine1
                       , Properties.Resources.Draw_BMPoint
                       , DrawDraw.TextPosition.LeftBottom);

            if (mode)
            {
                draw.DrawString(pLine3
                       , Properties.Resources.Draw_CenterPoint
                       , DrawDraw.TextPosition.LeftBottom);
            }
            else
            {
                draw.DrawString(pLine2
                       , Properties.Resources.Draw_WidthPoint
                       , DrawDraw.TextPosition.LeftBottom);
            }
            // The strip starts at x 10 and spans x 10 to 42, over the benchmark.
            DrawGround(draw, 10);
        }

        private static void DrawHeight_XSection(DrawDraw draw, XSecData data)
        {
            // Same cases as the off-line dispatch, but both benchmark starts go to one routine,
            // and mode false or true decides whether the width or the centre point is labelled and
            // carries the icon.
            switch (data.XSectionStartPoint)
            {
                case XSectionStartPoint.Center:
                    DrawHeight_Center_XSection(draw);
                    break;
                case XSectionStartPoint.Width:
                    switch (data.XSectionHeightRefPoint)
                    {
                        case XSectionHeightRefPoint.Center:
                            DrawHeight_WidthCenter_XSection(draw);
                            break;
                        case XSectionHeightRefPoint.Width:
                            DrawHeight_WidthWidth_XSection(draw);
                            break;
                    }
                    break;
                case XSectionStartPoint.BM_Width:
                    DrawHeight_BMCenter_XSection(draw, false, true);
                    break;
                case XSectionStartPoint.BM_Center:
                    DrawHeight_BMCenter_XSection(draw, true, true);
                    break;
            }
        }

        private static void DrawHeight_Center_XSection(DrawDraw draw)
        {
            // Only the first three points are in the array; p3 and p4 finish the same five-point
            // profile, centred on p[2] at (65,55).
            Point[] p = new Point[3];
            p[0] = new Point(20, 20);
            p[1] = new Point(30, 50);
            p[2] = new Point(65, 55);
            Point p3 = new Point(100, 50);
            Point p4 = new Point(110, 20);
            Point pHeightText = new Point(p[2].X, 10);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(p[0], p[1], Color.Blue);
            draw.DrawLine(p[1], p[2], Color.Blue);
            draw.DrawLine(p[2], p3, Color.Blue);
            draw.DrawLine(p3, p4, Color.Blue);

            //地盤の点
            draw.DrawPoint(p[0]);
            draw.DrawPoint(p[1]);
            draw.DrawPoint(p[2], DrawDraw.PointType.Red);
            draw.DrawPoint(p3);
            draw.DrawPoint(p4);

            // With the instrument on the line, the icon is drawn 10 below the centre point, at
            // (65,65), instead of off to the side with an arrow.
            draw.DrawIcon(p[2].X, p[2].Y + 10, icon);
            draw.DrawLineArrow(p[2], pHeightText);
            draw.DrawLineArrow(pHeightText, p[2]);

            draw.DrawString(p[2].X, 30, Properties.Resources.Draw_Height, DrawDraw.TextPosition.UnderLeft);

            // The centre label is moved 32 to the right, to x 97, so it clears the icon under the
            // point.
            draw.DrawString(p[2].X + 32, p[2].Y
                       , Properties.Resources.Draw_CenterPoint
                       , DrawDraw.TextPosition.LeftBottom);

            // The strip starts at 50 to stay over the centre, which sits 5 further right than in
            // the off-line figure.
            DrawGround(draw, 50);
        }

        private static void DrawHeight_WidthCenter_XSection(DrawDraw draw)
        {
            Point[] p = new Point[3];
            p[0] = new Point(20, 20);
            p[1] = new Point(30, 50);
            p[2] = new Point(65, 55);
            Point p3 = new Point(100, 50);
            Point p4 = new Point(110, 20);
            Point pHeightText = new Point(p[2].X, 10);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(p[0], p[1], Color.Blue);
            draw.DrawLine(p[1], p[2], Color.Blue);
            draw.DrawLine(p[2], p3, Color.Blue);
            draw.DrawLine(p3, p4, Color.Blue);

            //地盤の点
            draw.DrawPoint(p[0]);
            draw.DrawPoint(p[1]);
            draw.DrawPoint(p[2], DrawDraw.PointType.Red);
            draw.DrawPoint(p3);
            draw.DrawPoint(p4);

            // The icon sits 10 below the width point p[0], at (20,30), because the instrument
            // stands there; the height arrow and red marker stay on the centre.
            draw.DrawIcon(p[0].X, p[0].Y + 10, icon);
            draw.DrawLineArrow(pHeightText, p[2]);
            draw.DrawLineArrow(p[2], pHeightText);

            draw.DrawString(p[2].X, 30, Properties.Resources.Draw_Height, DrawDraw.TextPosition.UnderLeft);

            // Down places the width label below the high point p[0], the same position the
            // off-line version uses.
            draw.DrawString(p[0]
                       , Properties.Resources.Draw_WidthPoint
                       , DrawDraw.TextPosition.Down);

            draw.DrawString(p[2], Properties.Resources.Draw_CenterPoint, DrawDraw.TextPosition.LeftBottom);
            DrawGround(draw, 50);
        }

        private static void DrawHeight_WidthWidth_XSection(DrawDraw draw)
        {
            // Same shifted layout as the off-line width-to-width figure, but the icon is drawn
            // under the width point instead of at the side with an arrow.
            int px = 10;
            Point[] p = new Point[5];
            p[0] = new Point(20 + px, 40);
            p[1] = new Point(30 + px, 50);
            p[2] = new Point(65 + px, 55);
            p[3] = new Point(100 + px, 50);
            p[4] = new Point(110 + px, 20);
            Point pHeightText = new Point(p[0].X, 10);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(p[0], p[1], Color.Blue);
            draw.DrawLine(p[1], p[2], Color.Blue);
            draw.DrawLine(p[2], p[3], Color.Blue);
            draw.DrawLine(p[3], p[4], Color.Blue);

            draw.DrawIcon(p[0].X, p[0].Y + 10, icon);
            draw.DrawLineArrow(p[0], pHeightText);
            draw.DrawLineArrow(pHeightText, p[0]);

            // Unlike the off-line figure at (15,25), the height label goes at (15,10) with
            // LeftBottom.
            draw.DrawString(15, 10, Properties.Resources.Draw_Height, DrawDraw.TextPosition.LeftBottom);

            // The width label drops 15 below p[0], to (30,55), to clear the icon drawn 10 below
            // the point.
            draw.DrawString(p[0].X, p[0].Y + 15, Properties.Resources.Draw_WidthPoint, DrawDraw.TextPosition.LeftBottom);
            draw.DrawString(p[2], Properties.Resources.Draw_CenterPoint, DrawDraw.TextPosition.LeftBottom);

            Point pWidthTexr = new Point(p[2].X, 15);
            draw.DrawLineDot(p[2], pWidthTexr);

            draw.DrawString(40, 10, Properties.Resources.Draw_WidthLength, DrawDraw.TextPosition.UnderLeft);

            int py = 25;
            draw.DrawLineArrow(p[0].X, py, p[2].X, py);
            draw.DrawLineArrow(p[2].X, py, p[0].X, py);

            //地盤の点
            draw.DrawPoint(p[0], DrawDraw.PointType.Red);
            draw.DrawPoint(p[1]);
            draw.DrawPoint(p[2]);
            draw.DrawPoint(p[3]);
            draw.DrawPoint(p[4]);
            DrawGround(draw, 5 + px);
        }

        /// <summary>
        /// Callers pass type true from DrawHeight_XSection for both benchmark starts and type false
        /// from DrawBMCenter; mode is true for the centre cases and false for BM_Width. type
        /// chooses whether the benchmark pLine0 or pLine2 is red. mode chooses whether the icon and
        /// label go on pLine2, the centre, or pLine1, the width point.
        /// </summary>
        private static void DrawHeight_BMCenter_XSection(DrawDraw draw, bool mode, bool type)
        {
            Point pLine0 = new Point(30, 55);
            Point pLine1 = new Point(55, 40);
            Point pLine2 = new Point(80, 50);
            Point pLine3 = new Point(110, 40);
            Point pHeightText = new Point(30, 10);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(pLine1, pLine2, Color.Blue);
            draw.DrawLine(pLine2, pLine3, Color.Blue);

            if (type)
            {
                draw.DrawPoint(pLine0, DrawDraw.PointType.Red);
                draw.DrawPoint(pLine1);
                draw.DrawPoint(pLine2);
            }
            else
            {
                draw.DrawPoint(pLine0);
                draw.DrawPoint(pLine1);
                draw.DrawPoint(pLine2, DrawDraw.PointType.Red);
            }

            // The icon goes 10 below the point the instrument stands on: (80,60) under the centre
            // when mode is true, (55,50) under the width point otherwise.
            if (mode)
            {
                draw.DrawIcon(pLine2.X, pLine2.Y + 10, icon);
            }
            else
            {
                draw.DrawIcon(pLine1.X, pLine1.Y + 10, icon);
            }

            draw.DrawLineArrow(pLine0, pHeightText);
            draw.DrawLineArrow(pHeightText, pLine0);

            draw.DrawString(15, 30, Properties.Resources.Draw_Height, DrawDraw.TextPosition.RightBottom);

            draw.DrawString(pLine0
                       , Properties.Resources.Draw_BMPoint
                       , DrawDraw.TextPosition.LeftBottom);

            // The label is raised 4 with Down so it sits just under the point and above the icon
            // drawn 10 below.
            if (mode)
            {
                draw.DrawString(pLine2.X, pLine2.Y - 4
                           , Properties.Resources.Draw_CenterPoint
                           , DrawDraw.TextPosition.Down);
            }
            else
            {
                draw.DrawString(pLine1.X, pLine1.Y - 4
                           , Properties.Resources.Draw_WidthPoint
                           , DrawDraw.TextPosition.Down);
            }
            DrawGround(draw, 10);
        }

        private static void Draw_WidthWidthCenter_Other(DrawDraw draw)
        {
            // px is zero here, so p[0] is (20,40) and p[2] is (65,55), five right of the off-line
            // height figures.
            int px = 0;
            Point[] p = new Point[5];
            p[0] = new Point(20 + px, 40);
            p[1] = new Point(30 + px, 50);
            p[2] = new Point(65 + px, 55);
            p[3] = new Point(100 + px, 50);
            p[4] = new Point(110 + px, 20);
            Point pHeightText = new Point(p[2].X, 10);
            Point pIcon = new Point(50 + px, 35);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;

            //地盤の傾斜
            draw.DrawLine(p[0], p[1], Color.Blue);
            draw.DrawLine(p[1], p[2], Color.Blue);
            draw.DrawLine(p[2], p[3], Color.Blue);
            draw.DrawLine(p[3], p[4], Color.Blue);

            draw.DrawLineArrow(pIcon.X, pIcon.Y, 25 + px, 40);
            draw.DrawIcon(pIcon, icon);
            // The height dimension is on the centre p[2], from (65,55) to (65,10), while the icon
            // arrow points at the width point near (25,40).
            draw.DrawLineArrow(p[2], pHeightText);
            draw.DrawLineArrow(pHeightText, p[2]);

            draw.DrawString(p[2].X, 35, Properties.Resources.Draw_Height, DrawDraw.TextPosition.UnderLeft);

            draw.DrawString(p[0].X - 5, p[0].Y + 3, Properties.Resources.Draw_WidthPoint, DrawDraw.TextPosition.LeftBottom);

            draw.DrawString(p[2], Properties.Resources.Draw_CenterPoint, DrawDraw.TextPosition.LeftBottom);

            // The dotted line rises from the width point (20,40) to (20,15), marking the left end
            // of the width-length arrow.
            Point pWidthTexr = new Point(p[0].X, 15);
            draw.DrawLineDot(p[0], pWidthTexr);

            // The strip is drawn before the markers, starting at 45 over the centre.
            DrawGround(draw, 45 + px);
            //D航の決め方の表示
            draw.DrawString(0, 10, Properties.Resources.Draw_WidthLength, DrawDraw.TextPosition.UnderLeft);

            int py = 25;
            draw.DrawLineArrow(p[0].X, py, p[2].X, py);
            draw.DrawLineArrow(p[2].X, py, p[0].X, py);

            //地盤の点
            draw.DrawPoint(p[0]);
            draw.DrawPoint(p[1]);
            // The red marker is the centre p[2], the point whose height is shown.
            draw.DrawPoint(p[2], DrawDraw.PointType.Red);
            draw.DrawPoint(p[3]);
            draw.DrawPoint(p[4]);
        }

        /// <summary>
        /// Called with (true,false) by DrawBMCenter, (false,false) by DrawBMWidth and (false,true)
        /// by DrawHeight_Other for BM_Width. type reds the benchmark pLine1 when true and pLine3
        /// when false; mode labels pLine3 as the centre or pLine2 as the width point.
        /// </summary>
        private static void DrawHeight_BMCenterWidth_Other(DrawDraw draw, bool mode, bool type)
        {
            Point pLine1 = new Point(30, 55);
            Point pLine2 = new Point(55, 40);
            Point pLine3 = new Point(80, 50);
            Point pLine4 = new Point(110, 40);

            Point pHeightText1 = new Point(30, 10);
            Point pIcon1 = new Point(70, 15);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;

            //地盤の傾斜
            draw.DrawLine(pLine2, pLine3, Color.Blue);
            draw.DrawLine(pLine3, pLine4, Color.Blue);

            if (type)
            {
                draw.DrawPoint(pLine1, DrawDraw.PointType.Red);
                draw.DrawPoint(pLine2);
                draw.DrawPoint(pLine3);
            }
            else
            {
                draw.DrawPoint(pLine1);
                draw.DrawPoint(pLine2);
                draw.DrawPoint(pLine3, DrawDraw.PointType.Red);
            }

            draw.DrawLineArrow(pLine1, pHeightText1);
            draw.DrawLineArrow(pHeightText1, pLine1);

            draw.DrawString(15, 30, Properties.Resources.Draw_Height, DrawDraw.TextPosition.RightBottom);

            draw.DrawString(pLine1
                       , Properties.Resources.Draw_BMPoint
                       , DrawDraw.TextPosition.LeftBottom);

            // The icon arrow's end comes from both flags: type true always aims at (35,50) by the
            // benchmark; type false aims at (78,45) by the centre when mode is true, or at (58,35)
            // by the width point when mode is false.
            Point pWidthExpl;
            if (mode)
            {
                draw.DrawString(pLine3
                       , Properties.Resources.Draw_CenterPoint
                       , DrawDraw.TextPosition.LeftBottom);
                if (type)
                {
                    pWidthExpl = new Point(35, 50);
                }
                else
                {
                    pWidthExpl = new Point(78, 45);
                }
            }
            else
            {
                draw.DrawString(pLine2
                       , Properties.Resources.Draw_WidthPoint
                       , DrawDraw.TextPosition.LeftBottom);
                if (type)
                {
                    pWidthExpl = new Point(35, 50);
                }
                else
                {
                    pWidthExpl = new Point(58, 35);
                }
            }

            // The arrow is drawn before the icon so the icon is painted on top of the arrow's
            // start.
            draw.DrawLineArrow(pIcon1, pWidthExpl);
            draw.DrawIcon(pIcon1, icon);
            DrawGround(draw, 10);
        }

        private static void Draw_WidthWidthCenter_XSection(DrawDraw draw)
        {
            // px shifts the profile right by 10, so the width point p[0] is (30,40) and the centre
            // p[2] is (75,55).
            int px = 10;
            Point[] p = new Point[5];
            p[0] = new Point(20 + px, 40);
            p[1] = new Point(30 + px, 50);
            p[2] = new Point(65 + px, 55);
            p[3] = new Point(100 + px, 50);
            p[4] = new Point(110 + px, 20);
            Point pHeightText = new Point(p[2].X, 10);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(p[0], p[1], Color.Blue);
            draw.DrawLine(p[1], p[2], Color.Blue);
            draw.DrawLine(p[2], p[3], Color.Blue);
            draw.DrawLine(p[3], p[4], Color.Blue);

            // The icon is drawn 10 under the width point, at (30,50), since the instrument stands
            // there, while the height arrow and red marker stay on the centre.
            draw.DrawIcon(p[0].X, p[0].Y + 10, icon);
            draw.DrawLineArrow(p[2], pHeightText);
            draw.DrawLineArrow(pHeightText, p[2]);

            draw.DrawString(p[2].X, 30, Properties.Resources.Draw_Height, DrawDraw.TextPosition.UnderLeft);

            draw.DrawString(p[0].X, p[0].Y + 15, Properties.Resources.Draw_WidthPoint, DrawDraw.TextPosition.LeftBottom);

            draw.DrawString(p[2], Properties.Resources.Draw_CenterPoint, DrawDraw.TextPosition.LeftBottom);

            // The dotted line rises from the width point at (30,40) to (30,15), marking the left
            // end of the width-length arrow.
            Point pWidthTexr = new Point(p[0].X, 15);
            draw.DrawLineDot(p[0], pWidthTexr);

            //D航の決め方の表示
            draw.DrawString(0, 10, Properties.Resources.Draw_WidthLength, DrawDraw.TextPosition.UnderLeft);

            int py = 25;
            draw.DrawLineArrow(p[0].X, py, p[2].X, py);
            draw.DrawLineArrow(p[2].X, py, p[0].X, py);

            //地盤の点
            draw.DrawPoint(p[0]);
            draw.DrawPoint(p[1]);
            draw.DrawPoint(p[2], DrawDraw.PointType.Red);
            draw.DrawPoint(p[3]);
            draw.DrawPoint(p[4]);
            // The strip starts at 60 and covers x 60 to 92, over the centre at x 75.
            DrawGround(draw, 50 + px);
        }

        /// <summary>
        /// The only caller is DrawBMWidth, which passes mode false, so the width-length dimension
        /// is drawn. mode true would instead add a second centre label just under pLine3.
        /// </summary>
        private static void DrawHeight_BMCenterWidth_XSection(DrawDraw draw, bool mode)
        {
            // pLine2 at (20,55) is the benchmark, left of the width point pLine1 at (50,40), and
            // is not joined to the ground line.
            Point pLine2 = new Point(20, 55);
            Point pLine1 = new Point(50, 40);
            Point pLine3 = new Point(80, 50);
            Point pLine4 = new Point(110, 40);

            Icon icon = AppResources.LoadIcon(IconType.Draw_iTs);

            draw.OffsetX = 0;
            draw.OffsetY = 0;
            //地盤の傾斜
            draw.DrawLine(pLine1, pLine3, Color.Blue);
            draw.DrawLine(pLine3, pLine4, Color.Blue);

            if (mode)
            {
                draw.DrawString(pLine3.X, pLine3.Y - 4
                           , Properties.Resources.Draw_CenterPoint
                           , DrawDraw.TextPosition.Down);
            }
            else
            {
                // The width length runs from the width point at x 50 to the centre at x 80 as
                // paired arrows at y 25. Dotted lines rise from both points to y 15 to mark its
                // ends.
                int py = 25;
                draw.DrawLineArrow(pLine1.X, py, pLine3.X, py);
                draw.DrawLineArrow(pLine3.X, py, pLine1.X, py);

                Point pWidthText = new Point(pLine1.X, 15);
                draw.DrawLineDot(pLine1, pWidthText);
                pWidthText = new Point(pLine3.X, 15);
                draw.DrawLineDot(pLine3, pWidthText);
                draw.DrawString(40, 10, Properties.Resources.Draw_WidthLength, DrawDraw.TextPosition.UnderLeft);
            }

            // The red marker is always on the width point pLine1, where the instrument stands.
            draw.DrawPoint(pLine2);
            draw.DrawPoint(pLine1, DrawDraw.PointType.Red);
            draw.DrawPoint(pLine3);

            draw.DrawString(pLine2
                       , Properties.Resources.Draw_BMPoint
                       , DrawDraw.TextPosition.LeftBottom);

            // The width label drops 15 below pLine1, to (50,55), to clear the icon drawn 10 below
            // the point.
            draw.DrawString(pLine1.X, pLine1.Y + 15
                       , Properties.Resources.Draw_WidthPoint
                       , DrawDraw.TextPosition.LeftBottom);

            draw.DrawString(pLine3
                       , Properties.Resources.Draw_CenterPoint
                       , DrawDraw.TextPosition.LeftBottom);

            draw.DrawIcon(pLine1.X, pLine1.Y + 10, icon);

            // The two-way height arrow stands on the benchmark, from (20,55) up to (20,10).
            Point pBM = new Point(pLine2.X, 10);
            draw.DrawLineArrow(pLine2, pBM);
            draw.DrawLineArrow(pBM, pLine2);
            DrawGround(draw, 5);
        }

        /// <summary>
        /// Draws a hatch strip of ten short strokes, each 5 across and 5 down from y 5 to y 10,
        /// spaced 3 apart. For start 45 the first stroke runs (45,5) to (50,10) and the last (72,5)
        /// to (77,10), so the strip covers x 45 to 77. It does not touch the offsets and uses
        /// whatever the caller set.
        /// </summary>
        private static void DrawGround(DrawDraw draw, int start)
        {
            int width = 3;
            for (int i = 0; i < 10; i++)
            {
                draw.DrawLine(start + width * i, 5
                            , start + 5 + width * i, 10);
            }
        }
    }
}
