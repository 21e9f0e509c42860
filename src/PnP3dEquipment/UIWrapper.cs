/*
 * Drives the equipment commands through static state shared by every call. initialize loads the
 * optional UI module and creates the helper. The select methods prompt for equipment or 3D solids,
 * or take the pick-first set, and check the result. They record the chosen ids in a native array
 * and set the equipment type being worked on, which later calls read from m_equipIDs and
 * m_selectedType. The remaining members forward to EquipmentHelper or to the Piping project part.
 */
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
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.PnP3dObjects;
using System.IO;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public class UIWrapper
  {
    /// <summary>
    /// Native array of the ids from the last successful selection, allocated by keepIds and freed
    /// when it is replaced; it is null until the first selection.
    /// </summary>
    public static unsafe AcDbObjectIdArray* m_equipIDs = null;

    /// <summary>
    /// Stays null when the UI module file is absent, so users of it must check first.
    /// </summary>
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
      // Repeated calls return at once because a non-null helper marks that setup is done; the
      // helper-based getters below need this call first.
      if (m_EquipmentHelper != null)
        return;
      // The equipment UI module lies beside the plug-in
      m_baseDirectory = RegUtils.GetLocalMachineVerticalEnvPath();
      string module = Path.Combine(m_baseDirectory, "PnP3dEquipmentUI.dll");
      if (File.Exists(module))
        equipmentUICommands = System.Reflection.Assembly.LoadFrom(module).GetType("Autodesk.ProcessPower.PnP3dEquipmentUI.EquipmentUICommands");
      m_EquipmentHelper = new EquipmentHelper();
    }
    public static bool selectEquipmentForModify()
    {
      ObjectId[] ids = selectEquipment("\nSelect equipment to modify:");
      if (ids == null)
        return false;
      // Only the first id is used, since selectEquipment accepts exactly one.
      m_selectedType = retrieveFromInstance(ids[0]);
      if (m_selectedType == null)
      {
        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nThe equipment has no equipment data.\n");
        return false;
      }
      // The ids are kept only once the equipment data has been found.
      keepIds(ids);
      return true;
    }
    public static bool selectEquipmentForConvert(bool cli)
    {
      Document doc = Application.DocumentManager.MdiActiveDocument;
      ObjectId[] ids = selectSolids("\nSelect 3D objects to convert to equipment:");
      if (ids == null)
        return false;
      // The ids are stored before the tag prompt, so they stay stored even if the tag is
      // cancelled.
      keepIds(ids);
      m_selectedType = new EquipmentType();
      m_selectedType.GUID = Guid.NewGuid().ToString();
      m_selectedType.Type = "I";
      m_selectedType.PartProperties.Add(new PropertyInfo("Tag", "", "", "Tag"));
      if (!cli)
        return true;
      PromptResult tag = doc.Editor.GetString("\nEnter equipment tag:");
      if (tag.Status != PromptStatus.OK)
        return false;
      m_selectedType.EquipmentTag = tag.StringResult;
      // CLI path: the solids become one equipment object, its tag is set, and the type data is
      // saved against its block, whose id goes in as the old-id stub.
      Equipment eq = Equipment.FromObjects(doc.Database, ids);
      eq.Tag = tag.StringResult;
      saveBlob(m_selectedType, new AcDbObjectId { m_stub = eq.BlockId.OldIdPtr.ToInt64() });
      doc.Editor.WriteMessage("\nEquipment {0} created from {1} object(s).\n", eq.Tag, ids.Length);
      return true;
    }
    public static bool selectEquipmentForAttach()
    {
      ObjectId[] ids = selectEquipment("\nSelect equipment to attach objects to:");
      if (ids == null)
        return false;
      ObjectId[] objs = selectSolids("\nSelect 3D objects to attach:");
      if (objs == null)
        return false;
      Equipment eq = (Equipment)ids[0].GetObject();
      foreach (ObjectId id in objs)
        eq.Attach(id);
      keepIds(ids);
      // The type is read again after attaching, and it can be null if the equipment holds no data.
      m_selectedType = retrieveFromInstance(ids[0]);
      Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n{0} object(s) attached to {1}.\n", objs.Length, eq.Tag);
      return true;
    }
    public static bool selectEquipmentForDetach()
    {
      ObjectId[] ids = selectEquipment("\nSelect equipment to detach objects from:");
      if (ids == null)
        return false;
      Equipment eq = (Equipment)ids[0].GetObject();
      ObjectId[] objs = eq.AttachedObjects;
      // Every attached object is detached, and the count reported is the number attached
      // beforehand.
      foreach (ObjectId id in objs)
        eq.Detach(id);
      keepIds(ids);
      m_selectedType = retrieveFromInstance(ids[0]);
      Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n{0} object(s) detached from {1}.\n", objs.Length, eq.Tag);
      return true;
    }

    // The pick-first selection (taken once) when there is one, else the objects picked now; null when nothing is
    static ObjectId[] select(string prompt)
    {
      Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
      PromptSelectionResult res = ed.SelectImplied();
      // When a pick-first set exists it is cleared after use, so a later prompt in the same
      // command asks the user again.
      if (res.Status == PromptStatus.OK)
        clearPickFirstSet();
      else
        res = ed.GetSelection(prompt);
      if (res.Status == PromptStatus.OK)
        return res.Value.GetObjectIds();
      ed.WriteMessage("\nNothing selected.\n");
      return null;
    }
    static ObjectId[] selectEquipment(string prompt)
    {
      ObjectId[] ids = select(prompt);
      // Null passes through; otherwise exactly one id that opens as Equipment is needed, so
      // picking two equipment objects is refused.
      if (ids == null || (ids.Length == 1 && ids[0].GetObject() is Equipment))
        return ids;
      Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nSelect one equipment.\n");
      return null;
    }
    static ObjectId[] selectSolids(string prompt)
    {
      ObjectId[] ids = select(prompt);
      // Every picked object must be a Solid3d, and one other object rejects the whole set.
      if (ids == null || Array.TrueForAll(ids, id => id.GetObject() is Solid3d))
        return ids;
      Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nOnly 3D solids can be used.\n");
      return null;
    }
    static unsafe void keepIds(ObjectId[] ids)
    {
      // The previous array and its id buffer are freed first, so only one native array is owned at
      // a time.
      if (m_equipIDs != null)
      {
        Module1.delete(m_equipIDs->m_ids);
        Module1.delete(m_equipIDs);
      }
      m_equipIDs = (AcDbObjectIdArray*)Module1.@new((ulong)sizeof(AcDbObjectIdArray));
      // The buffer holds one AcDbObjectId per id: three ids give 3 * sizeof(AcDbObjectId) bytes.
      m_equipIDs->m_ids = (AcDbObjectId*)Module1.@new((ulong)(sizeof(AcDbObjectId) * ids.Length));
      m_equipIDs->m_length = ids.Length;
      for (int i = 0; i < ids.Length; i++)
        m_equipIDs->m_ids[i].m_stub = ids[i].OldIdPtr.ToInt64();
    }
    
    public static DataLinksManager GetDataLinksManager()
    {
      // This getter and GetProjectDirectory both read the Piping project part of the plant
      // application.
      return PlantApplication.ProjectPart("Piping").DataLinksManager;
    }

    /// <summary>
    /// This and the other helper-based calls need initialize to have run, because m_EquipmentHelper
    /// is null before it.
    /// </summary>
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
      // Passing null for both arguments clears the pick-first selection.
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
