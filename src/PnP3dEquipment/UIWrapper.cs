using System;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public class UIWrapper
  {
    public static unsafe AcDbObjectIdArray* m_equipIDs = null;

    public static Type equipmentUICommands = null;

    public static EquipmentType m_selectedType;
    public static NozzleInfo m_selectedNozzle;

    public static String m_baseDirectory = null;
    public static String m_snapshotBlock = null;
    public static double m_snapshotBlockScale = 1.0;
    public static int m_currentPortIndex = -1;

    // True if we're in a context menu call
    public static bool m_contextMenuCall = false;
    
    public static EquipmentHelper m_EquipmentHelper = null;

    public static void initialize()
    {
      throw new NotImplementedException();
    }
    public static bool selectEquipmentForModify()
    {
      throw new NotImplementedException();
    }
    public static bool selectEquipmentForConvert(bool cli)
    {
      throw new NotImplementedException();
    }
    public static bool selectEquipmentForAttach()
    {
      throw new NotImplementedException();
    }
    public static bool selectEquipmentForDetach()
    {
      throw new NotImplementedException();
    }
    
    public static DataLinksManager GetDataLinksManager()
    {
      return PlantApplication.ProjectPart("Piping").DataLinksManager;
    }

    public static PartsRepository.PartsRepository GetRepository() { return m_EquipmentHelper.NozzleRepository; }
    public static string GetProjectDirectory()
    {
      return PlantApplication.ProjectPart("Piping").ProjectDirectory;
    }
    public static String GetBaseDirectory() { return m_baseDirectory; }
    public static bool saveBlob(EquipmentType eqt, AcDbObjectId blockID)
    {
      return EquipmentHelper.saveBlob(eqt, blockID);
    }

    public static EquipmentType getBlob(AcDbObjectId equipID, AcDbObjectId blockID) 
    {
      return EquipmentHelper.getBlob(equipID, blockID);
    }
    public static bool IsContextMenuCall { get { return m_contextMenuCall; } set { m_contextMenuCall = value; } }
    public static EquipmentType retrieveFromInstance(ObjectId equipID)
    {
      return m_EquipmentHelper.RetrieveEquipmentFromInstance(equipID);
    }
    
    public static unsafe void clearPickFirstSet()
    {
      EdUIWrappers.acedSSSetFirst(null, null);
    }

    public static IConfigurationSection GetConfigurationSection(bool createIfNeeded)
    {
      return m_EquipmentHelper.GetConfigurationSection(createIfNeeded);
    }
    public static string GetSnapshotDirectory()
    {
      return m_EquipmentHelper.EquipmentTemplateFolder;
    }

    public static void SetSnapshotDirectory(string path)
    {
      m_EquipmentHelper.EquipmentTemplateFolder = path;
    }

    public static void SaveSettings(EquipmentType eqt)
    {
      m_EquipmentHelper.SaveToRegistry(eqt);
    }
    public static void RetrieveSettings(EquipmentType eqt)
    {
      m_EquipmentHelper.LoadFromRegistry(eqt);
    }
  }
}
