using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.PnP3dTagUtil
{
  public partial class PnP3dTagFormat
  {
    static int lineGroupIdFromObjId(ObjectId id)
    {
      throw new System.NotImplementedException();
    }
  }
}
