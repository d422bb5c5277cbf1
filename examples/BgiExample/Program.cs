/*
 * A console run against one job database. It imports a DXF file as a background drawing, reporting
 * progress, then lists the drawings and edits the first one and its last layer through BgiControl.
 * It reads all drawings back through BgiManager and optionally shows them in a CadControl window.
 * When there is more than one drawing, it deletes the last one listed and reads back again. The
 * exit code is 2 for bad arguments, 1 for a DXF error and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObveDex.Mobile.BgiManager;
using ObveDex.Mobile.Cad;
using ObveDex.Mobile.DBManager;

namespace ObveDex.Examples
{
    /// <summary>
    /// Imports the DXF file named on the command line into a job database file as a background drawing,
    /// lists the drawings, renames and hides the new one, edits one of its layers, reads everything back
    /// and draws it in a window; when the job holds more than one drawing, deletes the oldest and reads
    /// back again. Usage: BgiExample JOB.sdf DRAWING.dxf [--no-window]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: BgiExample JOB.sdf DRAWING.dxf [--no-window]");
                return 2;
            }
            // The job connection stays open for every step and is disposed at the end.
            using (DBConnection job = new DBConnection(args[0]))
            {
                ObveDex.Mobile.BgiManager.BgiManager manager = new ObveDex.Mobile.BgiManager.BgiManager(job);
                try
                {
                    // last starts at -1, and -1/25 is 0 in C#, so 0% is not printed; 25, 50, 75
                    // and 100 are printed as progress crosses each quarter, and a jump from 20 to
                    // 30 prints 30.
                    int last = -1;
                    manager.ImportFromDXF(args[1], true, true, delegate(int percent)
                    {
                        if (percent / 25 != last / 25) Console.WriteLine("import {0}%", percent);
                        last = percent;
                    });
                }
                catch (ObveDex.Mobile.BgiManager.DXF.DxfException e)
                {
                    // A DXF error stops the run before anything is listed or edited.
                    Console.Error.WriteLine("DXF error {0} at line {1}: {2}", e.ErrorCode, e.LineNumber, e.Message);
                    return 1;
                }

                List<BgiControl> drawings = BgiControl.SearchDB(job);
                Print(drawings);

                // The first drawing listed is treated as the new one, and the last one listed as
                // the oldest below.
                BgiControl newest = drawings[0];
                newest.Title += " (renamed)";
                newest.Visible = false;
                // The changed drawing and layer are written back through lists, each of a single
                // item.
                BgiControl.EditManager(job, new List<BgiControl> { newest });
                // Takes the last layer; a drawing with no layers would throw here.
                BgiLayer layer = newest.BgiLayers[newest.BgiLayers.Count - 1];
                layer.ColorCode = 3;
                BgiControl.EditLayer(job, new List<BgiLayer> { layer });
                Console.WriteLine("renamed and hid drawing {0}; layer {1} now colour 3", newest.BgiID, layer.Name);
                Print(BgiControl.SearchDB(job));

                // The read-back comes after the edits, so it reflects the renamed, hidden drawing.
                BgiData data = manager.ReadBackGroundImage();
                Console.WriteLine("read back {0} layers, {1} entities", data.Layers.Count, data.Entities.Count);
                // --no-window may appear in any argument position.
                if (Array.IndexOf(args, "--no-window") < 0)
                {
                    Show(data);
                }

                // The delete happens only when another drawing exists, so the one just imported is
                // never the one removed.
                if (drawings.Count > 1)
                {
                    BgiControl oldest = drawings[drawings.Count - 1];
                    BgiControl.DeleteDB(job, oldest.BgiID);
                    Console.WriteLine("deleted drawing {0}", oldest.BgiID);
                    Print(BgiControl.SearchDB(job));
                    data = manager.ReadBackGroundImage();
                    Console.WriteLine("read back {0} layers, {1} entities", data.Layers.Count, data.Entities.Count);
                }
            }
            return 0;
        }

        private static void Print(List<BgiControl> drawings)
        {
            foreach (BgiControl drawing in drawings)
            {
                Console.WriteLine("drawing {0} \"{1}\" visible={2}", drawing.BgiID, drawing.Title, drawing.Visible);
                foreach (BgiLayer layer in drawing.BgiLayers)
                {
                    Console.WriteLine("  layer {0} colour={1} style={2} visible={3}", layer.Name, layer.ColorCode, layer.LineStyle, layer.Visible);
                }
            }
        }

        private static void Show(BgiData data)
        {
            using (Form form = new Form())
            {
                CadControl cad = new CadControl();
                cad.Dock = DockStyle.Fill;
                form.Text = "Background drawings";
                form.ClientSize = new System.Drawing.Size(480, 360);
                form.Controls.Add(cad);
                data.ToCadData(cad);
                // Blocks until the window is closed, and only then does the run go on.
                Application.Run(form);
            }
        }
    }
}
