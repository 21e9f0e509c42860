using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public class EquipmentHelper
  {
    public static bool saveBlob(EquipmentType eqt, AcDbObjectId blockID)
    {
      throw new NotImplementedException();
    }
    public static EquipmentType getBlob(AcDbObjectId equipID, AcDbObjectId blockID)
    {
      throw new NotImplementedException();
    }
    public PartsRepository.PartsRepository NozzleRepository
    {
      get { throw new NotImplementedException(); }
    }
    public EquipmentType RetrieveEquipmentFromInstance(ObjectId equipID)
    {
      throw new NotImplementedException();
    }
    public IConfigurationSection GetConfigurationSection(bool createIfNeeded)
    {
      throw new NotImplementedException();
    }
    public string EquipmentTemplateFolder
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }
    public void SaveToRegistry(EquipmentType eqt)
    {
      throw new NotImplementedException();
    }
    public void LoadFromRegistry(EquipmentType eqt)
    {
      throw new NotImplementedException();
    }
  }
}
