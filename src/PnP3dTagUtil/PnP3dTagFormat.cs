/*
 * Helpers for tag formatting. One tests whether objects share one line group, and the others move
 * strings between managed and native forms, leaving any native memory they return to the caller.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PnP3dContentMgd;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;


namespace Autodesk.ProcessPower.PnP3dTagUtil
{
  public partial class PnP3dTagFormat
  {
    // Returns the lineGroupID, else -1
    public static int checkAllInSameGroup(ObjectIdCollection objCol)
    {
      try
      {
        // Example: line groups 5, 5, 7 give -1, and 5, 5 give 5.
        if (0 == objCol.Count)
          return -1;

        int lineGroupId = lineGroupIdFromObjId(objCol[0]);
        for (int i = 1; i < objCol.Count; i++)
        {
          ObjectId objId = objCol[i];
          if (lineGroupId != lineGroupIdFromObjId(objId))
          {
            return -1;
          }
        }
        return lineGroupId;
      }
      finally
      {
        // The collection is disposed on every exit, early returns included, so callers must not
        // use it afterwards; the object cast skips any overloaded == operator.
        if (null != (object)objCol)
        {
          objCol.Dispose();
        }
      }
    }

    
    protected static unsafe AcString* SysStrToAcStr(String sysStr)
    {
      IntPtr pPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(sysStr);
      char* pStr = (char*)pPtr.ToPointer();

      void* ptr = NativeNew(16);
      try
      {
        AcString* pString = ConstructAcString((AcString*)ptr, pStr);
        return pString;
      }
      catch
      {
        NativeDelete(ptr);
        throw;
      }
      finally
      {
        // The temporary copy is always freed, so ConstructAcString must copy the text; if
        // construction fails, the 16-byte block is freed as well.
        System.Runtime.InteropServices.Marshal.FreeHGlobal(pPtr);
      }
    }

    protected static unsafe String PtrAChToSysStr(char* ptrACh)
    {
      return new String(ptrACh);
    }

    protected static unsafe char* SysStrToPtrACh(String sysStr)
    {
      IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(sysStr);
      // The caller must free this buffer with Marshal.FreeHGlobal.
      return (char*)ptr.ToPointer();
    }

  }
}
