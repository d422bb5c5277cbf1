using System;
using System.Collections.Generic;
using System.Linq;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// The class for a table section.
	/// </summary>
		
	class DxfSectionTables : DxfSectionBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public DxfSectionTables()
	    {
        }
	    #endregion

        #region Public Properties

        /// <summary>
        /// Gets drawing layer information.
        /// </summary>
        public Dictionary<string, DxfLayer> Layers 
        {
            get { return layerTable_.Layers; }
        }
        #endregion

        #region ProtectedMethods

		/// <summary>
		/// Processes tables.
		/// </summary>
		/// <param name="dr">DxfReader to read.</param>
		/// <param name="info">DxfInfo for easy reading.</param>
		protected override void ReadAllEntries(DxfReader dr, DxfInfo info)
        {
            DxfPair pair;
            
            while ((pair = DxfTableBase.ReadTableSignature(dr)) != null)
			{ // Hands over processing the table.
                
                // Table names are matched case-insensitively; every table other than LAYER is
                // skipped.
                switch (pair.Data.ToUpper())
                {
                    case "LAYER": // Layer information
                        layerTable_.Load(dr, info);
                        break;

					default:
						DxfTableBase.Skip(dr, info); // There is no processing and skip.
						break;
                }

				// Update Progress
                info.ProgressPercentage = (int)((double)dr.Position / (double)dr.Length * 25.0);
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// LayerTable.
        /// </summary>
        private DxfTableLayer layerTable_ = new DxfTableLayer();
        #endregion
    }
}
