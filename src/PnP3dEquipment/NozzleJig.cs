/*
 * Wraps a native nozzle-move command held as a raw pointer. It runs the drag through the managed
 * bridge and turns the native drag status into an editor prompt status, and disposing it releases
 * the command.
 */
using System;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public partial class NozzleJig : IDisposable
  {
    IntPtr m_cmd;
    public unsafe AcPp3dEquipmentNozzleMoveCmd* GetImp()
    {
      void* impObj = m_cmd.ToPointer();
      return (AcPp3dEquipmentNozzleMoveCmd*)impObj;
    }
    public unsafe PromptStatus Jig(int portindex, string focusedParameter)
    {
      void* impObj = m_cmd.ToPointer();

      PromptStatus mgdStat = PromptStatus.OK;
      AcEdJig.DragStatus status = AcPp3dEquipmentNozzleMoveCmdMgd.Jig((AcPp3dEquipmentNozzleMoveCmd*)impObj, portindex, focusedParameter);
      // Normal and Null both count as OK, and any status not listed here keeps the OK default.
      switch (status)
      {
        case AcEdJig.DragStatus.Normal:
        case AcEdJig.DragStatus.Null:
          mgdStat = PromptStatus.OK;
          break;
        case AcEdJig.DragStatus.Cancel:
          mgdStat = PromptStatus.Cancel;
          break; 
        case AcEdJig.DragStatus.Modeless:
          mgdStat = PromptStatus.Modeless;
          break;
      }
      return mgdStat;
    }
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only an explicit Dispose call reaches ReleaseCommand; with disposing false nothing is
        // released.
        ReleaseCommand();
      }
    }
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
