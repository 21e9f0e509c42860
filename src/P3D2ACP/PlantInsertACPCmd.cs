/*
 * Implements a command that adds an Autodesk connection point at an unconnected port of a picked
 * Plant 3D part and copies the port's properties onto it. Property names and values are translated
 * through ACP2P3DMapping, whose tables are loaded from the mapping XML when first constructed. The
 * finished point is added to the part's database.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.P3D2ACP
{
    class PlantInsertACPCmd:ConnectorCmds,IDisposable
    {
        // Summary:
        //      constructor
        public PlantInsertACPCmd()
        {
        } // constructor

        // Summary:
        //      add an ACP at an open port of the selected Plant 3D part, carrying the port's properties
        protected override void run(Editor ed)
        {
            PlantPortPart part = SelectObject<PlantPortPart>(ed, "\nSelect a Plant 3D part:", "\nThe object is not a Plant 3D part.\n");
            if (part == null)
                return;
            List<PartPort> ports = part.GetPorts().FindAll(p => !p.IsConnected);
            if (ports.Count == 0)
            {
                ed.WriteMessage("\nThe part has no open port.\n");
                return;
            }
            PartPort port = ports[0];
            // A single open port is used without prompting. Otherwise the user picks a port by
            // name, and Find takes the first port carrying the chosen name.
            if (ports.Count > 1)
            {
                PromptResult res = ed.GetKeywords("\nSelect an open port", ports.ConvertAll(p => p.Name).ToArray());
                if (res.Status != PromptStatus.OK)
                    return;
                port = ports.Find(p => p.Name == res.StringResult);
            }
            AdskConnectionPoint acp = new AdskConnectionPoint(port.Position, port.Direction);
            ACP2P3DMapping mapping = new ACP2P3DMapping();
            // Each Plant 3D name is turned into its ACP name. GetACPValue then maps that name back
            // to a Plant 3D name, reads the port's value under it and passes the value through the
            // same table. A name or value with no table entry passes through unchanged.
            foreach (string p3dName in port.Properties.Keys)
            {
                string acpName = mapping.GetACPPropValue(p3dName);
                acp.SetProperty(acpName, mapping.GetACPValue(acpName, port.Properties));
            }
            part.Database.Add(acp);
            ed.WriteMessage("\nConnection point {0} added at port {1}.\n", acp.ObjectId, port.Name);
        } // method

        private void ReleaseResources()
        {
        }

         #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            	ReleaseResources();
			}
	    }
	    public sealed override void Dispose()
		{
  		    this.Dispose(true);
		    // take this object off the finalization(Queue) to prevent finalization
		    //   code for this object from executing a second time
          	GC.SuppressFinalize(this);
		}
        #endregion

    }
} // namespace Autodesk.ProcessPower.P3D2ACP
