/*
 * Stores and finds equipment data. An EquipmentType is serialized as binary data named
 * "EquipmentType" on the equipment's block, and its values go to and come back from a
 * "PnP3dEquipment" section of the user configuration, one subsection per equipment GUID. Reading
 * never creates that section, while writing creates it when missing. The class also opens the
 * project's nozzle catalogue.
 */
using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public class EquipmentHelper
  {
    // The EquipmentType is kept in binary form on the equipment's block.
    public static bool saveBlob(EquipmentType eqt, AcDbObjectId blockID)
    {
      // The block id arrives as a raw m_stub, and a block that cannot be opened makes the save
      // return false.
      DBObject block = new ObjectId(new IntPtr(blockID.m_stub)).GetObject();
      if (block == null)
        return false;
      using (MemoryStream ms = new MemoryStream())
      {
        eqt.ToBinaryStream(ms);
        ObjectBinaryData.Write(block, "EquipmentType", ms.ToArray());
      }
      return true;
    }
    public static EquipmentType getBlob(AcDbObjectId equipID, AcDbObjectId blockID)
    {
      DBObject block = new ObjectId(new IntPtr(blockID.m_stub)).GetObject();
      // The result is null when the block is missing or holds no "EquipmentType" data, so callers
      // get null rather than an empty type.
      byte[] data = block == null ? null : ObjectBinaryData.Read(block, "EquipmentType");
      if (data == null)
        return null;
      return EquipmentType.FromBinaryStream(new MemoryStream(data));
    }
    // The project's nozzle catalogue: "Nozzles.pspc" in its spec sheets folder
    public PartsRepository.PartsRepository NozzleRepository
    {
      get
      {
        PipingProject pip = PlantApplication.ProjectPart("Piping") as PipingProject;
        string fileName = pip == null ? null : Path.Combine(pip.SpecSheetsDirectory, "Nozzles.pspc");
        // File.Exists is false for a null path, so a project with no Piping part also gives null.
        return File.Exists(fileName) ? PartsRepository.PartsRepository.Open(fileName) : null;
      }
    }
    public EquipmentType RetrieveEquipmentFromInstance(ObjectId equipID)
    {
      Equipment eq = equipID.GetObject() as Equipment;
      // Only Equipment objects carry the block to read, and any other object gives null.
      if (eq == null)
        return null;
      return getBlob(new AcDbObjectId { m_stub = equipID.OldIdPtr.ToInt64() }, new AcDbObjectId { m_stub = eq.BlockId.OldIdPtr.ToInt64() });
    }
    public IConfigurationSection GetConfigurationSection(bool createIfNeeded)
    {
      IConfigurationSection profile = Application.UserConfigurationManager;
      return createIfNeeded ? profile.CreateSubsection("PnP3dEquipment") : profile.OpenSubsection("PnP3dEquipment");
    }
    public string EquipmentTemplateFolder
    {
      get { return GetConfigurationSection(false)?.ReadProperty("EquipmentTemplateFolder", null) as string; }
      set { GetConfigurationSection(true).WriteProperty("EquipmentTemplateFolder", value); }
    }
    public void SaveToRegistry(EquipmentType eqt)
    {
      eqt.ToRegistry(GetConfigurationSection(true));
    }
    // Reads what ToRegistry wrote back into the equipment's items of the same place and name
    public void LoadFromRegistry(EquipmentType eqt)
    {
      IConfigurationSection et = GetConfigurationSection(false)?.OpenSubsection(eqt.GUID);
      if (et == null)
        return;
      eqt.LengthUnit = (string)et.ReadProperty("LengthUnit", eqt.LengthUnit);
      ReadValues(et.OpenSubsection("Properties"), eqt.PartProperties);
      ReadValues(et.OpenSubsection("Parameters"), eqt.Parameters);
      IConfigurationSection cl = et.OpenSubsection("Categories");
      // The loop walks only as far as both the stored Count and the current list allow. With 3
      // stored and 2 current categories, j runs 0 and 1.
      for (int j = 0; j < Convert.ToInt32(cl.ReadProperty("Count", 0)) && j < eqt.Categories.Count; j++)
      {
        IConfigurationSection p = cl.OpenSubsection(j.ToString());
        // A stored entry is applied only when its saved name matches the item at the same index,
        // so renamed or reordered items keep their current values.
        if (eqt.Categories[j].Name == (string)p.ReadProperty("__Name__", null))
          ReadValues(p, eqt.Categories[j].Parameters);
      }
      cl = et.OpenSubsection("Nozzles");
      for (int j = 0; j < Convert.ToInt32(cl.ReadProperty("Count", 0)) && j < eqt.Nozzles.Count; j++)
      {
        IConfigurationSection p = cl.OpenSubsection(j.ToString());
        if (eqt.Nozzles[j].Name == (string)p.ReadProperty("__Name__", null))
        {
          ReadValues(p.OpenSubsection("Parameters"), eqt.Nozzles[j].Parameters);
          ReadValues(p.OpenSubsection("Properties"), eqt.Nozzles[j].PortProperties);
        }
      }
    }
    static void ReadValues(IConfigurationSection sec, System.Collections.Generic.IEnumerable<PropertyInfo> items)
    {
      foreach (PropertyInfo pi in items)
      {
        // Only names present in the section are overwritten, with the current value passed as the
        // read default.
        if (sec.ContainsProperty(pi.Name))
          pi.Value = (string)sec.ReadProperty(pi.Name, pi.Value);
      }
    }
  }
}
