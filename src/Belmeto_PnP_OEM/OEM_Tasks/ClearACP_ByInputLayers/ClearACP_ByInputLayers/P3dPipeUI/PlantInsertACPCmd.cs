using System;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.P3D2ACP
{
    class PlantInsertACPCmd:ConnectorCmds,IDisposable
    {
        // Summary:
        //      constructor
        public PlantInsertACPCmd()
        {
        } // constructor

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
