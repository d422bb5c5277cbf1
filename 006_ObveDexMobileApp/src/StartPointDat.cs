/*
 * A plain data holder for one start point: each property only reads or writes its backing field,
 * with no checks and no logic.
 */
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
    class StartPointDat
    {
        XSectionStartPoint m_XSectionStartPoint ;
        public XSectionStartPoint XSectionStartPoint
        {
            get { return m_XSectionStartPoint; }
            set { m_XSectionStartPoint = value; }
        }

        /// <summary>
        /// ParentID starts as null, while the other numeric fields start as numbers.
        /// </summary>
        private int? m_ParentID = null;
        public int? ParentID
        {
            get { return m_ParentID; }
            set { m_ParentID = value; }
        }

        private int m_PointType;
        public int PointType
        {
            get { return m_PointType; }
            set { m_PointType = value; }
        }



        /// <summary>
        /// HeightStake starts as Distance.DataEmpty rather than null, so reading it before it is
        /// set gives that value.
        /// </summary>
        private Distance m_HeightStake = Distance.DataEmpty;
        public Distance HeightStake
        {
            get { return m_HeightStake; }
            set { m_HeightStake = value; }
        }

        private int m_XMeasurePntID = 0;
        public int XMeasurePntID
        {
            get { return m_XMeasurePntID; }
            set { m_XMeasurePntID = value; }
        }

        /// <summary>
        /// TPNumber starts at -1, while XMeasurePntID starts at 0.
        /// </summary>
        private int m_TPNumber = -1;
        public int TPNumber
        {
            get { return m_TPNumber; }
            set { m_TPNumber = value; }
        }

    }
}
