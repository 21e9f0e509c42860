using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PlantInstance;

namespace Autodesk.ProcessPower.PnP3dTagUtil
{
  public partial class PnP3dTagFormat
  {
    // Returns the row id of the part's line group (its "LineGroupId" value), else -1
    static int lineGroupIdFromObjId(ObjectId id)
    {
      DataLinksManager linksManager = PlantApplication.ProjectPart("Piping")?.DataLinksManager;
      int lineGroupId;
      // A null manager, or a LineGroupId value that is not an integer, both give -1.
      if (null == linksManager || !int.TryParse(linksManager.GetProperty(id, "LineGroupId"), out lineGroupId))
        return -1;
      return lineGroupId;
    }
  }
}
