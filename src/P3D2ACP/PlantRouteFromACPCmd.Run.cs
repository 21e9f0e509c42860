/*
 * Routes a pipe from an Autodesk connection point. A temporary cap part is placed at the point's
 * position and direction, routing starts at the cap's port, and the cap is erased afterwards. run
 * stores the point's data in fields that CreateTempContinueCapPart reads. Ids pass as
 * AcDbObjectId, whose m_stub holds an ObjectId's OldIdPtr as a 64-bit integer.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.P3D2ACP
{
    partial class PlantRouteFromACPCmd
    {
        private const string ContinueCapSymbolName = "ACPContinueCap";

        // summary
        //		route a pipe from the selected ACP, starting at a temporary continue cap
        public unsafe void run()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            AdskConnectionPoint acp = ConnectorCmds.SelectObject<AdskConnectionPoint>(ed, "\nSelect an Autodesk connection point:", "\nThe object is not an Autodesk connection point.\n");
            if (acp == null)
                return;
            // These fields are kept for the cap that is built next, and a cancelled selection
            // returns above before they change.
            m_connectorPosition = acp.Position;
            m_connectorDirection = acp.Direction;
            m_AcpProps = acp.Properties;

            AcDbObjectId symbolId, assetId;
            int rowId;
            // The symbol, cap and row ids are filled through pointers. On failure nothing has been
            // routed and the command simply ends.
            if (!CreateTempContinueCap(&symbolId, &assetId, &rowId))
                return;
            PlantPortPart cap = (PlantPortPart)new ObjectId(new IntPtr(assetId.m_stub)).GetObject();
            try
            {
                // A cap made as in CreateTempContinueCapPart has one port, "S1", at the point's
                // position and direction, so index 0 is that port.
                PartPort port = cap.GetPorts()[0];
                PipeRouting.Run(port, port.Properties);
            }
            finally
            {
                // This sits in finally so the temporary cap is removed from the drawing whether
                // routing ends normally or throws.
                cap.Erase();
            }
        } // method

        // summary
        //		the continue cap symbol of the drawing's block table, added when missing
        private unsafe bool CreateTempContinueCapSymbol(AcDbObjectId* symbolId)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            BlockTableRecord symbol = db.FindBlock(ContinueCapSymbolName);
            if (symbol == null)
            {
                symbol = new BlockTableRecord();
                symbol.Name = ContinueCapSymbolName;
                db.Add(symbol);
            }
            symbolId->m_stub = symbol.ObjectId.OldIdPtr.ToInt64();
            return true;
        } // method

        // summary
        //		a cap part drawn with the symbol at the ACP, its port carrying the ACP's properties
        //		under Plant 3D names and values, and its data row
        private unsafe bool CreateTempContinueCapPart(AcDbObjectId* symbolId, AcDbObjectId* assetId, int* rowId)
        {
            // Without a project or its Piping part, the ?. yields null and no cap is made.
            DataLinksManager dlm = PlantApplication.ProjectPart("Piping")?.DataLinksManager;
            if (dlm == null)
                return false;
            ACP2P3DMapping mapping = new ACP2P3DMapping();
            Dictionary<string, string> props = new Dictionary<string, string>();
            foreach (string acpName in m_AcpProps.Keys)
            {
                // Each ACP name is turned into its Plant 3D name and value. Two ACP names that map
                // to one Plant 3D name leave the later one's value.
                string p3dName = mapping.GetP3DPropValue(acpName);
                props[p3dName] = mapping.GetP3DValue(p3dName, m_AcpProps);
            }
            PlantPortPart cap = new PlantPortPart();
            cap.BlockId = new ObjectId(new IntPtr(symbolId->m_stub));
            cap.AddPort("S1", m_connectorPosition, m_connectorDirection, props);
            assetId->m_stub = Application.DocumentManager.MdiActiveDocument.Database.Add(cap).OldIdPtr.ToInt64();
            *rowId = dlm.AddRow("ContinueCap", cap.ObjectId);
            return true;
        } // method
    }
}
