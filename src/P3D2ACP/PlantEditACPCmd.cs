/*
 * Implements a command that prints every property of a picked Autodesk connection point and then
 * rewrites one of them. Selection and prompting come from the ConnectorCmds base, which also
 * declares the Dispose being overridden. run stops quietly at each cancelled prompt and turns away
 * a property name that is not already a key of the point's properties.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.P3D2ACP
{
    class PlantEditACPCmd:ConnectorCmds,IDisposable
    {
        // Summary:
        //      constructor
        public PlantEditACPCmd()
        {
        } // constructor

        // Summary:
        //      list the properties of the selected ACP and change one of them
        protected override void run(Editor ed)
        {
            AdskConnectionPoint acp = SelectObject<AdskConnectionPoint>(ed, "\nSelect an Autodesk connection point:", "\nThe object is not an Autodesk connection point.\n");
            if (acp == null)
                return;
            Dictionary<string, string> props = acp.Properties;
            foreach (KeyValuePair<string, string> prop in props)
                ed.WriteMessage("  {0} = {1}\n", prop.Key, prop.Value);
            PromptResult name = ed.GetString("\nProperty to change:");
            if (name.Status != PromptStatus.OK)
                return;
            // Only existing keys may be changed, so SetProperty is never reached with a name the
            // point did not list.
            if (!props.ContainsKey(name.StringResult))
            {
                ed.WriteMessage("\nThe connection point has no property {0}.\n", name.StringResult);
                return;
            }
            PromptResult value = ed.GetString("\nNew value for " + name.StringResult + ":");
            if (value.Status == PromptStatus.OK)
                acp.SetProperty(name.StringResult, value.StringResult);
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
	    /// <summary>
	    /// Sealed override of the base Dispose. It routes into Dispose(true), so the cleanup on the
	    /// disposing path runs.
	    /// </summary>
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
