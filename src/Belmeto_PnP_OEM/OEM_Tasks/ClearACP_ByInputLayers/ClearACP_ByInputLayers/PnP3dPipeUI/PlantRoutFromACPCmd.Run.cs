using System;

namespace Autodesk.ProcessPower.P3D2ACP
{
    partial class PlantRouteFromACPCmd
    {
        public void run()
        {
            throw new NotImplementedException();
        }

        private unsafe bool CreateTempContinueCapSymbol(AcDbObjectId* symbolId)
        {
            throw new NotImplementedException();
        }

        private unsafe bool CreateTempContinueCapPart(AcDbObjectId* symbolId, AcDbObjectId* assetId, int* rowId)
        {
            throw new NotImplementedException();
        }
    }
}
