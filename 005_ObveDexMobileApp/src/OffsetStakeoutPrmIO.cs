/*
 * Loads and saves the offset stakeout settings as six integer values under a single registry key
 * through RegistryMgr. Read fills every property, falling back to a default when a value is
 * absent. Write stores all six at once. A caller that changes one setting should Read first, as
 * OffsetInitialForm.WriteReg does, or the others are overwritten with whatever the instance holds.
 * Booleans are stored as 0/1 and enums as their integer values.
 */
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;
using ObveDex.Mobile.DataOperation;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// オフセットのパラメータの入出力を管理するクラス
    /// </summary>
    class OffsetStakeoutPrmIO
    {
        //オフセットのパラメータの入出力を管理するクラス

        //プロパティ------------------

        private static string RegKeyName { get { return "App\\StakeoutOffset"; } }

        /// <summary>
        /// These value names are the stored keys; renaming one makes Read fall back to its default
        /// for data saved earlier.
        /// </summary>
        private const string RegDirection = "Direction";
        private const string RegDimention = "Dimention";
        private const string RegSelectWayCoord = "SelectWayCoord";
        private const string RegSelectWayHeight = "SelectWayHeight";
        private const string RegSelectWayRefPoint = "SelectWayRefPoint";
        private const string RegP1HeightConst = "P1HeightConst";

        /// <summary>
        /// These three have no initializer, so they hold the enum's zero value or false until Read
        /// or a setter runs.
        /// </summary>
        private OffsetData.DefSelectWayHeight m_SelectWayHeight;
        private bool m_SelectWayRefPoint;
        private bool m_P1HeightConst;

        public Dimention Dimention
        {
            get { return m_Dimention; }
            set { m_Dimention = value; }
        }
        /// <summary>
        /// Plane is the value before Read; Read itself falls back to 0 cast to Dimention when
        /// nothing is stored.
        /// </summary>
        private Dimention m_Dimention = Dimention.Plane;

        public bool Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }
        /// <summary>
        /// Starts as true, matching Read's fallback of 1 for Direction.
        /// </summary>
        private bool m_Direction = true;

        public OffsetData.DefSelectWayCoord SelectWayCoord
        {
            get { return m_SelectWayCoord; }
            set { m_SelectWayCoord = value; }
        }
        private OffsetData.DefSelectWayCoord m_SelectWayCoord = OffsetData.DefSelectWayCoord.Survey;

        /// <summary>
        /// 高さの取得のタイミング（４０００用）（しばらくは取得しない）
        /// </summary>
        public OffsetData.DefSelectWayHeight SelectWayHeight
        {
            get { return m_SelectWayHeight; }
            set { m_SelectWayHeight = value; }
        }

        /// <summary>
        /// 参照点の取得のタイミング
        /// </summary>
        public bool SelectWayRefPoint
        {
            get { return m_SelectWayRefPoint; }
            set { m_SelectWayRefPoint = value; }
        }

        /// <summary>
        /// L1の高さをS1の高さで固定
        /// </summary>
        public bool P1HeightConst
        {
            get { return m_P1HeightConst; }
            set { m_P1HeightConst = value; }
        }

        //メソッド--------------------

        static private bool IntToBool(int input)
        {
            // Any non-zero stored value, for example 2 or -1, reads as true.
            if (input == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        static private int BoolToInt(bool input)
        {
            if (input == true)
            {
                // Writes only 1 or 0, so a value written here reads back through IntToBool
                // unchanged.
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public void Read()
        {
            int value = 0;

            // Stored integers are cast straight to the enum, so a value outside its defined
            // members passes through as is.
            Dimention = (Dimention)RegistryMgr.GetValue(
                RegKeyName,
                RegDimention,
                0);

            value = (int)RegistryMgr.GetValue(
                RegKeyName,
                RegDirection,
                1);
            // With no stored value the fallback 1 gives Direction = true.
            Direction = IntToBool(value);

            SelectWayCoord = (OffsetData.DefSelectWayCoord)RegistryMgr.GetValue(
                RegKeyName,
                RegSelectWayCoord,
                0);

            SelectWayHeight = (OffsetData.DefSelectWayHeight)RegistryMgr.GetValue(
                RegKeyName,
                RegSelectWayHeight,
                0);

            value = (int)RegistryMgr.GetValue(
                RegKeyName,
                RegSelectWayRefPoint,
                0);
            SelectWayRefPoint = IntToBool(value);

            value = (int)RegistryMgr.GetValue(
                RegKeyName,
                RegP1HeightConst,
                0);
            P1HeightConst = IntToBool(value);
        }

        public void Write()
        {
            // All six values are written each time, using the current property values.
            RegistryMgr.SetValue(
                RegKeyName,
                RegDimention,
                (int)Dimention);

            RegistryMgr.SetValue(
                RegKeyName,
                RegDirection,
                BoolToInt(Direction));

            RegistryMgr.SetValue(
                RegKeyName,
                RegSelectWayCoord,
                (int)SelectWayCoord);

            RegistryMgr.SetValue(
                RegKeyName,
                RegSelectWayHeight,
                (int)SelectWayHeight);

            RegistryMgr.SetValue(
                RegKeyName,
                RegSelectWayRefPoint,
                BoolToInt(SelectWayRefPoint));

            RegistryMgr.SetValue(
                RegKeyName,
                RegP1HeightConst,
                BoolToInt(P1HeightConst));
        }
    }
}
