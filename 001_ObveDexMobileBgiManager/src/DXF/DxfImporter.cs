/*
 * Imports a DXF drawing into the SQL Server Compact background-image tables in two passes. Import
 * has ReadFromDXF parse the file section by section into dxfInfo_ and entitiesSection_, then
 * WriteToDB turns those in-memory objects into rows inside one transaction. Writing goes
 * background row first, then layers, whose new IDs are stored back on each DxfLayer, then entities
 * in list order. INSERT references are expanded through their block definitions and transformed
 * into drawing coordinates along the way. The prepared insert commands exist in fields only while
 * WriteToDB runs, expandingBlocks_ cuts recursion through blocks that refer to themselves, and
 * writing reports progress from RatioOfRead up to 100.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.DBManager;
using CadEntityType = ObveDex.Mobile.Cad.CadEntity.EntityType;

namespace ObveDex.Mobile.BgiManager.DXF
{
    /// <summary>
    /// Import DXF File Class
    /// </summary>
    internal class DxfImporter
    {
        /// <summary>
        /// Ratio of File Read
        /// </summary>
        public const int RatioOfRead = 25;

        /// <summary>
        /// DXF file infomation record
        /// </summary>
        private DxfInfo dxfInfo_;

        /// <summary>
        /// DXF file entities section object
        /// </summary>
        private DxfSectionEntities entitiesSection_;

        /// <summary>
        /// SQL Command of background table
        /// </summary>
        private SqlCeCommand sqlcmdLayer_;

        /// <summary>
        /// SQL Command of background entity table
        /// </summary>
        private SqlCeCommand sqlcmdEnBase_;
        /// <summary>
        /// These six commands, like the layer and base ones above, are created and prepared by
        /// CreateSqlCommand at the start of each WriteToDB and disposed and reset to null in its
        /// finally block, so outside a write they are null; each is reused for every row of its
        /// table by overwriting its parameter values.
        /// </summary>
        private SqlCeCommand sqlcmdEnPoint_;
        private SqlCeCommand sqlcmdEnCircle_;
        private SqlCeCommand sqlcmdEnLine_;
        private SqlCeCommand sqlcmdEnText_;
        private SqlCeCommand sqlcmdEnPoly_;
        private SqlCeCommand sqlcmdPolyVertex_;

        /// <summary>
        /// Blocks whose entities are currently being expanded or counted
        /// </summary>
        private readonly HashSet<DxfBlock> expandingBlocks_ = new HashSet<DxfBlock>();

        /// <summary>
        /// Constructor
        /// </summary>
        public DxfImporter()
        {
            // dxfInfo_ and entitiesSection_ stay null until ReadFromDXF runs, and WriteToDB
            // dereferences both, so a write must follow a read within the same Import call.
            dxfInfo_ = null;
            entitiesSection_ = null;
        }

        /// <summary>
        /// Import DXF
        /// </summary>
        /// <param name="path">full path of DXF file</param>
        /// <param name="conDB">DB connection</param>
        /// <param name="expandBlocks">wether expand blocks or not</param>
        /// <param name="importText">wether import text or not</param>
        /// <param name="progressCallback">a callback method interface to receive progress</param>
        public bool Import(string path, DBConnection conDB, bool expandBlocks, bool importText, ImportProgressDelegate progressCallback)
        {
            // check the arguments
            if (string.IsNullOrEmpty(path) || conDB == null)
            {
                // A missing path or connection fails here before any table is touched; failures
                // after this point surface as exceptions rather than as a false result.
                return false;
            }

            // add background image entity tables
            BgiManager bgm = new BgiManager(conDB);
            // The entity tables are added only when HasBackGroundImage reports false, so the
            // inserts below have their tables whether or not an earlier import created them.
            if (!bgm.HasBackGroundImage())
            {
                DBEngine.AddBackGroundImageTables(conDB);
            }

            // read details
            ReadFromDXF(path, expandBlocks, importText, progressCallback);

            // write to DB
            WriteToDB(conDB, System.IO.Path.GetFileNameWithoutExtension(path), progressCallback);

            // Reaching here means both passes completed; a database error inside WriteToDB is
            // rolled back and rethrown, not turned into false. The background title is the file
            // name without extension, so a path ending in site.dxf gives the title site.
            return true;
        }

        /// <summary>
        /// Read records from DXF file.
        /// </summary>
        private void ReadFromDXF(string path, bool expandBlocks, bool importText, ImportProgressDelegate progressCallback)
        {
            // open dxf file
            using (DxfReader dr = new DxfReader(path))
            {
                // create DXF file information object
                this.dxfInfo_ = new DxfInfo(expandBlocks, importText, progressCallback);
                // New section objects on every read mean a second Import on the same importer
                // starts from empty state instead of merging with the previous file.
                this.entitiesSection_ = new DxfSectionEntities();

                // travel all file and analysis it
                DxfPair pair;
                // The loop ends when ReadSectionSignature returns null; each section is handed
                // either to its loader or to Skip before the next signature is read.
                while ((pair = DxfSectionBase.ReadSectionSignature(dr)) != null)
                {
                    // string.Compare with ignoreCase true returns 0 on a match regardless of
                    // letter case, so a section named Header is handled as HEADER.
                    if (string.Compare(pair.Data, "HEADER", true) == 0)
                    {
                        // header section
                        dxfInfo_.LoadHeader(dr);
                    }
                    else if (string.Compare(pair.Data, "TABLES", true) == 0)
                    {
                        // table section
                        dxfInfo_.LoadTables(dr);
                    }
                    else if (string.Compare(pair.Data, "BLOCKS", true) == 0)
                    {
                        // block section
                        if (expandBlocks)
                        {
                            // Block definitions are parsed only when expansion is requested; when
                            // the section is skipped, an INSERT finds its block only if
                            // BlocksSection already holds that name, and otherwise counts as zero
                            // rows and expands to an empty list.
                            dxfInfo_.LoadBlocks(dr);
                        }
                        else
                        {
                            // skip the section
                            DxfSectionBase.Skip(dr, dxfInfo_);
                        }
                    }
                    else if (string.Compare(pair.Data, "ENTITIES", true) == 0)
                    {
                        // entity section
                        entitiesSection_.Load(dr, dxfInfo_);
                    }
                    else
                    {
                        // unknow section (skip it)
                        DxfSectionBase.Skip(dr, dxfInfo_);
                    }
                }
            }

            // relation with the 0 layer
            if (!dxfInfo_.TablesSection.Layers.ContainsKey("0"))
            {
                // Adding layer 0 when the file lacks it gives entities on layer 0 a row and an ID
                // for RegisterEnBase's name lookup, since ResolveDependency uses that name as the
                // marker for inheriting an insert's layer; it also makes the layer count, and so
                // totalRecords, at least 1 for the progress division.
                DxfLayer l0 = new DxfLayer();
                l0.Name = "0";
                dxfInfo_.TablesSection.Layers.Add(l0.Name, l0);
            }

            // optimize all entities
            entitiesSection_.OptimizeEntities(dxfInfo_);
            // Both the top-level list and the block definitions are optimized after every section
            // is read, so counting and expansion in WriteToDB work on the optimized entities.
            dxfInfo_.BlocksSection.OptimizeEntities(dxfInfo_);
        }

        /// <summary>
        /// Write to the DB
        /// </summary>
        private void WriteToDB(DBConnection conDB, string bgiName, ImportProgressDelegate progressCallback)
        {
            // create overall entity List
            int totalRecords = dxfInfo_.TablesSection.Layers.Count;  // layer table line count
            // totalRecords is the layer count plus every non-INSERT entity reached at the top
            // level and through inserted blocks; it is fixed before writing because progress from
            // the very first layer divides by it.
            CountEntityRecords(entitiesSection_.Entities, ref totalRecords);

            // write to DB
            conDB.BeginTransaction();
            // BeginTransaction runs before CreateSqlCommand because the commands attach
            // conDB.Transaction only if it is non-null at creation time; created earlier, they
            // would carry no transaction.
            try
            {
                // create SQL command object
                CreateSqlCommand(conDB);

                // register background image item, first. And get a new id
                int bgiID = RegisterBgi(conDB, bgiName);

                // register the layer table
                int progress = RegisterLayers(conDB, bgiID, progressCallback, totalRecords);

                // register each entitys
                int written = dxfInfo_.TablesSection.Layers.Count;
                // drawOrder counts rows written, not source entities, so an expanded INSERT's
                // contents take consecutive orders at the insert's own position; for a top-level
                // list of LINE, an INSERT of a block holding two circles, and TEXT, the orders are
                // 0, 1, 2, 3.
                int drawOrder = 0;  // draw order
                // travel all entities, register it.
                // Moreover, so as not to receive influence of draw order but
                // to hand on the order of a DXF file as much as possible,
                // an insert is not written to a DB here.
                foreach (DxfEntityBase e in entitiesSection_.Entities)
                {
                    // An INSERT never gets a row of its own, only the entities it expands to,
                    // which is why CountEntityRecords counts no row for the insert itself.
                    if (e.Type == DxfEntityType.INSERT)
                    {
                        // register insert entities, after all expanding it
                        List<DxfEntityBase> entities = ExpandEntities((DxfEntityInsert)e);
                        // Each expanded entity already has its layer, style and coordinates
                        // resolved by ExpandEntities, so it is written exactly like a top-level
                        // entity.
                        foreach (DxfEntityBase en in entities)
                        {
                            RegisterEntity(conDB, bgiID, en, drawOrder);
                            drawOrder++;
                            written++;
                            // UpdateProgress receives the running total of rows, so layers and
                            // entities together advance one shared percentage.
                            UpdateProgress(progressCallback, written, totalRecords, ref progress);
                        }
                    }
                    else
                    {
                        // A top-level entity must be one of the six kinds DxfToCadEntityType maps,
                        // otherwise RegisterEnBase throws NotSupportedException and the catch
                        // below rolls the whole import back.
                        RegisterEntity(conDB, bgiID, e, drawOrder);
                        drawOrder++;
                        written++;
                        UpdateProgress(progressCallback, written, totalRecords, ref progress);
                    }
                }

                // commit db transaction
                conDB.CommitTransaction();
            }
            catch
            {
                // roll back db transaction
                conDB.RollBackTransaction();
                // A bare throw rethrows the original exception with its stack trace after the
                // rollback, so the caller sees the real failure and the transaction's rows, the
                // BgiManager row included, are not committed.
                throw;
            }
            finally
            {
                // dispode SQL command object
                DisposeSqlCommand();
            }
        }

        /// <summary>
        /// Count entity record
        /// </summary>
        private void CountEntityRecords(List<DxfEntityBase> entities, ref int count)
        {
            // Walks the list recursively, adding one for each non-INSERT entity and descending
            // into the block of each INSERT; an insert whose block name is unknown adds nothing,
            // as ExpandEntities returns an empty list for it.
            foreach (DxfEntityBase entity in entities)
            {
                if (entity.Type == DxfEntityType.INSERT)
                {
                    DxfEntityInsert ie = (DxfEntityInsert)entity;

                    // block section && block name is in registration
                    if (dxfInfo_.BlocksSection.Blocks.ContainsKey(ie.BlockName))
                    {
                        DxfBlock block = dxfInfo_.BlocksSection.Blocks[ie.BlockName];

                        // expand entities (a block that refers to itself is not expanded again)
                        if (expandingBlocks_.Add(block))
                        {
                            // expandingBlocks_ holds the blocks on the current descent path; Add
                            // returns false for a block already on it, so a block that inserts
                            // itself, directly or through others, is not descended into again and
                            // the recursion ends.
                            try
                            {
                                // Recursing with the same ref count adds a block's entities to the
                                // running total, so nested blocks contribute through every level.
                                CountEntityRecords(block.Entities, ref count);
                            }
                            finally
                            {
                                // Removing in finally leaves the set empty between top-level calls
                                // even after an exception, and lets a block inserted twice side by
                                // side be counted both times; block A holding two inserts of B
                                // with three lines each contributes 6.
                                expandingBlocks_.Remove(block);
                            }
                        }
                    }
                }
                else
                {
                    count++;
                }
            }
        }

        /// <summary>
        /// Create SQL command
        /// </summary>
        private void CreateSqlCommand(DBConnection conDB)
        {
            // layer table
            sqlcmdLayer_ = conDB.SqlConnection.CreateCommand();
            // A command gets the current transaction only when one is open; WriteToDB opens it
            // first, so every command created here joins that transaction.
            if (conDB.Transaction != null)
            {
                sqlcmdLayer_.Transaction = conDB.Transaction;
            }
            // Parameter names in the SQL text match the SqlCeParameter names added below, which
            // the Register methods set by name before each ExecuteNonQuery.
            sqlcmdLayer_.CommandText = "INSERT INTO BgiLayer (BgiID, LayerName, " +
                "ColorCode, LineStyle, Visible) " +
                "VALUES (@BgiID, @LayerName, @ColorCode, @LineStyle, @Visible)";
            sqlcmdLayer_.Parameters.Clear();
            sqlcmdLayer_.Parameters.Add(new SqlCeParameter("@BgiID", SqlDbType.Int));
            // LayerName is declared as NVarChar of 32 characters and receives the background's
            // layer prefix followed by the DXF layer name.
            sqlcmdLayer_.Parameters.Add(new SqlCeParameter("@LayerName", SqlDbType.NVarChar,
                32));
            sqlcmdLayer_.Parameters.Add(new SqlCeParameter("@ColorCode", SqlDbType.Int));
            sqlcmdLayer_.Parameters.Add(new SqlCeParameter("@LineStyle", SqlDbType.Int));
            sqlcmdLayer_.Parameters.Add(new SqlCeParameter("@Visible", SqlDbType.Bit));
            // Prepare runs after every parameter is declared, so the same command can execute once
            // per layer with only its values changed.
            sqlcmdLayer_.Prepare();

            // entity table (base)
            sqlcmdEnBase_ = conDB.SqlConnection.CreateCommand();
            if (conDB.Transaction != null)
            {
                sqlcmdEnBase_.Transaction = conDB.Transaction;
            }
            // The base row holds what every entity kind shares; its new identity becomes the
            // EntityID key of the type-specific row written right after it.
            sqlcmdEnBase_.CommandText = "INSERT INTO BgiEntity (LayerID, BgiID, " +
                "EOrder, EntityType, ColorCode, LineStyle, SourceType) " +
                "VALUES (@LayerID, @BgiID, @EOrder, @EntityType, @ColorCode, " +
                "@LineStyle, @SourceType)";
            sqlcmdEnBase_.Parameters.Clear();
            sqlcmdEnBase_.Parameters.Add(new SqlCeParameter("@LayerID", SqlDbType.Int));
            sqlcmdEnBase_.Parameters.Add(new SqlCeParameter("@BgiID", SqlDbType.Int));
            sqlcmdEnBase_.Parameters.Add(new SqlCeParameter("@EOrder", SqlDbType.Int));
            sqlcmdEnBase_.Parameters.Add(new SqlCeParameter("@EntityType", SqlDbType.Int));
            sqlcmdEnBase_.Parameters.Add(new SqlCeParameter("@ColorCode", SqlDbType.Int));
            sqlcmdEnBase_.Parameters.Add(new SqlCeParameter("@LineStyle", SqlDbType.Int));
            sqlcmdEnBase_.Parameters.Add(new SqlCeParameter("@SourceType", SqlDbType.Int));
            sqlcmdEnBase_.Prepare();

            // entity table (point)
            sqlcmdEnPoint_ = conDB.SqlConnection.CreateCommand();
            if (conDB.Transaction != null)
            {
                sqlcmdEnPoint_.Transaction = conDB.Transaction;
            }
            sqlcmdEnPoint_.CommandText = "INSERT INTO BgiEntityPoint (EntityID, " +
                "N, E, Z) VALUES (@EntityID, @N, @E, @Z)";
            sqlcmdEnPoint_.Parameters.Clear();
            sqlcmdEnPoint_.Parameters.Add(new SqlCeParameter("@EntityID", SqlDbType.Int));
            sqlcmdEnPoint_.Parameters.Add(new SqlCeParameter("@N", SqlDbType.Float));
            sqlcmdEnPoint_.Parameters.Add(new SqlCeParameter("@E", SqlDbType.Float));
            sqlcmdEnPoint_.Parameters.Add(new SqlCeParameter("@Z", SqlDbType.Float));
            // Marking @Z nullable lets RegisterEnPoint pass DBNull for points without a Z value.
            sqlcmdEnPoint_.Parameters["@Z"].IsNullable = true;
            sqlcmdEnPoint_.Prepare();

            // entity table (circle)
            sqlcmdEnCircle_ = conDB.SqlConnection.CreateCommand();
            if (conDB.Transaction != null)
            {
                sqlcmdEnCircle_.Transaction = conDB.Transaction;
            }
            sqlcmdEnCircle_.CommandText = "INSERT INTO BgiEntityCircle (EntityID, " +
                "CenterN, CenterE, CenterZ, Radius) VALUES " +
                "(@EntityID, @CenterN, @CenterE, @CenterZ, @Radius)";
            sqlcmdEnCircle_.Parameters.Clear();
            sqlcmdEnCircle_.Parameters.Add(new SqlCeParameter("@EntityID", SqlDbType.Int));
            sqlcmdEnCircle_.Parameters.Add(new SqlCeParameter("@CenterN", SqlDbType.Float));
            sqlcmdEnCircle_.Parameters.Add(new SqlCeParameter("@CenterE", SqlDbType.Float));
            sqlcmdEnCircle_.Parameters.Add(new SqlCeParameter("@CenterZ", SqlDbType.Float));
            // CenterZ is nullable for circles without Z; arcs do not use this command, as they are
            // stored through the line command.
            sqlcmdEnCircle_.Parameters["@CenterZ"].IsNullable = true;
            sqlcmdEnCircle_.Parameters.Add(new SqlCeParameter("@Radius", SqlDbType.Float));
            sqlcmdEnCircle_.Prepare();

            // entity table (line)
            sqlcmdEnLine_ = conDB.SqlConnection.CreateCommand();
            if (conDB.Transaction != null)
            {
                sqlcmdEnLine_.Transaction = conDB.Transaction;
            }
            // Line rows carry a Bulge so that arcs converted by RegisterEnArc fit the same table,
            // while straight lines store 0.
            sqlcmdEnLine_.CommandText = "INSERT INTO BgiEntityLine (EntityID, " +
                "N1, E1, Z1, N2, E2, Z2, Bulge) VALUES " +
                "(@EntityID, @N1, @E1, @Z1, @N2, @E2, @Z2, @Bulge)";
            sqlcmdEnLine_.Parameters.Clear();
            sqlcmdEnLine_.Parameters.Add(new SqlCeParameter("@EntityID", SqlDbType.Int));
            sqlcmdEnLine_.Parameters.Add(new SqlCeParameter("@N1", SqlDbType.Float));
            sqlcmdEnLine_.Parameters.Add(new SqlCeParameter("@E1", SqlDbType.Float));
            sqlcmdEnLine_.Parameters.Add(new SqlCeParameter("@Z1", SqlDbType.Float));
            sqlcmdEnLine_.Parameters["@Z1"].IsNullable = true;
            sqlcmdEnLine_.Parameters.Add(new SqlCeParameter("@N2", SqlDbType.Float));
            sqlcmdEnLine_.Parameters.Add(new SqlCeParameter("@E2", SqlDbType.Float));
            sqlcmdEnLine_.Parameters.Add(new SqlCeParameter("@Z2", SqlDbType.Float));
            sqlcmdEnLine_.Parameters["@Z2"].IsNullable = true;
            sqlcmdEnLine_.Parameters.Add(new SqlCeParameter("@Bulge", SqlDbType.Float));
            sqlcmdEnLine_.Prepare();

            // entity table (text)
            sqlcmdEnText_ = conDB.SqlConnection.CreateCommand();
            if (conDB.Transaction != null)
            {
                sqlcmdEnText_.Transaction = conDB.Transaction;
            }
            // Text is limited to 255 characters, and Anchor holds the integer value of a
            // CadTextEntity.AnchorPosition.
            sqlcmdEnText_.CommandText = "INSERT INTO BgiEntityText (EntityID, " +
                "N, E, Z, Height, Anchor, Rotation, Text) VALUES " +
                "(@EntityID, @N, @E, @Z, @Height, @Anchor, @Rotation, @Text)";
            sqlcmdEnText_.Parameters.Clear();
            sqlcmdEnText_.Parameters.Add(new SqlCeParameter("@EntityID", SqlDbType.Int));
            sqlcmdEnText_.Parameters.Add(new SqlCeParameter("@N", SqlDbType.Float));
            sqlcmdEnText_.Parameters.Add(new SqlCeParameter("@E", SqlDbType.Float));
            sqlcmdEnText_.Parameters.Add(new SqlCeParameter("@Z", SqlDbType.Float));
            sqlcmdEnText_.Parameters["@Z"].IsNullable = true;
            sqlcmdEnText_.Parameters.Add(new SqlCeParameter("@Height", SqlDbType.Float));
            sqlcmdEnText_.Parameters.Add(new SqlCeParameter("@Anchor", SqlDbType.Int));
            sqlcmdEnText_.Parameters.Add(new SqlCeParameter("@Rotation", SqlDbType.Float));
            sqlcmdEnText_.Parameters.Add(new SqlCeParameter("@Text",
                SqlDbType.NVarChar, 255));
            sqlcmdEnText_.Prepare();

            // entity table (polyline)
            sqlcmdEnPoly_ = conDB.SqlConnection.CreateCommand();
            if (conDB.Transaction != null)
            {
                sqlcmdEnPoly_.Transaction = conDB.Transaction;
            }
            // A polyline row records only whether it is closed; its points go to BgiPolylineVertex
            // rows keyed by the same EntityID.
            sqlcmdEnPoly_.CommandText = "INSERT INTO BgiEntityPolyline (EntityID, " +
                "Closed) VALUES (@EntityID, @Closed)";
            sqlcmdEnPoly_.Parameters.Clear();
            sqlcmdEnPoly_.Parameters.Add(new SqlCeParameter("@EntityID", SqlDbType.Int));
            sqlcmdEnPoly_.Parameters.Add(new SqlCeParameter("@Closed", SqlDbType.Bit));
            sqlcmdEnPoly_.Prepare();

            // vertex entity of polyline
            sqlcmdPolyVertex_ = conDB.SqlConnection.CreateCommand();
            if (conDB.Transaction != null)
            {
                sqlcmdPolyVertex_.Transaction = conDB.Transaction;
            }
            // VOrder records each vertex's position starting at 0 so the sequence can be rebuilt
            // from the rows.
            sqlcmdPolyVertex_.CommandText = "INSERT INTO BgiPolylineVertex (EntityID, " +
                "VOrder, N, E, Z, Bulge) VALUES (@EntityID, @VOrder, @N, @E, @Z, @Bulge)";
            sqlcmdPolyVertex_.Parameters.Clear();
            sqlcmdPolyVertex_.Parameters.Add(new SqlCeParameter("@EntityID", SqlDbType.Int));
            sqlcmdPolyVertex_.Parameters.Add(new SqlCeParameter("@VOrder", SqlDbType.Int));
            sqlcmdPolyVertex_.Parameters.Add(new SqlCeParameter("@N", SqlDbType.Float));
            sqlcmdPolyVertex_.Parameters.Add(new SqlCeParameter("@E", SqlDbType.Float));
            sqlcmdPolyVertex_.Parameters.Add(new SqlCeParameter("@Z", SqlDbType.Float));
            sqlcmdPolyVertex_.Parameters["@Z"].IsNullable = true;
            sqlcmdPolyVertex_.Parameters.Add(new SqlCeParameter("@Bulge", SqlDbType.Float));
            sqlcmdPolyVertex_.Prepare();
        }

        /// <summary>
        /// Dispose SQL command
        /// </summary>
        private void DisposeSqlCommand()
        {
            // dispose layer SQL command
            if (sqlcmdLayer_ != null)
            {
                // Each command is disposed and its field set to null, so a second call, or a call
                // after CreateSqlCommand threw partway, disposes only what exists.
                sqlcmdLayer_.Dispose();
                sqlcmdLayer_ = null;
            }

            // dispose entity based SQL command
            if (sqlcmdEnBase_ != null)
            {
                sqlcmdEnBase_.Dispose();
                sqlcmdEnBase_ = null;
            }

            // dispose point entity SQL command
            if (sqlcmdEnPoint_ != null)
            {
                sqlcmdEnPoint_.Dispose();
                sqlcmdEnPoint_ = null;
            }

            // dispose point entity SQL command
            if (sqlcmdEnPoint_ != null)
            {
                sqlcmdEnPoint_.Dispose();
                sqlcmdEnPoint_ = null;
            }

            // dispose circle entity SQL command
            if (sqlcmdEnCircle_ != null)
            {
                sqlcmdEnCircle_.Dispose();
                sqlcmdEnCircle_ = null;
            }

            // dispose line entity SQL command
            if (sqlcmdEnLine_ != null)
            {
                sqlcmdEnLine_.Dispose();
                sqlcmdEnLine_ = null;
            }

            // dispose text entity SQL command
            if (sqlcmdEnText_ != null)
            {
                sqlcmdEnText_.Dispose();
                sqlcmdEnText_ = null;
            }

            // dispose polyline entity SQL command
            if (sqlcmdEnPoly_ != null)
            {
                sqlcmdEnPoly_.Dispose();
                sqlcmdEnPoly_ = null;
            }

            // desipose vertex of polyline entity SQL command
            if (sqlcmdPolyVertex_ != null)
            {
                sqlcmdPolyVertex_.Dispose();
                sqlcmdPolyVertex_ = null;
            }
        }

        /// <summary>
        /// regitster background image information
        /// </summary>
        private int RegisterBgi(DBConnection conDB, string bgiName)
        {
            // This command runs once per import, so it is created, prepared and disposed here
            // instead of in CreateSqlCommand.
            using (SqlCeCommand sqlcmd = conDB.SqlConnection.CreateCommand())
            {
                if (conDB.Transaction != null)
                {
                    sqlcmd.Transaction = conDB.Transaction;
                }
                sqlcmd.CommandText = "INSERT INTO BgiManager (Title, Visible) VALUES (@Title, @Visible)";
                sqlcmd.Parameters.Clear();
                sqlcmd.Parameters.Add(new SqlCeParameter("@Title", SqlDbType.NVarChar,
                    255));
                sqlcmd.Parameters.Add(new SqlCeParameter("@Visible", SqlDbType.Bit));
                sqlcmd.Prepare();

                // The title comes from Import, the DXF file name without extension, and the new
                // background starts visible.
                sqlcmd.Parameters["@Title"].Value = bgiName;
                sqlcmd.Parameters["@Visible"].Value = true;
                sqlcmd.ExecuteNonQuery();
            }

            // The identity read right after the insert on the same connection is the new
            // BgiManager key that every layer and entity row stores as BgiID.
            return DBEngine.GetLastIndentity(conDB);
        }

        /// <summary>
        /// regitster layer collection information
        /// </summary>
        private int RegisterLayers(DBConnection conDB, int bgiID,
            ImportProgressDelegate progressCallback, int totalRecords)
        {
            // Progress starts at RatioOfRead, 25, the part of the 0 to 100 range taken before
            // writing begins, so the first layer reports a value of 25 or more.
            int progress = RatioOfRead;

            int written = 0;
            // Each stored layer name is the prefix from BgiControl.GetBgiLayerName for this bgiID
            // followed by the DXF layer name.
            string layerPrefix = ObveDex.Mobile.BgiManager.BgiControl.GetBgiLayerName(bgiID);
            foreach (KeyValuePair<string, DxfLayer> pair in dxfInfo_.TablesSection.Layers)
            {
                DxfLayer l = pair.Value;

                sqlcmdLayer_.Parameters["@BgiID"].Value = bgiID;
                sqlcmdLayer_.Parameters["@LayerName"].Value = layerPrefix + l.Name;
                // Layer colour and line style pass through the same mappings as entities: BYLAYER
                // becomes 0, and out-of-range values fall back to 7 and 1.
                sqlcmdLayer_.Parameters["@ColorCode"].Value = DxfToCadColorCode(l.ColorCode);
                sqlcmdLayer_.Parameters["@LineStyle"].Value = DxfToCadLineStyle(l.LineStyle);
                sqlcmdLayer_.Parameters["@Visible"].Value = l.Visible;
                sqlcmdLayer_.ExecuteNonQuery();
                // The new row's identity is stored on the DxfLayer itself; RegisterEnBase later
                // reads l.ID, which is why all layers are written before any entity.
                l.ID = DBEngine.GetLastIndentity(conDB);

                written++;
                UpdateProgress(progressCallback, written, totalRecords, ref progress);
            }

            // The last reported value is returned so WriteToDB keeps updating from it and does not
            // report the same percentage a second time.
            return progress;
        }

        /// <summary>
        /// register one entity
        /// </summary>
        private void RegisterEntity(DBConnection conDB, int bgiID,
            DxfEntityBase en, int drawingOrder)
        {
            // The base row is inserted first to obtain the entity ID that keys the detail row; no
            // case handles INSERT because inserts are expanded before reaching here.
            int entityID = RegisterEnBase(conDB, bgiID, en, drawingOrder);
            switch (en.Type)
            {
                case DxfEntityType.POINT:
                    {
                        RegisterEnPoint(conDB, entityID, (DxfEntityPoint)en);
                    }
                    break;
                case DxfEntityType.CIRCLE:
                    {
                        RegisterEnCircle(conDB, entityID, (DxfEntityCircle)en);
                    }
                    break;
                case DxfEntityType.ARC:
                    {
                        // An arc has no table of its own; it is written as a line row with a
                        // bulge, matching the Line entity type DxfToCadEntityType gives ARC.
                        RegisterEnArc(conDB, entityID, (DxfEntityArc)en);
                    }
                    break;
                case DxfEntityType.LINE:
                    {
                        RegisterEnLine(conDB, entityID, (DxfEntityLine)en);
                    }
                    break;
                case DxfEntityType.TEXT:
                    {
                        RegisterEnText(conDB, entityID, (DxfEntityText)en);
                    }
                    break;
                case DxfEntityType.POLYLINE:
                    {
                        RegisterEnPolyline(conDB, entityID, (DxfEntityPolyline)en);
                    }
                    break;
            }
        }

        /// <summary>
        /// register an entity (based class)
        /// </summary>
        private int RegisterEnBase(DBConnection conDB, int bgiID, DxfEntityBase en, int drawingOrder)
        {
            // line style
            if (en.LineStyle == DxfLineStyle.NONE)
            {
                // Unset values are replaced on the entity object itself before mapping: NONE line
                // style becomes SOLID and NONE colour becomes DEFAULT.
                en.LineStyle = DxfLineStyle.SOLID;
            }
            if (en.ColorCode == DxfColorCode.NONE)
            {
                en.ColorCode = DxfColorCode.DEFAULT;
            }

            // insert
            DxfLayer l = dxfInfo_.TablesSection.Layers[en.LayerName];
            // The layer's ID was filled in by RegisterLayers; the lookup uses the entity's layer
            // name, which for expanded entities may already have been replaced by the insert's
            // layer in ResolveDependency.
            sqlcmdEnBase_.Parameters["@LayerID"].Value = l.ID;
            sqlcmdEnBase_.Parameters["@BgiID"].Value = bgiID;
            sqlcmdEnBase_.Parameters["@EOrder"].Value = drawingOrder;
            sqlcmdEnBase_.Parameters["@EntityType"].Value = DxfToCadEntityType(en.Type);
            sqlcmdEnBase_.Parameters["@ColorCode"].Value = DxfToCadColorCode(en.ColorCode);
            sqlcmdEnBase_.Parameters["@LineStyle"].Value = DxfToCadLineStyle(en.LineStyle);
            // SourceType is mapped separately from Type and may be LWPOLYLINE or SPLINE, which
            // DxfToSrcEntityType accepts although DxfToCadEntityType does not.
            sqlcmdEnBase_.Parameters["@SourceType"].Value = DxfToSrcEntityType(en.SourceType);
            sqlcmdEnBase_.ExecuteNonQuery();

            return DBEngine.GetLastIndentity(conDB);
        }

        /// <summary>
        /// register an entity (point)
        /// </summary>
        private void RegisterEnPoint(DBConnection conDB, int entityID, DxfEntityPoint en)
        {
            sqlcmdEnPoint_.Parameters["@EntityID"].Value = entityID;
            // N takes the Y coordinate and E takes X; the same assignment is used for every entity
            // kind below.
            sqlcmdEnPoint_.Parameters["@N"].Value = en.P.Y;
            sqlcmdEnPoint_.Parameters["@E"].Value = en.P.X;
            if (en.P.HasZ)
            {
                sqlcmdEnPoint_.Parameters["@Z"].Value = en.P.Z;
            }
            else
            {
                // A point without Z stores DBNull rather than 0, keeping a missing elevation apart
                // from an elevation of zero.
                sqlcmdEnPoint_.Parameters["@Z"].Value = DBNull.Value;
            }
            sqlcmdEnPoint_.ExecuteNonQuery();
        }

        /// <summary>
        /// register an entity (circle)
        /// </summary>
        private void RegisterEnCircle(DBConnection conDB, int entityID, DxfEntityCircle en)
        {
            sqlcmdEnCircle_.Parameters["@EntityID"].Value = entityID;
            sqlcmdEnCircle_.Parameters["@CenterN"].Value = en.Center.Y;
            sqlcmdEnCircle_.Parameters["@CenterE"].Value = en.Center.X;
            if (en.Center.HasZ)
            {
                sqlcmdEnCircle_.Parameters["@CenterZ"].Value = en.Center.Z;
            }
            else
            {
                sqlcmdEnCircle_.Parameters["@CenterZ"].Value = DBNull.Value;
            }
            sqlcmdEnCircle_.Parameters["@Radius"].Value = en.Radius;
            sqlcmdEnCircle_.ExecuteNonQuery();
        }

        /// <summary>
        /// register an entity (arc)
        /// </summary>
        private void RegisterEnArc(DBConnection conDB, int entityID, DxfEntityArc en)
        {
            // expand arc entities to line entity
            Value3D p1, p2;

            // Value3D.Empty is the starting value and only X and Y are set; the Z of both ends
            // comes from the arc centre further down.
            p1 = Value3D.Empty;
            // Each end lies at radius distance from the centre in the direction of its angle,
            // which Math.Cos and Math.Sin take in radians: centre (0,0), radius 2, start 0 and end
            // pi/2 give p1 (2,0) and p2 (0,2).
            p1.X = en.Center.X + Math.Cos(en.StartAngle) * en.Radius;
            p1.Y = en.Center.Y + Math.Sin(en.StartAngle) * en.Radius;

            p2 = Value3D.Empty;
            p2.X = en.Center.X + Math.Cos(en.EndAngle) * en.Radius;
            p2.Y = en.Center.Y + Math.Sin(en.EndAngle) * en.Radius;

            // Bulge is the tangent of a quarter of the swept angle, with the same sign flip
            // RegisterPolyVartex applies to vertex bulges; a sweep of pi/2 gives tan(pi/8), about
            // 0.414, stored as about -0.414.
            double bulge = -Math.Tan(Angle.Normalization(en.EndAngle - en.StartAngle) / 4);

            sqlcmdEnLine_.Parameters["@EntityID"].Value = entityID;
            sqlcmdEnLine_.Parameters["@N1"].Value = p1.Y;
            sqlcmdEnLine_.Parameters["@E1"].Value = p1.X;
            sqlcmdEnLine_.Parameters["@N2"].Value = p2.Y;
            sqlcmdEnLine_.Parameters["@E2"].Value = p2.X;
            // Both ends take the centre's Z, or DBNull for both when the centre has none.
            if (en.Center.HasZ)
            {
                sqlcmdEnLine_.Parameters["@Z1"].Value = en.Center.Z;
                sqlcmdEnLine_.Parameters["@Z2"].Value = en.Center.Z;
            }
            else
            {
                sqlcmdEnLine_.Parameters["@Z1"].Value = DBNull.Value;
                sqlcmdEnLine_.Parameters["@Z2"].Value = DBNull.Value;
            }
            sqlcmdEnLine_.Parameters["@Bulge"].Value = bulge;
            sqlcmdEnLine_.ExecuteNonQuery();
        }

        /// <summary>
        /// register an entity (line)
        /// </summary>
        private void RegisterEnLine(DBConnection conDB, int entityID, DxfEntityLine en)
        {
            sqlcmdEnLine_.Parameters["@EntityID"].Value = entityID;
            sqlcmdEnLine_.Parameters["@N1"].Value = en.P1.Y;
            sqlcmdEnLine_.Parameters["@E1"].Value = en.P1.X;
            if (en.P1.HasZ)
            {
                sqlcmdEnLine_.Parameters["@Z1"].Value = en.P1.Z;
            }
            else
            {
                sqlcmdEnLine_.Parameters["@Z1"].Value = DBNull.Value;
            }
            sqlcmdEnLine_.Parameters["@N2"].Value = en.P2.Y;
            sqlcmdEnLine_.Parameters["@E2"].Value = en.P2.X;
            if (en.P2.HasZ)
            {
                sqlcmdEnLine_.Parameters["@Z2"].Value = en.P2.Z;
            }
            else
            {
                sqlcmdEnLine_.Parameters["@Z2"].Value = DBNull.Value;
            }
            // A straight line stores bulge 0, which separates it from arc-derived rows in the same
            // table.
            sqlcmdEnLine_.Parameters["@Bulge"].Value = 0f;
            sqlcmdEnLine_.ExecuteNonQuery();
        }

        /// <summary>
        /// register an entity (text)
        /// </summary>
        private void RegisterEnText(DBConnection conDB, int entityID, DxfEntityText en)
        {
            CadTextEntity.AnchorPosition a;
            // The anchor is chosen by vertical then horizontal alignment: Top, Middle and Baseline
            // have their own cases and any other vertical value falls to Bottom; within each,
            // Center and Right are matched and anything else becomes Left, so Middle with Right
            // gives MiddleRight and Top with an unlisted horizontal value gives TopLeft.
            switch (en.VAlign)
            {
                case DxfTextVAlign.Top:
                    {
                        a = (en.HAlign == DxfTextHAlign.Center) ? CadTextEntity.AnchorPosition.TopCenter :
                            ((en.HAlign == DxfTextHAlign.Right) ? CadTextEntity.AnchorPosition.TopRight :
                            CadTextEntity.AnchorPosition.TopLeft);
                    }
                    break;
                case DxfTextVAlign.Middle:
                    {
                        a = (en.HAlign == DxfTextHAlign.Center) ? CadTextEntity.AnchorPosition.MiddleCenter :
                            ((en.HAlign == DxfTextHAlign.Right) ? CadTextEntity.AnchorPosition.MiddleRight :
                            CadTextEntity.AnchorPosition.MiddleLeft);
                    }
                    break;
                case DxfTextVAlign.Baseline:
                    {
                        a = (en.HAlign == DxfTextHAlign.Center) ? CadTextEntity.AnchorPosition.BaselineCenter :
                            ((en.HAlign == DxfTextHAlign.Right) ? CadTextEntity.AnchorPosition.BaselineRight :
                            CadTextEntity.AnchorPosition.BaselineLeft);
                    }
                    break;
                default:
                    {
                        a = (en.HAlign == DxfTextHAlign.Center) ? CadTextEntity.AnchorPosition.BottomCenter :
                            ((en.HAlign == DxfTextHAlign.Right) ? CadTextEntity.AnchorPosition.BottomRight :
                            CadTextEntity.AnchorPosition.BottomLeft);
                    }
                    break;
            }

            sqlcmdEnText_.Parameters["@EntityID"].Value = entityID;
            sqlcmdEnText_.Parameters["@N"].Value = en.BasePoint.Y;
            sqlcmdEnText_.Parameters["@E"].Value = en.BasePoint.X;
            if (en.BasePoint.HasZ)
            {
                sqlcmdEnText_.Parameters["@Z"].Value = en.BasePoint.Z;
            }
            else
            {
                sqlcmdEnText_.Parameters["@Z"].Value = DBNull.Value;
            }
            // Height and rotation are stored as the entity holds them, which for expanded text
            // already includes the scaling and rotation applied by TransformEntities.
            sqlcmdEnText_.Parameters["@Height"].Value = en.Height;
            sqlcmdEnText_.Parameters["@Anchor"].Value = (int)a;
            sqlcmdEnText_.Parameters["@Rotation"].Value = en.RotationAngle;
            sqlcmdEnText_.Parameters["@Text"].Value = en.Text;
            sqlcmdEnText_.ExecuteNonQuery();
        }

        /// <summary>
        /// register an entity (polyline)
        /// </summary>
        private void RegisterEnPolyline(DBConnection conDB, int entityID, DxfEntityPolyline en)
        {
            sqlcmdEnPoly_.Parameters["@EntityID"].Value = entityID;
            // Only the Closed bit of Flags is kept; other polyline flags are not stored.
            sqlcmdEnPoly_.Parameters["@Closed"].Value = (((en.Flags & DxfPolylineFlags.Closed) != 0) ? true : false);
            sqlcmdEnPoly_.ExecuteNonQuery();

            // vertex
            int order = 0;
            // Vertices get VOrder 0, 1, 2 and so on in list order, all under the polyline's entity
            // ID.
            foreach (DxfVertex v in en.Vertices)
            {
                RegisterPolyVartex(conDB, entityID, v, order);
                order++;
            }
        }

        /// <summary>
        /// register an entity (vertex of polyline)
        /// </summary>
        private void RegisterPolyVartex(DBConnection conDB, int entityID, DxfVertex v, int order)
        {
            sqlcmdPolyVertex_.Parameters["@EntityID"].Value = entityID;
            sqlcmdPolyVertex_.Parameters["@VOrder"].Value = order;
            sqlcmdPolyVertex_.Parameters["@N"].Value = v.P.Y;
            sqlcmdPolyVertex_.Parameters["@E"].Value = v.P.X;
            if (v.P.HasZ)
            {
                sqlcmdPolyVertex_.Parameters["@Z"].Value = v.P.Z;
            }
            else
            {
                sqlcmdPolyVertex_.Parameters["@Z"].Value = DBNull.Value;
            }
            // a dxf file record to minus
            sqlcmdPolyVertex_.Parameters["@Bulge"].Value = -v.Bulge;
            // The bulge set just above is the DXF value with its sign flipped, the same flip
            // RegisterEnArc applies, so a DXF bulge of 0.5 is stored as -0.5.
            sqlcmdPolyVertex_.ExecuteNonQuery();
        }

        /// <summary>
        /// convert dxf color code to cad color code
        /// </summary>
        /// <param name="dxfColor">color code of DXF</param>
        /// <returns>color code of CAD</returns>
        private int DxfToCadColorCode(DxfColorCode dxfColor)
        {
            // Unmatched codes fall back to 7: BYLAYER maps to 0 and any code from 0 to 255 passes
            // through unchanged, so 3 stays 3 while 300 or -5 become 7.
            int ret = 7;
            if (dxfColor == DxfColorCode.BYLAYER)
            {
                ret = 0;
            }
            else if (((int)dxfColor >= 0) && ((int)dxfColor <= 255))
            {
                ret = (int)dxfColor;
            }
            return ret;
        }

        /// <summary>
        /// convert dxf line style to cad line style
        /// </summary>
        /// <param name="dxfStyle">line style of DXF</param>
        /// <returns>line style of CAD</returns>
        private int DxfToCadLineStyle(DxfLineStyle dxfStyle)
        {
            // Line styles follow the same pattern with fallback 1: BYLAYER maps to 0, values from
            // 1 to 9 pass through, and a value such as 12 becomes 1.
            int ret = 1;
            if (dxfStyle == DxfLineStyle.BYLAYER)
            {
                ret = 0;
            }
            else if (((int)dxfStyle >= 1) && ((int)dxfStyle <= 9))
            {
                ret = (int)dxfStyle;
            }
            return ret;
        }

        /// <summary>
        /// convert dxf entity type to cad entity type
        /// </summary>
        /// <param name="dxfType">entity type of DXF</param>
        /// <returns>entity type of CAD</returns>
        private int DxfToCadEntityType(DxfEntityType dxfType)
        {
            // Maps the six entity kinds that can be written; ARC maps to Line because arcs are
            // stored as line rows with a bulge, and any other kind, INSERT included, throws
            // NotSupportedException.
            int ret = -1;
            switch (dxfType)
            {
                case DxfEntityType.POINT:  // point
                    {
                        ret = (int)CadEntityType.Point;
                    }
                    break;
                case DxfEntityType.CIRCLE:  // circle
                    {
                        ret = (int)CadEntityType.Circle;
                    }
                    break;
                case DxfEntityType.ARC:  // arc
                    {
                        ret = (int)CadEntityType.Line;
                    }
                    break;
                case DxfEntityType.LINE:  // line
                    {
                        ret = (int)CadEntityType.Line;
                    }
                    break;
                case DxfEntityType.TEXT:  // text
                    {
                        ret = (int)CadEntityType.Text;
                    }
                    break;
                case DxfEntityType.POLYLINE:  // polyline
                    {
                        ret = (int)CadEntityType.Polyline;
                    }
                    break;
                default:
                    {
                        throw new NotSupportedException();
                    }
            }

            return ret;
        }

        /// <summary>
        /// convert dxf entity type to source entity type
        /// </summary>
        /// <param name="dxfType">entity type of DXF</param>
        /// <returns>entity type of SRC</returns>
        private int DxfToSrcEntityType(DxfEntityType dxfType)
        {
            // Records the kind the entity came from, read from SourceType; besides the six
            // drawable kinds it accepts LWPOLYLINE and SPLINE, and throws NotSupportedException
            // for anything else.
            int ret = -1;
            switch (dxfType)
            {
                case DxfEntityType.ARC:  // arc
                    {
                        ret = (int)SrcEntityType.ARC;
                    }
                    break;
                case DxfEntityType.CIRCLE:  // circle
                    {
                        ret = (int)SrcEntityType.CIRCLE;
                    }
                    break;
                case DxfEntityType.LINE:  // line
                    {
                        ret = (int)SrcEntityType.LINE;
                    }
                    break;
                case DxfEntityType.POINT:  // point
                    {
                        ret = (int)SrcEntityType.POINT;
                    }
                    break;
                case DxfEntityType.POLYLINE:  // polyline
                    {
                        ret = (int)SrcEntityType.POLYLINE;
                    }
                    break;
                case DxfEntityType.TEXT:  // text
                    {
                        ret = (int)SrcEntityType.TEXT;
                    }
                    break;
                case DxfEntityType.LWPOLYLINE:  // LWpolyline
                    {
                        ret = (int)SrcEntityType.LWPOLYLINE;
                    }
                    break;
                case DxfEntityType.SPLINE:  // spline
                    {
                        ret = (int)SrcEntityType.SPLINE;
                    }
                    break;
                default:
                    {
                        throw new NotSupportedException();
                    }
            }

            return ret;
        }

        /// <summary>
        /// update the progress of writing
        /// </summary>
        private static void UpdateProgress(ImportProgressDelegate progressCallback, int written, int totalRecords, ref int progress)
        {
            // the part after reading updates progress
            int newProgress = (int)((written / (double)totalRecords) * (100 - RatioOfRead)) + RatioOfRead;

            // Writing fills the range from RatioOfRead to 100 in proportion to rows written: with
            // 200 records, 50 written gives (50/200)*75 = 18.75, truncated to 18, plus 25 is 43,
            // and written equal to totalRecords gives 100.
            if (newProgress != progress)
            {
                // The callback fires only when the whole-number value changes, so many rows within
                // one step produce a single call, and a null callback just skips reporting while
                // progress is still tracked.
                progress = newProgress;
                if (progressCallback != null)
                {
                    progressCallback(progress);
                }
            }
        }

        /// <summary>
        /// expand the INSERT entity to consists of others
        /// </summary>
        private List<DxfEntityBase> ExpandEntities(DxfEntityInsert ie)
        {
            // Returns the insert's block contents as new entity objects in the insert's
            // coordinates, with nested inserts already flattened; an unknown block name gives an
            // empty list.
            List<DxfEntityBase> list = new List<DxfEntityBase>();
            if (!dxfInfo_.BlocksSection.Blocks.ContainsKey(ie.BlockName))
            {
                return list;
            }

            // copy block contain entities (a block that refers to itself is not expanded again)
            DxfBlock block = dxfInfo_.BlocksSection.Blocks[ie.BlockName];
            // A block already on the current expansion path, such as one inserting itself, yields
            // nothing here, which stops the recursion; the set is shared with CountEntityRecords
            // and is empty between top-level calls.
            if (!expandingBlocks_.Add(block))
            {
                return list;
            }
            try
            {
                CopyEntities(ie, list, block);
            }
            finally
            {
                // The block leaves the path as soon as its entities are copied, before
                // transforming, so later sibling inserts of the same block expand normally.
                expandingBlocks_.Remove(block);
            }

            // transform coordinates
            TransformEntities(ie, list, block);

            // Entities in the list have been moved by this insert's transform, and any caller one
            // level up moves them again by its own insert.
            return list;
        }

        /// <summary>
        /// copy a block contain entities
        /// </summary>
        private void CopyEntities(
            DxfEntityInsert ie, List<DxfEntityBase> list, DxfBlock block)
        {
            // Each block entity of a handled kind is rebuilt through its type's constructor that
            // takes an entity of the same type, and the adjustments are made on that new object;
            // kinds other than INSERT, POINT, LINE, POLYLINE, CIRCLE, ARC and TEXT are left out of
            // the result.
            foreach (DxfEntityBase en in block.Entities)
            {
                if (en.Type == DxfEntityType.INSERT)
                {
                    DxfEntityInsert ieIns = new DxfEntityInsert((DxfEntityInsert)en);
                    // The nested insert inherits layer and style from the outer one before it
                    // expands, so a chain of inserts on layer 0 all resolve to the outermost
                    // insert's layer.
                    ResolveDependency(ie, ieIns);
                    // The nested expansion comes back already transformed by the nested insert;
                    // TransformEntities for this insert then moves those entities together with
                    // the rest of the list, composing both transforms.
                    list.AddRange(ExpandEntities(ieIns));
                }
                else if (en.Type == DxfEntityType.POINT)
                {
                    DxfEntityPoint ep = new DxfEntityPoint((DxfEntityPoint)en);
                    ResolveDependency(ie, ep);
                    list.Add(ep);
                }
                else if (en.Type == DxfEntityType.LINE)
                {
                    DxfEntityLine el = new DxfEntityLine((DxfEntityLine)en);
                    ResolveDependency(ie, el);
                    list.Add(el);
                }
                else if (en.Type == DxfEntityType.POLYLINE)
                {
                    DxfEntityPolyline ep = new DxfEntityPolyline((DxfEntityPolyline)en);
                    ResolveDependency(ie, ep);
                    list.Add(ep);
                }
                else if (en.Type == DxfEntityType.CIRCLE)
                {
                    DxfEntityCircle ec = new DxfEntityCircle((DxfEntityCircle)en);
                    ResolveDependency(ie, ec);
                    list.Add(ec);
                }
                else if (en.Type == DxfEntityType.ARC)
                {
                    DxfEntityArc ea = new DxfEntityArc((DxfEntityArc)en);
                    ResolveDependency(ie, ea);
                    list.Add(ea);
                }
                else if (en.Type == DxfEntityType.TEXT)
                {
                    DxfEntityText et = new DxfEntityText((DxfEntityText)en);
                    ResolveDependency(ie, et);
                    list.Add(et);
                }
            }
        }

        /// <summary>
        /// resolve dependency with layer from insert entity
        /// </summary>
        private void ResolveDependency(DxfEntityInsert ie, DxfEntityBase entity)
        {
            // layer
            if (entity.LayerName == "0")
            {
                // Entities drawn on layer 0 inside a block take the layer of the insert that
                // places them; entities on any other layer keep their own.
                entity.LayerName = ie.LayerName;
            }

            // pennant (we know ie.LayerName has been registered)
            if ((entity.LineStyle == DxfLineStyle.NONE) ||
                (entity.ColorCode == DxfColorCode.NONE))  // pennant detected
            {
                // Unset style or colour is taken from the insert's layer, not the entity's own: an
                // entity on layer DOOR with colour NONE inside an insert on layer WALL gets WALL's
                // colour. The indexer requires ie.LayerName to be in the layer table.
                DxfLayer l = dxfInfo_.TablesSection.Layers[ie.LayerName];
                if (entity.LineStyle == DxfLineStyle.NONE)
                {
                    entity.LineStyle = l.LineStyle;
                }
                if (entity.ColorCode == DxfColorCode.NONE)
                {
                    entity.ColorCode = l.ColorCode;
                }
            }
        }

        /// <summary>
        /// transform the coordinates
        /// </summary>
        private static void TransformEntities(
            DxfEntityInsert ie, List<DxfEntityBase> list, DxfBlock block)
        {
            // Every coordinate is mapped the same way: subtract the block base point, scale per
            // axis, rotate by the insert angle, then add the insertion point; with base (1,1),
            // scale (2,3), rotation 0 and insertion (10,5), the point (3,1) becomes (2,0), then
            // (4,0), then (14,5).
            foreach (DxfEntityBase en in list)
            {
                if (en.Type == DxfEntityType.POINT)
                {
                    DxfEntityPoint ep = (DxfEntityPoint)en;
                    ep.P = ((ep.P - block.BasePoint) * ie.ScaleFactor).Rotate(ie.RotationAngle) +
                        ie.InsertionPoint;
                }
                else if (en.Type == DxfEntityType.LINE)
                {
                    DxfEntityLine el = (DxfEntityLine)en;
                    el.P1 = ((el.P1 - block.BasePoint) * ie.ScaleFactor).Rotate(ie.RotationAngle) +
                        ie.InsertionPoint;
                    el.P2 = ((el.P2 - block.BasePoint) * ie.ScaleFactor).Rotate(ie.RotationAngle) +
                        ie.InsertionPoint;
                }
                else if (en.Type == DxfEntityType.POLYLINE)
                {
                    DxfEntityPolyline ep = (DxfEntityPolyline)en;
                    // A non-uniform scale means the two axes are scaled by different sizes; a
                    // mirror alone is not one.
                    bool nonUniformScaling = (Math.Abs(ie.ScaleFactor.X) != Math.Abs(ie.ScaleFactor.Y));
                    // Per vertex, scale factors of different size, such as (2,3), set every bulge
                    // to 0 so arcs become straight segments; one negative factor, such as (-1,1),
                    // flips the sign; two negative factors, such as (-1,-1), leave it unchanged,
                    // as that equals a half-turn rotation.
                    foreach (DxfVertex v in ep.Vertices)
                    {
                        v.P = ((v.P - block.BasePoint) * ie.ScaleFactor).Rotate(ie.RotationAngle) +
                            ie.InsertionPoint;
                        if (nonUniformScaling)
                        {
                            v.Bulge = 0;  // the calculation is too hard!
                        }
                        else if (ie.ScaleFactor.X * ie.ScaleFactor.Y < 0)
                        {
                            // A single mirrored axis reverses the sweep direction.
                            v.Bulge = -v.Bulge;
                        }
                    }
                }
                else if (en.Type == DxfEntityType.CIRCLE)
                {
                    DxfEntityCircle ec = (DxfEntityCircle)en;

                    ec.Center = ((ec.Center - block.BasePoint) * ie.ScaleFactor).Rotate(ie.RotationAngle) +
                        ie.InsertionPoint;
                    // Under non-uniform scaling the circle keeps the smaller scale factor size as
                    // its radius factor, so it is drawn as a circle and not as an ellipse. For
                    // scale (2,3), a radius of 5 becomes 10.
                    ec.Radius *= Math.Min(Math.Abs(ie.ScaleFactor.X), Math.Abs(ie.ScaleFactor.Y));
                }
                else if (en.Type == DxfEntityType.ARC)
                {
                    DxfEntityArc ea = (DxfEntityArc)en;

                    ea.Center = ((ea.Center - block.BasePoint) * ie.ScaleFactor).Rotate(ie.RotationAngle) +
                        ie.InsertionPoint;
                    // A mirrored insert reflects the arc angles, and a single mirrored axis also
                    // reverses the sweep direction.
                    double sx = Math.Sign(ie.ScaleFactor.X);
                    double sy = Math.Sign(ie.ScaleFactor.Y);
                    // Mirroring reflects each angle through the sign factors: with scale (-1,1) an
                    // angle t becomes Atan2(sin t, -cos t), which is pi - t, so start 0 and end
                    // pi/2 become pi and pi/2.
                    double start = Math.Atan2(sy * Math.Sin(ea.StartAngle), sx * Math.Cos(ea.StartAngle));
                    double end = Math.Atan2(sy * Math.Sin(ea.EndAngle), sx * Math.Cos(ea.EndAngle));
                    // With exactly one axis mirrored the sweep is reversed, so swapping restores
                    // the start-to-end order: pi and pi/2 become start pi/2 and end pi.
                    if (sx * sy < 0)
                    {
                        double tmp = start;
                        start = end;
                        end = tmp;
                    }
                    // The insert rotation is added afterwards and the sum normalized, since Atan2
                    // results lie between -pi and pi.
                    ea.StartAngle = Angle.Normalization(ie.RotationAngle + start);
                    ea.EndAngle = Angle.Normalization(ie.RotationAngle + end);
                    // The arc radius follows the same smaller-factor rule as circles. Apart from
                    // mirroring, its angles are turned by the insert rotation only.
                    ea.Radius *= Math.Min(Math.Abs(ie.ScaleFactor.X), Math.Abs(ie.ScaleFactor.Y));
                }
                else if (en.Type == DxfEntityType.TEXT)
                {
                    DxfEntityText et = (DxfEntityText)en;

                    et.BasePoint = ((et.BasePoint - block.BasePoint) * ie.ScaleFactor).
                        Rotate(ie.RotationAngle) + ie.InsertionPoint;
                    // Text rotation is the insert rotation plus the text's own; mirroring is not
                    // applied to this angle.
                    et.RotationAngle = Angle.Normalization(ie.RotationAngle + et.RotationAngle);
                    // Equal factors, both negative included, scale height by the absolute Y
                    // factor, so scale (-2,-2) doubles it; the comparison is exact.
                    if (ie.ScaleFactor.X == ie.ScaleFactor.Y)
                    {
                        et.Height *= Math.Abs(ie.ScaleFactor.Y);
                    }
                    else
                    {
                        // the precise method is too difficult
                        double a = ie.RotationAngle + (Math.PI / 2);
                        // Otherwise height is scaled by the length of the insert's up direction,
                        // angle rotation plus pi/2, after per-axis scaling: rotation 0 gives
                        // factor |ScaleY|, so scale (2,3) triples the height, and rotation pi/2
                        // gives |ScaleX|, doubling it.
                        double r = ie.ScaleFactor.X * Math.Cos(a);
                        double s = ie.ScaleFactor.Y * Math.Sin(a);
                        et.Height *= Math.Sqrt((r * r) + (s * s));
                    }
                }
            }
        }
    }
}
