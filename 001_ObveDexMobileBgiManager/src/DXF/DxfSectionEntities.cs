/*
 * Holds the entities of the DXF ENTITIES section. ReadAllEntries builds one object per supported
 * type and skips the rest, and OptimizeEntities afterwards filters them through
 * DxfEntityBase.OptimizeEntity.
 */
using System.Collections.Generic;

namespace ObveDex.Mobile.BgiManager.DXF
{
    class DxfSectionEntities : DxfSectionBase
    {
		/// <summary>Group codes of entity values.</summary>
		public enum Code
		{
			/// <summary>X of a point.</summary>
			X = 10,
			/// <summary>Y of a point.</summary>
			Y = 20,
			/// <summary>Elevation.</summary>
			Height = 38,
			/// <summary>Bulge of a vertex.</summary>
			Bulge = 42,
			/// <summary>Polyline flags.</summary>
			PolylineFlag = 70,
		}

		public DxfSectionEntities()
		{
			Entities = new List<DxfEntityBase>();
		}

		public List<DxfEntityBase> Entities { get; private set; }


		public void OptimizeEntities(DxfInfo info)
		{
			List<DxfEntityBase> elist = new List<DxfEntityBase>();
			foreach (DxfEntityBase en in this.Entities)
			{
				DxfEntityBase newen = DxfEntityBase.OptimizeEntity(en, info);
				if (newen != null)
				{
					elist.Add(newen);
				}
			}

			// The list is replaced rather than edited in place; dropped entities are simply not
			// copied.
			this.Entities = elist;
		}


		protected override void ReadAllEntries(DxfReader dr, DxfInfo info)
		{
			Entities.Clear();
			DxfPair pair;
			while ((pair = DxfEntityBase.ReadSignature(dr)) != null)
			{
				DxfEntityBase en = DxfEntityBase.CreateEntity(pair.Data, info);
				if (en != null)
				{
					// This is taken after the signature pair is read, so it is the line of the
					// type name's value. It is set before ReadBody so that a missing-parameter
					// error can report it.
					en.LineOfSignature = dr.LineNumber;
					en.ReadBody(dr, info);
                    Entities.Add(en);
				}
				else
				{
					DxfEntityBase.SkipEntity(dr);
				}

				info.ProgressPercentage = (int)(((double)dr.Position / (double)dr.Length)*25.0);
			}
		}
    }
}
