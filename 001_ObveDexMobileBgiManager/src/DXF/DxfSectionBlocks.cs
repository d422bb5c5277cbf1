using System.Collections.Generic;

namespace ObveDex.Mobile.BgiManager.DXF
{
	/// <summary>
	/// The class for a BLOCK section.
	/// </summary>
	
	class DxfSectionBlocks : DxfSectionBase
    {

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public DxfSectionBlocks()
        {
			Blocks = new Dictionary<string, DxfBlock>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets drawing block information.
        /// </summary>
		public Dictionary<string, DxfBlock> Blocks { get; private set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Optimizes block information.
        /// </summary>
        /// <param name="info">DxfInfo for easy reading.</param>
        public void OptimizeEntities(DxfInfo info)
        {
            // Optimize the entity data that was read out.
            foreach (var pair in Blocks)
            {
                pair.Value.OptimizeEntities(info);
            }
        }
        #endregion

        #region ProtectedMethods

        /// <summary>
        /// Read the block section.
        /// </summary>
        /// <param name="dr">DxfReader to read.</param>
        /// <param name="info">DxfInfo for easy reading.</param>
        protected override void ReadAllEntries(DxfReader dr, DxfInfo info)
        {
            // Cleared first so reading the section again does not keep blocks from an earlier
            // read.
            Blocks.Clear();

            DxfBlock block;
            while ((block = DxfBlock.CreateFromFile(dr, info)) != null)
            {
                // The body is read before the name is used as the key.
                block.ReadBody(dr, info);

				// If there is a map of the same name part, overwrites it.
                if (Blocks.ContainsKey(block.BlockName))
                {
                    // If a block name appears more than once, the last definition in the file
                    // wins.
                    Blocks.Remove(block.BlockName);
                }

                // Registry of a block part.
                Blocks.Add(block.BlockName, block);
            }
        }
        #endregion
	}
}
