using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.App;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Checks and marks shared by the stakeout pages.</summary>
    public static class StakeoutTools
    {
        /// <summary>
        /// Whether the point can be staked out: a point is chosen and has N and E. When not, the user is
        /// told why and false is returned. The station the point would be staked out from takes no part in
        /// these checks.
        /// </summary>
        public static bool CheckSelectCoord(SurveyCoordinate coord, Station station)
        {
            if (coord == null || (string.IsNullOrEmpty(coord.PointName) && !coord.IsExist2D()))
            {
                MesBox.Show("Select a point to stake out.", MessageBoxIcon.Warning);
                return false;
            }
            if (!coord.IsExist2D())
            {
                MesBox.Show("The point " + coord.PointName + " has no N/E coordinates: it cannot be staked out.", MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>The point an observation from the station hits, with the name given.</summary>
        public static void CalcMsrPoint3D(Station station, TSRawData raw, string name, out SurveyCoordinate coord)
        {
            coord = new SurveyCoordinate(station.GetTargetCoordinate(raw));
            coord.PointName = name;
        }

        /// <summary>Whether any of the points has been measured (staked out).</summary>
        public static bool CheckExitStakeoutFinished(List<BaseStakeoutInfo> infoList)
        {
            return infoList != null && infoList.Exists(info => info != null && info.IsStakeoutFinished());
        }

        /// <summary>The mark of a point in the map: recorded, measured, or still to stake out.</summary>
        public static IconType GetStakeoutIconType(BaseStakeoutInfo info)
        {
            if (info.Record) return IconType.SO_Selected;
            if (info.IsStakeoutFinished()) return IconType.MeasurementIcon;
            return IconType.SO_Candidate;
        }

        /// <summary>
        /// The images of a point's state in a list, by index: 0 measured (staked out), 1 not measured,
        /// 2 recorded; the same marks as GetStakeoutIconType.
        /// </summary>
        public static ImageList GetImageList()
        {
            ImageList imageList = new ImageList();
            imageList.Images.Add(AppResources.LoadIcon(IconType.MeasurementIcon));
            imageList.Images.Add(AppResources.LoadIcon(IconType.SO_Candidate));
            imageList.Images.Add(AppResources.LoadIcon(IconType.SO_Selected));
            return imageList;
        }
    }
}
