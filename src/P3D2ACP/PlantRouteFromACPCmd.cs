using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;

using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.PnP3dObjectsWrapper;

namespace Autodesk.ProcessPower.P3D2ACP
{
    partial class PlantRouteFromACPCmd : IDisposable
    {
        private Point3d m_connectorPosition;
        private Vector3d m_connectorDirection;
        private Dictionary<string, string> m_AcpProps;

        //summary
        //		constructor
        public PlantRouteFromACPCmd()
        {
        } // constructor

        /// <summary>
        /// Step 2 uses the symbolId that step 1 loaded. If the symbol fails to load, this returns
        /// false and no part is created. Otherwise the result is whatever part creation returns.
        /// </summary>
        private unsafe bool CreateTempContinueCap( AcDbObjectId* symbolId, AcDbObjectId* assetId, int* rowId )
        {
                    // create a continue arrow piping component
		    // 1. load the symbol
            if (!CreateTempContinueCapSymbol(symbolId) )
                return false;

		    // 2.  create a part from the loaded symbol
            return CreateTempContinueCapPart(symbolId, assetId, rowId);
   		} // method

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
	    }
	    public void Dispose()
		{
  		    // Passing true marks an explicit call from user code, so derived overrides may also
  		    // release managed state.
  		    this.Dispose(true);
		    // take this object off the finalization(Queue) to prevent finalization
		    //   code for this object from executing a second time
          	GC.SuppressFinalize(this);
		}
        #endregion
    }
} // namespace Autodesk.ProcessPower.P3D2ACP
