using System;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnPCommonDbx;
using PartSizeProperties = Autodesk.ProcessPower.PnP3dObjects.PartSizeProperties;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
    public partial class NozzleInfo
    {
        public void InitParameterList(bool bFabricated, bool bInteractive, string location)
        {
            throw new NotImplementedException();
        }

        public void InitPropertyList(DataLinksManager dlm, bool bFabricated)
        {
            throw new NotImplementedException();
        }

        protected static FormatField[] RetrieveNozzleTagFields(DataLinksManager dlm, PpObjectId id, string tag)
        {
            throw new NotImplementedException();
        }

        public PartSizeProperties MakePart(Part mgdPart, DataLinksManager dlm, string geomName, string fileName, int portCount, double partScale, Units linearUnit)
        {
            throw new NotImplementedException();
        }
    }
}
