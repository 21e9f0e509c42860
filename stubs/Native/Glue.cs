// Stand-in for the module's C++/CLI glue classes (the "…Mgd" statics and globals) that the C# code
// calls with native pointers. Each reads or writes the native stand-in structs. Not Autodesk's code.
using System;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
  internal static class AcPp3dPipeWrapperMgd
  {
    internal static unsafe void SetPartSizeProperties(AcPp3dPipeWrapper* p, AcPp3dPartSizeProperties* props) { p->m_props = props; }
    internal static unsafe void SetAsymmetric(AcPp3dPipeWrapper* p, bool v) { p->m_asymmetric = v; }
    internal static unsafe bool GetAsymmetric(AcPp3dPipeWrapper* p) => p->m_asymmetric;
    internal static unsafe double GetMaxLength(AcPp3dPipeWrapper* p) => p->m_maxLength;
    internal static unsafe double GetMinLength(AcPp3dPipeWrapper* p) => p->m_minLength;
    internal static unsafe void SetStartLength(AcPp3dPipeWrapper* p, double v) { p->m_startLength = v; }
    internal static unsafe void SetUseStartLength(AcPp3dPipeWrapper* p, bool v) { p->m_useStartLength = v; }
    internal static unsafe void SetEndLength(AcPp3dPipeWrapper* p, double v) { p->m_endLength = v; }
    internal static unsafe void SetUseEndLength(AcPp3dPipeWrapper* p, bool v) { p->m_useEndLength = v; }
    internal static unsafe void SetKeepExactLength(AcPp3dPipeWrapper* p, bool v) { p->m_keepExactLength = v; }
    internal static unsafe bool GetKeepExactLength(AcPp3dPipeWrapper* p) => p->m_keepExactLength;
    internal static unsafe void ClearPoints(AcPp3dPipeWrapper* p) { p->m_pointCount = 0; }
    internal static unsafe void Reverse(AcPp3dPipeWrapper* p) { p->m_reversed = !p->m_reversed; }
  }

  internal static class AcPp3dElbowWrapperMgd
  {
    internal static unsafe void SetAsymmetric(AcPp3dElbowWrapper* p, bool v) { p->m_asymmetric = v; }
    internal static unsafe bool GetAsymmetric(AcPp3dElbowWrapper* p) => p->m_asymmetric;
    internal static unsafe void Reverse(AcPp3dElbowWrapper* p) { p->m_reversed = !p->m_reversed; }
  }

  internal static class AcPp3dCutbackElbowMgd
  {
    internal static unsafe double GetAngle(AcPp3dCutbackElbow* p) => p->m_angle;
    internal static unsafe double GetOuterDiameter(AcPp3dCutbackElbow* p) => p->m_outerDiameter;

    /// <summary>A new elbow of the cutback's angle and radius; null when there is no cutback (the spec could not make it).</summary>
    internal static unsafe AcPp3dElbowWrapper* CreateElbow(AcPp3dCutbackElbow* p)
    {
      if (p == null) return null;
      AcPp3dElbowWrapper* e = (AcPp3dElbowWrapper*)Module1.@new((ulong)sizeof(AcPp3dElbowWrapper));
      e->m_props = p->m_props;
      e->m_angle = p->m_angle;
      e->m_radius = p->m_radius;
      return e;
    }
  }
}

namespace Autodesk.ProcessPower.PnP3dPipeSupport
{
  internal static class pnp3dsupportUIGlobals
  {
    static unsafe char* s_isoSKey;
    /// <summary>The name of the part property that holds a support's type word.</summary>
    internal static unsafe char* get_partpropertyname_IsoSKey() => s_isoSKey != null ? s_isoSKey : (s_isoSKey = Module1.NewWideString("IsoSKey"));
  }
}

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  internal static class EdUIWrappers
  {
    /// <summary>acedSSSetFirst: sets the pick-first selection; (null, null) clears it. Returns RTNORM.</summary>
    internal static unsafe int acedSSSetFirst(long* pset, long* unused)
    {
      // Unlike ObjectARX acedSSSetFirst, both arguments are ignored here. The pick-first selection
      // is always cleared, never set, and RTNORM is returned even without an active document.
      Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument?.Editor.SetImpliedSelection(null);
      return 5100;
    }
  }
}

