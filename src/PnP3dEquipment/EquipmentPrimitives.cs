using System.Collections.Generic;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public class EquipmentPrimitives : Dictionary<string, CategoryInfo>
  {
    private static EquipmentPrimitives s_Primitives = null;
    private EquipmentPrimitives() { } 
    public static EquipmentPrimitives GetPrimitives()
    {
      throw new System.NotImplementedException();
    }
  }
}
