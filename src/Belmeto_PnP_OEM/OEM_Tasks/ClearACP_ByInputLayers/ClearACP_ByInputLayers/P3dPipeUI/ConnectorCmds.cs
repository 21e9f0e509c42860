using System;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.P3D2ACP
{
    class ConnectorCmds : IDisposable
    {
        public void run()
        {
            throw new NotImplementedException();
        }

        public virtual void Dispose()
        {
        }
    }
} // namespace Autodesk.ProcessPower.P3D2ACP
