using System.Collections.Generic;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.Calculation;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    /// <summary>The road on the CAD view: the job's alignment and the station set up.</summary>
    public partial class RoadCadControl
    {
        /// <summary>Colour index of the alignment (grey).</summary>
        private const int AlignmentColor = 9;

        /// <summary>Colour index of the station (blue).</summary>
        private const int StationColor = 5;

        /// <summary>Draws the centre line of the job's alignment (its lines and arcs), in place of the one drawn before; nothing without one.</summary>
        public void DrawAlignment(DataCenter dataCenter)
        {
            string layerName = GetLayerName(LayerType.Alignment);
            bool visible = IsLayerVisible(layerName);
            RemoveLayer(layerName);
            AddLayer(new CadLayer(layerName, AlignmentColor, CadEntity.LineStyle.CENTER, visible));
            RoadAlignment alignment = (dataCenter != null && dataCenter.CoordinateControlList != null) ? RoadCalc.GetAlignment(dataCenter) : null;
            if (alignment == null) return;

            List<double> bulges;
            List<Coordinate[]> segments = alignment.GetSegments(out bulges);
            for (int i = 0; i < segments.Count; i++)
            {
                CadLineEntity line = new CadLineEntity(segments[i][0], segments[i][1]);
                line.Layer = layerName;
                line.LineStyle = CadEntity.LineStyle.CENTER;
                line.Bulge = bulges[i];
                AddEntity(line);
            }
        }

        /// <summary>Draws the station the instrument is set up on, in place of the one drawn before; nothing while none is set up.</summary>
        public void DrawStation(DataCenter dataCenter)
        {
            string layerName = GetLayerName(LayerType.Station);
            bool visible = IsLayerVisible(layerName);
            RemoveLayer(layerName);
            AddLayer(new CadLayer(layerName, StationColor, CadLayer.DefaultLineStyle, visible));
            if (dataCenter == null || !dataCenter.CurrentStation.SetupDone) return;

            CadIconEntity icon = new CadIconEntity(AppResources.LoadIcon(IconType.StationIcon));
            icon.Location = dataCenter.CurrentStation.InstrumentCoordinate;
            icon.Layer = layerName;
            icon.ColorNumber = StationColor;
            AddEntity(icon);
        }
    }
}
