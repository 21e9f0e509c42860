/*
 * Native-bridge helpers for spec checking. They read the current spec and the editor's input state
 * and test whether a drawing is linked to the Piping project. They also convert native object ids
 * and group per-part check results by part family, spec name and description. Each result item
 * owns a shared pointer to its spec part until it is disposed.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PnPDataLinks;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Interop;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.Validation.PnIDValidator;
using Autodesk.AutoCAD.ApplicationServices;
using ObjectIDList = System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.ObjectId>;

namespace Autodesk.ProcessPower.PnP3dSpecUI
{
  /// <summary>
  /// Holds one part's result: its object id, a shared pointer to its spec part and an untyped
  /// native pointer to the new value; disposing releases only the shared pointer.
  /// </summary>
  public class PnP3dSpecCheckValueItem : IDisposable
  {
    AcPp3dSpecPartMgdSharedPtr m_3dSpecPartPointer;
    ObjectId m_partObjectId;
    unsafe void* m_partNewValue;
    internal unsafe PnP3dSpecCheckValueItem(ObjectId id, AcPp3dSpecPartMgdSharedPtr sharedObject, void* newValue)
    {
      m_partObjectId = id;
      m_3dSpecPartPointer = sharedObject;
      m_partNewValue = newValue;
    }

    /******************* Properties ***************************/

    public ObjectId PartObjectId
    {
      set
      {
        m_partObjectId = value;
      }
      get
      {
        return m_partObjectId;
      }
    }

    public unsafe void* PartNewValue
    {
      set
      {
        m_partNewValue = value;
      }
      get
      {
        return m_partNewValue;
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        AcPp3dSpecPartMgdSharedPtr sharedObj = m_3dSpecPartPointer;
        if (null != sharedObj)
        {
          sharedObj.Dispose();
        }
      }
    }
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
  public sealed partial class PnP3dSpecCheckUpdateUtilMgd
  {
    public static unsafe string CurrentSpec
    {
      get
      {
        sbyte* pCurrentSpec = AcPp3dGetCurrentSpec();
        // The native spec name is read as a null-terminated 8-bit string.
        return new string(pCurrentSpec);
      }
    }

    public static unsafe bool IsAcadBusy()
    {
      // True only when acedIsInputPending returns exactly 1.
      return 1 == acedIsInputPending();
    }

    public static unsafe bool DrawingCanAccept3dParts(Database dwg)
    {
      // A null drawing, no links manager, a drawing id of -1 or any exception all give false.
      try
      {
        if (null == dwg)
        {
          return false;
        }

        DataLinksManager linksManager = Get3dLinksManager();
        if (null == linksManager)
        {
          return false;
        }
        return linksManager.GetDrawingId(dwg) != -1;
      }
      catch (System.Exception)
      {
      }
      return false;
    }

    public static unsafe DataLinksManager Get3dLinksManager()
    {
      PlantProject currentProject = PlantApplication.CurrentProject;
      if (null == currentProject)
      {
        return null;
      }
      // The links manager comes from the Piping project part; the method returns null when there
      // is no current project.
      ProjectSubProject pipingSubProject = currentProject.ProjectParts["Piping"];
      DataLinksManager linksManager = pipingSubProject.DataLinksManager;
      if (null == linksManager)
      {
        return null;
      }
      return linksManager;
    }
    unsafe internal static ObjectId AcDbObjectIdToObjectId(AcDbObjectId* objId)
    {
      // Reads the first 64 bits of the native id as the stub pointer and wraps it, the reverse of
      // how UIWrapper.keepIds stores OldIdPtr into m_stub.
      return new ObjectId(new IntPtr(*(long*)objId));
    }

    unsafe internal static void UpdateCheckResults(ref Dictionary<PnP3dSpecCheckKey, PnP3dSpecCheckValue> checkResults, string partFamilyId, string specName, 
                      string specDescription, LongDescType descType, PnP3dSpecCheckValueItem newValueItem, bool isUpdatePartsEnabled)
    {
      if (null == checkResults || null == partFamilyId || null == specName)
      {
        return;
      }

      PnP3dSpecCheckKey checkKey = new PnP3dSpecCheckKey(partFamilyId, specName, specDescription);

      PnP3dSpecCheckValue checkValue = null;
      if (checkResults.ContainsKey(checkKey))
      {
        checkResults.TryGetValue(checkKey, out checkValue);
        // The entry is taken out and then added back under the newly built key instance, with the
        // item appended.
        checkResults.Remove(checkKey);
      }
      if (null == checkValue)
      {
        // Only the first item for a key sets the update flag and description type, and values from
        // later calls are ignored. Example: three items for one family and spec end up as one
        // entry holding three items.
        checkValue = new PnP3dSpecCheckValue(isUpdatePartsEnabled, descType);
      }

      checkValue.Items.Add(newValueItem);
      checkResults.Add(checkKey, checkValue);
    }
  }
  public partial class PnP3dInsertPartsWhileRouting
  {
    public static unsafe bool IsPipeRoutingActive()
    {
      return IsPipeRoutingCommandActive(); 
    }
  }
}
