// Stand-in for Plant 3D's equipment UI module (PnP3dEquipmentUI.dll, found beside the plug-in): the
// create, modify and convert dialogs and command-line forms that the plug-in's equipment commands
// open by name through UIWrapper.equipmentUICommands. Each form says on the command line which form
// it opened and for which selection (UIWrapper's public state); the modify dialog asks a new tag and
// saves it on the equipment, as the real dialog saves its changes. Plain stand-in, not Plant 3D.
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.PnP3dEquipment;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dEquipmentUI
{
  public static class EquipmentUICommands
  {
    public static void eqCreateUI() => Open("Create Equipment dialog", false);
    public static void eqConvertUI() => Open("Convert to Equipment dialog", true);
    public static void eqCreateModifyCLI() => Open("-PLANTEQUIPMENT form", false);
    public static void eqCreateCLI() => Open("-PLANTEQUIPMENTCREATE form", false);
    public static void eqModifyCLI() => Open("-PLANTEQUIPMENTMODIFY form", false);

    public static void eqModifyUI()
    {
      Equipment eq = (Equipment)Open("Modify Equipment dialog", true)[0].GetObject();
      PromptResult r = Ed.GetString("\nTag <" + eq.Tag + ">:");
      if (r.Status != PromptStatus.OK) return;
      UIWrapper.m_selectedType.EquipmentTag = eq.Tag = r.StringResult;
      UIWrapper.saveBlob(UIWrapper.m_selectedType, new AcDbObjectId { m_stub = eq.BlockId.OldIdPtr.ToInt64() });
    }

    static Editor Ed => Application.DocumentManager.MdiActiveDocument.Editor;

    /// <summary>Reports the form (with the selected objects and type when it works on a selection); returns the selection.</summary>
    static unsafe ObjectId[] Open(string form, bool onSelection)
    {
      ObjectId[] ids = new ObjectId[onSelection && UIWrapper.m_equipIDs != null ? UIWrapper.m_equipIDs->m_length : 0];
      for (int i = 0; i < ids.Length; i++) ids[i] = new ObjectId(new System.IntPtr(UIWrapper.m_equipIDs->m_ids[i].m_stub));
      Ed.WriteMessage("\n{0} opened", form);
      if (onSelection)
        Ed.WriteMessage(" for {0} (type {1}, tag \"{2}\")", string.Join(" ", ids), UIWrapper.m_selectedType.Type, UIWrapper.m_selectedType.EquipmentTag);
      Ed.WriteMessage(".\n");
      return ids;
    }
  }
}
