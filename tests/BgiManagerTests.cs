/*
 * Imports small DXF drawings, written one value per line into a temporary folder, through
 * BgiManager into a job database and checks what reads back. The tests cover layer names and
 * flags, entity types and points, the CAD viewport, the listing, editing and deleting of drawings,
 * and the error codes and line numbers the parser reports. Each test gets a fresh folder and
 * DBConnection from the constructor, and Dispose removes both, so the tests expect drawing ids to
 * start at 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using ObveDex.Mobile.BgiManager;
using ObveDex.Mobile.BgiManager.DXF;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.DBManager;
using Xunit;

namespace ObveDex.Tests
{
    /// <summary>Part 001: background drawings imported from DXF into a job database file.</summary>
    public class BgiManagerTests : IDisposable
    {
        /// <summary>Layers 0 (white), ROAD, KERB (dashed), NOTES and a hidden one; LINE, ARC, CIRCLE, TEXT, LWPOLYLINE, POLYLINE.</summary>
        private static readonly object[] Site =
        {
            0, "SECTION", 2, "TABLES", 0, "TABLE", 2, "LAYER",
            0, "LAYER", 2, "0", 62, 7, 6, "CONTINUOUS",
            0, "LAYER", 2, "Road", 62, 1, 6, "CONTINUOUS",
            0, "LAYER", 2, "Kerb", 62, 5, 6, "DASHED",
            0, "LAYER", 2, "Notes", 62, 3,
            0, "LAYER", 2, "Hidden", 62, -4,
            0, "ENDTAB", 0, "ENDSEC",
            0, "SECTION", 2, "ENTITIES",
            0, "LINE", 8, "Road", 10, "0.0", 20, "0.0", 11, "100.0", 21, "0.0",
            0, "ARC", 8, "Road", 10, "60.0", 20, "40.0", 40, "20.0", 50, "270.0", 51, "0.0",
            0, "CIRCLE", 8, "0", 10, "30.0", 20, "50.0", 30, "2.5", 40, "8.0",
            0, "TEXT", 8, "Notes", 10, "5.0", 20, "5.0", 40, "3.0", 1, "Site A %%d",
            0, "LWPOLYLINE", 8, "Kerb", 70, 1, 10, "110.0", 20, "10.0", 10, "130.0", 20, "10.0", 42, "0.5", 10, "130.0", 20, "30.0",
            0, "POLYLINE", 8, "Kerb", 66, 1, 10, "0.0", 20, "0.0", 70, 0,
            0, "VERTEX", 8, "Kerb", 10, "0.0", 20, "70.0",
            0, "VERTEX", 8, "Kerb", 10, "40.0", 20, "80.0",
            0, "SEQEND",
            0, "LINE", 8, "Hidden", 10, "0.0", 20, "90.0", 11, "120.0", 21, "90.0",
            0, "ENDSEC", 0, "EOF",
        };

        /// <summary>
        /// A new GUID per test instance keeps parallel or left-over runs from sharing a folder or
        /// job file.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "obvedex-bgi-" + Guid.NewGuid().ToString("N"));
        private readonly DBConnection m_Job;
        private readonly BgiManager m_Manager;

        public BgiManagerTests()
        {
            Directory.CreateDirectory(m_Dir);
            m_Job = new DBConnection(Path.Combine(m_Dir, "job.sdf"));
            m_Manager = new BgiManager(m_Job);
        }

        public void Dispose()
        {
            m_Job.Dispose();
            Directory.Delete(m_Dir, true);
        }

        private string Dxf(params object[] pairs)
        {
            // Names are numbered by the files already present. With job.sdf in the folder, the
            // first call writes site1.dxf and the second site2.dxf, the title
            // DrawingsAreListedNewestFirstAndEdited expects.
            string file = Path.Combine(m_Dir, "site" + Directory.GetFiles(m_Dir).Length + ".dxf");
            File.WriteAllLines(file, pairs.Select(p => p.ToString()));
            return file;
        }

        private DxfException ImportFails(params object[] pairs)
        {
            // Both import flags are true, so parsing is tried on every kind of entity, text
            // included.
            return Assert.Throws<DxfException>(() => m_Manager.ImportFromDXF(Dxf(pairs), true, true));
        }

        [Fact]
        public void ImportReadsBackAndDrawsWhereTheDxfPutsIt()
        {
            Assert.False(m_Manager.HasBackGroundImage());
            List<int> progress = new List<int>();
            // A device whose culture writes decimals with a comma reads the DXF's points all the same.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so parsing "100.0" with the current culture
            // would go wrong; the culture is restored in finally even if the import throws.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(m_Manager.ImportFromDXF(Dxf(Site), true, true, progress.Add));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.True(m_Manager.HasBackGroundImage());
            Assert.Equal(100, progress.Last());
            // Progress must end at 100 and never go back, since the list has to equal its own
            // sorted copy.
            Assert.Equal(progress.OrderBy(p => p), progress);

            BgiData data = m_Manager.ReadBackGroundImage();
            Assert.Equal(new[] { "@Bgi:1:0", "@Bgi:1:ROAD", "@Bgi:1:KERB", "@Bgi:1:NOTES", "@Bgi:1:HIDDEN" }, data.Layers.Select(l => l.Name));
            Assert.False(data.Layers[4].Visible);
            Assert.Equal(CadEntity.LineStyle.DASHED, data.Layers[2].LineStyle);
            // All seven entities are stored: the hidden layer's line is kept in the data and only
            // left out of the drawing.
            Assert.Equal(7, data.Entities.Count);

            // N is the DXF's Y, E its X.
            BgiEntityLine line = (BgiEntityLine)data.Entities[0];
            Assert.Equal(new[] { 0.0, 0.0, 0.0, 100.0 }, new[] { (double)line.P1.N, (double)line.P1.E, (double)line.P2.N, (double)line.P2.E });
            Assert.False(line.P1.Z.HasValue);
            // The arc about (60, 40) with radius 20 runs from 270 to 0 degrees. It starts at X 60,
            // Y 20 (N 20, E 60) and ends at X 80, Y 40 (N 40, E 80). Its 90-degree sweep gives a
            // bulge of tan(90°/4) = tan(π/8), negative here once X and Y swap into E and N.
            BgiEntityLine arc = (BgiEntityLine)data.Entities[1];
            Assert.Equal(SrcEntityType.ARC, arc.SourceType);
            Assert.Equal(20.0, (double)arc.P1.N, 9);
            Assert.Equal(60.0, (double)arc.P1.E, 9);
            Assert.Equal(40.0, (double)arc.P2.N, 9);
            Assert.Equal(80.0, (double)arc.P2.E, 9);
            Assert.Equal(-Math.Tan(Math.PI / 8), arc.Bulge, 9);
            BgiEntityCircle circle = (BgiEntityCircle)data.Entities[2];
            Assert.Equal(2.5, (double)circle.Center.Z);
            Assert.Equal("@Bgi:1:0", circle.Layer.Name);
            // %%d is the DXF control code for the degree sign.
            Assert.Equal("Site A °", ((BgiEntityText)data.Entities[3]).Text);
            BgiEntityPolyline lw = (BgiEntityPolyline)data.Entities[4];
            Assert.True(lw.Closed);
            Assert.Equal(SrcEntityType.LWPOLYLINE, lw.SourceType);
            // The bulge of 0.5 on the second vertex is read back as -0.5, flipped like the arc's
            // by the swap of axes.
            Assert.Equal(-0.5, lw.Vertices[1].Bulge);
            Assert.Equal(SrcEntityType.POLYLINE, data.Entities[5].SourceType);

            CadControl cad = new CadControl();
            data.ToCadData(cad);
            Assert.Equal(5, cad.Layers.Count);
            // The view shows all that is drawn, where the DXF puts it: E 0 to 135 (the closed polyline's
            // arc bulges past its corners at 130), N 0 to 80 (the other polyline's last vertex; the
            // hidden layer's line at 90 is not drawn).
            cad.ClientSize = new System.Drawing.Size(135 + 20, 80 + 20);
            ObveDex.Mobile.Common.Coordinate[] view = cad.GetCurrentViewport();
            // Rounding to six places absorbs floating-point error in the viewport corners.
            Assert.Equal(new[] { 0.0, 0.0, 80.0, 135.0 }, new[] { view[0].N, view[0].E, view[1].N, view[1].E }.Select(v => Math.Round((double)v, 6)));
        }

        [Fact]
        public void DrawingsAreListedNewestFirstAndEdited()
        {
            // With no drawings at all, SearchDB gives null rather than an empty list.
            Assert.Null(BgiControl.SearchDB(m_Job));
            m_Manager.ImportFromDXF(Dxf(Site), true, true);
            m_Manager.ImportFromDXF(Dxf(Site), true, true);

            List<BgiControl> drawings = BgiControl.SearchDB(m_Job);
            // Newest first: the second import, id 2, comes before the first.
            Assert.Equal(new[] { 2, 1 }, drawings.Select(d => d.BgiID));
            Assert.Equal("site2", drawings[0].Title);
            Assert.Equal(5, drawings[1].BgiLayers.Count);

            drawings[1].Title = "Kerbs";
            drawings[1].Visible = false;
            Assert.True(BgiControl.EditManager(m_Job, new List<BgiControl> { drawings[1] }));
            BgiLayer road = drawings[1].BgiLayers[1];
            road.ColorCode = 3;
            road.Visible = false;
            Assert.True(BgiControl.EditLayer(m_Job, new List<BgiLayer> { road }));
            // A null list of layers is refused with false.
            Assert.False(BgiControl.EditLayer(m_Job, null));

            List<BgiControl> again = BgiControl.SearchDB(m_Job);
            Assert.Equal("Kerbs", again[1].Title);
            Assert.False(again[1].Visible);
            Assert.True(again[0].Visible);
            Assert.Equal(3, again[1].BgiLayers[1].ColorCode);
            Assert.False(again[1].BgiLayers[1].Visible);
            // Drawing 2's ROAD layer keeps colour 1 from the DXF, so the edit to drawing 1's layer
            // touched only that drawing.
            Assert.Equal(1, again[0].BgiLayers[1].ColorCode);
        }

        [Fact]
        public void DeletingADrawingLeavesTheOthersReadable()
        {
            m_Manager.ImportFromDXF(Dxf(Site), true, true);
            m_Manager.ImportFromDXF(Dxf(Site), true, true);

            // Id 0 matches no drawing, so nothing is deleted and the call gives false.
            Assert.False(BgiControl.DeleteDB(m_Job, 0));
            Assert.True(BgiControl.DeleteDB(m_Job, 1));
            Assert.Equal(new[] { 2 }, BgiControl.SearchDB(m_Job).Select(d => d.BgiID));
            BgiData data = m_Manager.ReadBackGroundImage();
            Assert.Equal(7, data.Entities.Count);
            // The read gives the remaining drawing alone: all its layers carry drawing 2's prefix.
            Assert.All(data.Layers, l => Assert.StartsWith("@Bgi:2:", l.Name));

            m_Manager.TruncateBackGroundImages();
            Assert.False(m_Manager.HasBackGroundImage());
            Assert.Empty(m_Manager.ReadBackGroundImage().Entities);
        }

        [Fact]
        public void ParserErrorsNameTheFault()
        {
            Assert.Equal(DxfErrorCode.MissingEOF, ImportFails(0, "SECTION", 2, "ENTITIES", 0, "ENDSEC").ErrorCode);
            Assert.Equal(DxfErrorCode.ExpectedSECTION, ImportFails(0, "LINE", 0, "EOF").ErrorCode);
            Assert.Equal(DxfErrorCode.InvalidGroupCode, ImportFails("x", "SECTION").ErrorCode);
            DxfException missing = ImportFails(0, "SECTION", 2, "ENTITIES", 0, "LINE", 10, "0", 20, "0", 11, "1", 21, "1", 0, "ENDSEC", 0, "EOF");
            Assert.Equal(DxfErrorCode.MissingParamsInEntity, missing.ErrorCode);
            Assert.Equal(6, missing.LineNumber);
            Assert.Equal(DxfErrorCode.InvalidPairValue, ImportFails(0, "SECTION", 2, "ENTITIES", 0, "CIRCLE", 8, "A", 10, "0", 20, "0", 40, "0", 0, "ENDSEC", 0, "EOF").ErrorCode);
            Assert.Equal(DxfErrorCode.InvalidCoordinateOrder, ImportFails(0, "SECTION", 2, "ENTITIES", 0, "LWPOLYLINE", 10, "0", 10, "1", 20, "1", 0, "ENDSEC", 0, "EOF").ErrorCode);
            Assert.Equal(DxfErrorCode.MissingSEQEND, ImportFails(0, "SECTION", 2, "ENTITIES", 0, "POLYLINE", 8, "A", 10, "0", 20, "0", 0, "VERTEX", 10, "0", 20, "0", 0, "ENDSEC", 0, "EOF").ErrorCode);
            // A layer may not take its colour from the layer itself.
            Assert.Equal(DxfErrorCode.InvalidPairValue, ImportFails(0, "SECTION", 2, "TABLES", 0, "TABLE", 2, "LAYER", 0, "LAYER", 2, "A", 62, 256, 0, "ENDTAB", 0, "ENDSEC", 0, "EOF").ErrorCode);
            // A colour that is no number names its line.
            DxfException colour = ImportFails(0, "SECTION", 2, "TABLES", 0, "TABLE", 2, "LAYER", 0, "LAYER", 2, "A", 62, "red", 0, "ENDTAB", 0, "ENDSEC", 0, "EOF");
            Assert.Equal(DxfErrorCode.InvalidPairValue, colour.ErrorCode);
            Assert.Equal(14, colour.LineNumber);
            // A file that fails to parse writes no drawing.
            Assert.False(m_Manager.HasBackGroundImage());
        }

        [Fact]
        public void SplinesWithoutZAndTopAlignedTextKeepTheirPoints()
        {
            m_Manager.ImportFromDXF(Dxf(
                0, "SECTION", 2, "ENTITIES",
                0, "SPLINE", 8, "0", 70, 8, 71, 1, 40, "0", 40, "0", 40, "1", 40, "1", 10, "0", 20, "0", 10, "10", 20, "5",
                0, "TEXT", 8, "0", 10, "0", 20, "0", 11, "5", 21, "5", 40, "1", 1, "T", 72, 0, 73, 3,
                0, "ENDSEC", 0, "EOF"), true, true);
            BgiData data = m_Manager.ReadBackGroundImage();

            BgiEntityPolyline spline = data.Entities.OfType<BgiEntityPolyline>().Single();
            Assert.Equal(SrcEntityType.SPLINE, spline.SourceType);
            Assert.Equal(new[] { 0.0, 0.0, 5.0, 10.0 }, spline.Vertices.SelectMany(v => new[] { (double)v.P.N, (double)v.P.E }));
            BgiEntityText text = data.Entities.OfType<BgiEntityText>().Single();
            Assert.Equal(CadTextEntity.AnchorPosition.TopLeft, text.Anchor);
            Assert.Equal(new[] { 5.0, 5.0 }, new[] { (double)text.BasePoint.N, (double)text.BasePoint.E });
        }

        [Fact]
        public void BlocksAreExpandedTextOptionalAndEmptyEntitiesDropped()
        {
            object[] drawing =
            {
                0, "SECTION", 2, "TABLES", 0, "TABLE", 2, "LAYER", 0, "LAYER", 2, "Road", 62, 1, 0, "ENDTAB", 0, "ENDSEC",
                0, "SECTION", 2, "BLOCKS",
                0, "BLOCK", 8, "0", 2, "Mark", 70, 0, 10, "0", 20, "0",
                0, "LINE", 8, "0", 10, "0", 20, "0", 11, "1", 21, "0",
                0, "ENDBLK", 0, "ENDSEC",
                0, "SECTION", 2, "ENTITIES",
                0, "INSERT", 8, "Road", 2, "Mark", 10, "10", 20, "20", 41, "2", 42, "2", 50, "90",
                0, "LINE", 8, "Nowhere", 10, "5", 20, "5", 11, "5", 21, "5",
                0, "TEXT", 8, "0", 10, "0", 20, "0", 40, "1", 1, "T",
                0, "ENDSEC", 0, "EOF",
            };
            // With false as the last argument the TEXT is left out, as the assertions below
            // expect; the zero-length LINE on the undefined layer Nowhere is dropped either way.
            m_Manager.ImportFromDXF(Dxf(drawing), true, false);
            BgiData data = m_Manager.ReadBackGroundImage();

            // The zero-length line and the text are left out; the block's line lands on the INSERT's
            // layer, scaled by 2 and turned 90 degrees about the insertion point.
            BgiEntityLine line = (BgiEntityLine)Assert.Single(data.Entities);
            Assert.Equal("@Bgi:1:ROAD", line.Layer.Name);
            Assert.Equal(20.0, (double)line.P1.N, 9);
            Assert.Equal(10.0, (double)line.P1.E, 9);
            Assert.Equal(22.0, (double)line.P2.N, 9);
            Assert.Equal(10.0, (double)line.P2.E, 9);

            // The second import keeps the text but still drops the zero-length line, so the newest
            // drawing holds the block's line and the text.
            m_Manager.ImportFromDXF(Dxf(drawing), false, true);
            BgiData again = m_Manager.ReadBackGroundImage();
            Assert.Equal(new[] { "T" }, again.Entities.OfType<BgiEntityText>().Select(t => t.Text));
            Assert.Equal(2, again.Entities.Count);
        }

        [Fact]
        public void MirroredBlocksKeepTheirArcsAndCircles()
        {
            m_Manager.ImportFromDXF(Dxf(
                0, "SECTION", 2, "BLOCKS",
                0, "BLOCK", 8, "0", 2, "Round", 70, 0, 10, "0", 20, "0",
                0, "ARC", 8, "0", 10, "10", 20, "0", 40, "2", 50, "0", 51, "90",
                0, "CIRCLE", 8, "0", 10, "10", 20, "0", 40, "3",
                0, "LWPOLYLINE", 8, "0", 70, 0, 10, "0", 20, "0", 42, "0.5", 10, "2", 20, "0",
                0, "ENDBLK", 0, "ENDSEC",
                0, "SECTION", 2, "ENTITIES",
                0, "INSERT", 8, "0", 2, "Round", 10, "0", 20, "0", 41, "-1",
                0, "ENDSEC", 0, "EOF"), true, true);
            BgiData data = m_Manager.ReadBackGroundImage();

            // Mirrored in X, the arc from 0 to 90 degrees about E 10 runs from 90 to 180 degrees about E -10,
            // the circle keeps its radius and the polyline's arc turns the other way.
            BgiEntityLine arc = data.Entities.OfType<BgiEntityLine>().Single();
            Assert.Equal(new[] { 2.0, -10.0, 0.0, -12.0 }, new[] { arc.P1.N, arc.P1.E, arc.P2.N, arc.P2.E }.Select(v => Math.Round((double)v, 9)));
            // The mirror and the swap of axes each flip the turning sense, so the arc keeps the
            // same bulge as an unmirrored one, and the polyline's 0.5 stays 0.5 rather than
            // becoming -0.5 as in the Site drawing.
            Assert.Equal(-Math.Tan(Math.PI / 8), arc.Bulge, 9);
            Assert.Equal(3.0, data.Entities.OfType<BgiEntityCircle>().Single().Radius, 9);
            Assert.Equal(0.5, data.Entities.OfType<BgiEntityPolyline>().Single().Vertices[0].Bulge, 9);
        }
    }
}
