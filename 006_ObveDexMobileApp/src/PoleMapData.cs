/*
 * Holds the data for one pole on the map: a tape-offset measurement, a survey coordinate, a CAD
 * line entity and a selection flag. Each is exposed through a plain get/set property with no
 * checks.
 */
using ObveDex.Mobile.Cad;

namespace ObveDex.Mobile.App
{
    internal class PoleMapData
    {

        public enum EditMode
        {
            New,
            Selected,
            Edit
        }

        /// <summary>
        /// Created up front, so the getter returns an instance even if no caller ever assigns one.
        /// </summary>
        XMeasureTapeOffset m_TapeOffset = new XMeasureTapeOffset();

        public XMeasureTapeOffset XMeasureTapeOffset
        {
            set { m_TapeOffset = value; }
            get { return m_TapeOffset; }
        }

        SurveyCoordinate m_Coord = new SurveyCoordinate();                // 座標値

        /// <summary>
        /// 座標値
        /// </summary>
        public SurveyCoordinate Coord
        {
            set { m_Coord = value; }
            get { return m_Coord; }
        }

        CadLineEntity m_CadLineEntity;

        public CadLineEntity CadLineEntity
        {
            set { m_CadLineEntity = value; }
            get { return m_CadLineEntity; }
        }

        /// <summary>
        /// Starts false and changes only when a caller sets SelectFlag.
        /// </summary>
        bool m_SelectFlag = false;
        
        public bool SelectFlag 
        {
            set { m_SelectFlag = value; }
            get { return m_SelectFlag; }
        }
        

    }
}