namespace Autodesk.ProcessPower.PnP3dPlaceholderUtil
{
  public partial class PlaceholderType
  {
    static unsafe AcPpDataLinksManager* s_dlm;

    /// <summary>The native data links manager of the current project's Piping part (null without a project).
    /// One native manager is kept; it is re-bound when the project changes.</summary>
    static unsafe AcPpDataLinksManager* getDataLinkManager()
    {
      var part = Autodesk.ProcessPower.PlantInstance.PlantApplication.ProjectPart("Piping");
      if (part == null) return null;
      if (s_dlm == null) s_dlm = (AcPpDataLinksManager*)Module1.@new((ulong)sizeof(AcPpDataLinksManager));
      else if (System.Runtime.InteropServices.GCHandle.FromIntPtr(s_dlm->m_peer).Target == part.DataLinksManager) return s_dlm;
      else System.Runtime.InteropServices.GCHandle.FromIntPtr(s_dlm->m_peer).Free();
      s_dlm->m_peer = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(part.DataLinksManager));
      return s_dlm;
    }
  }
}

namespace Autodesk.ProcessPower.PnP3dTagUtil
{
  public partial class PnP3dTagFormat
  {
    static unsafe void* NativeNew(int size) => Module1.@new((ulong)size);
    static unsafe AcString* ConstructAcString(AcString* mem, char* s) => Module1.AcStringAssign(mem, s);
    static unsafe void NativeDelete(void* p) => Module1.delete(p);
  }
}

namespace Autodesk.ProcessPower.PnP3dSpecUI
{
  public sealed partial class PnP3dSpecCheckUpdateUtilMgd
  {
    static unsafe sbyte* s_currentSpec;

    /// <summary>The routing's current spec (the Piping part's "CurrentSpec" setting, else the project's) as a narrow string.</summary>
    static unsafe sbyte* AcPp3dGetCurrentSpec()
    {
      var part = Autodesk.ProcessPower.PlantInstance.PlantApplication.ProjectPart("Piping");
      string spec = part != null && (part.Settings.TryGetValue("CurrentSpec", out string s) || part.OwnerPlantProject.Settings.TryGetValue("CurrentSpec", out s)) ? s : string.Empty;
      Module1.delete(s_currentSpec);
      s_currentSpec = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(spec).ToPointer();
      return s_currentSpec;
    }

    /// <summary>1 when typed input is waiting on the command line.</summary>
    static int acedIsInputPending() =>
      Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument?.Editor.IsInputPending == true ? 1 : 0;
  }

  public partial class PnP3dInsertPartsWhileRouting
  {
    static bool IsPipeRoutingCommandActive() => Autodesk.ProcessPower.PnP3dObjects.PipeRouting.IsActive;
  }
}

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  internal static class AcPp3dEquipmentNozzleMoveCmdMgd
  {
    /// <summary>Drags the nozzle: asks the focused parameter's new value on the command line and keeps it in the command.</summary>
    internal static unsafe AcEdJig.DragStatus Jig(AcPp3dEquipmentNozzleMoveCmd* cmd, int portIndex, string focusedParameter)
    {
      var r = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor
        .GetDistance("\nSpecify " + focusedParameter + " of nozzle " + portIndex + ":");
      cmd->m_portIndex = portIndex;
      if (r.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK) cmd->m_value = r.Value;
      return r.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK ? AcEdJig.DragStatus.Normal
        : r.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.None ? AcEdJig.DragStatus.Null : AcEdJig.DragStatus.Cancel;
    }
  }
}
