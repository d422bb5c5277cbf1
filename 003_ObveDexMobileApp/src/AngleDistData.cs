/*
 * Holds a stakeout target given as a horizontal angle, a length and a height difference from the
 * instrument station, and turns it into a named stakeout coordinate. CalcStakeoutPoints reads the
 * station's instrument coordinate and the three stored values, then replaces StakeoutInfo with a
 * new BaseStakeoutInfo. IncrementStakeoutPoineName renames that coordinate, so CalcStakeoutPoints
 * or the StakeoutInfo setter must run first. IsView3D chooses 3D or 2D display from the station's
 * setup state and instrument height.
 */
using ObveDex.Mobile.Communications;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Common.Calculation;
using ObveDex.Mobile.SharedData;
using ObveDex.Mobile.UIParts;
using  ObveDex.Mobile.Cad;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// Stakeout/距離角度データクラス
    /// </summary>
    class AngleDistData : BaseStakeoutData
    {
        #region
        /// <summary>
        /// The three inputs start as DataEmpty and go to the calculation as they stand; nothing
        /// here checks that they were set.
        /// </summary>
        private Distance	m_Length = Distance.DataEmpty;	///< Length
        private Angle		m_HA	= Angle.DataEmpty;		///< HA
        private Distance	m_Height= Distance.DataEmpty;	///< Height
        private BaseStakeoutInfo m_stakeoutInfo;
        private CadIconEntity m_CadIconEntity;
        #endregion

        #region
        /// <summary>
        /// Starts from the resource default and changes only through IncrementStakeoutPoineName;
        /// CalcStakeoutPoints stamps the current value onto each new coordinate.
        /// </summary>
        private string m_StakeoutPointName = Properties.Resources.StakeoutPoint;   ///<Stakeout点名称
        #endregion

        #region
        /// <summary>
        /// Stakeout情報
        /// </summary>
        public BaseStakeoutInfo StakeoutInfo
        {
            get
            {
                return m_stakeoutInfo;
            }
            set
            {
                m_stakeoutInfo = value;
            }
        }

        /// <summary>
        /// 距離プロパティ
        /// </summary>
        public Distance Length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }

        /// <summary>
        /// HAプロパティ
        /// </summary>
        public Angle HA
        {
            get { return m_HA; }
            set { m_HA = value; }
        }

        /// <summary>
        /// 比高プロパティ
        /// </summary>
        public Distance Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>
        /// CAD図面アイコン描画用情報
        /// </summary>
        public CadIconEntity CadIconEntity
        {
            get { return m_CadIconEntity; }
            set { m_CadIconEntity = value; }
        }
        
        /// <summary>
        /// Stakeout点名称プロパティ
        /// </summary>
        public string StakeoutPointName
        {
            get { return m_StakeoutPointName; }
        }

        /// <summary>
        /// データ初期表示フォーム プロパティ
        /// </summary>
        public AngleDistInitialForm AngleDistInitialForm
        {
            get;
            set;
        }
        
        #endregion

        #region
        /// <summary>
        /// Stakeout点を計算する
        /// </summary>
        public void CalcStakeoutPoints()
        {
            // The instrument coordinate is the origin; the angle passes through
            // BasicCalc2D.TurnHAngle before use, and the argument between length and height is
            // fixed at zero.
            Coordinate instCoord = this.Station.InstrumentCoordinate;
            Coordinate retCoord = new Coordinate();

            //Stakeout点を計算
            BasicCalc2D.GetCoordFromOffset( instCoord, BasicCalc2D.TurnHAngle( m_HA ), m_Length, (Distance)0d, m_Height, ref retCoord);
            //座標オブジェクト更新
            SurveyCoordinate stakeoutCoord = new SurveyCoordinate(retCoord);
            stakeoutCoord.PointName = m_StakeoutPointName;
            // Each call builds a fresh BaseStakeoutInfo, dropping whatever StakeoutInfo held
            // before.
            m_stakeoutInfo = new BaseStakeoutInfo(stakeoutCoord);
  
            //機械点未登録なら高さを0にしておく
            if (Station.IsPureNotSetupDone)
            {
                // With no station set up, the coordinate is rebuilt from its N and E with Z set to
                // 0.
                Coordinate stakeoutCoordinate = m_stakeoutInfo.StakeoutCoordinate.Coordinate;
                m_stakeoutInfo.StakeoutCoordinate.Coordinate = new Coordinate((double)stakeoutCoordinate.N, (double)stakeoutCoordinate.E, 0d);
            }
        }

        public void IncrementStakeoutPoineName(string input)
        {
            // The stored name and the coordinate's name are updated together; m_stakeoutInfo must
            // already exist or the second assignment fails.
            m_StakeoutPointName = PointNameUtility.IncrementPointName(input);
            m_stakeoutInfo.StakeoutCoordinate.PointName = m_StakeoutPointName;
        }
        #endregion

        #region
        /// <summary>
        /// 3D表示か判断する
        /// </summary>
        /// <returns>true 3D表示, false 2D表示</returns>
        public bool IsView3D
        {
            get
            {
                // Returns false only when the station is set up but the instrument's Z is empty;
                // the StakeoutInfo null check and the fall-through both return true, so the
                // stakeout data never changes the result.
                if (Station.IsPureNotSetupDone)
                {
                    return true;
                }
                else if (Station.InstrumentCoordinate.Z == Distance.DataEmpty)
                {
                    return false;
                }
                else if (StakeoutInfo == null)
                {
                    return true;
                }
                return true;
            }
        }
        #endregion
    }
}
