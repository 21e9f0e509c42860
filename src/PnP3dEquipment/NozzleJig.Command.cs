/*
 * Wraps a native nozzle-move command: the constructor keeps its pointer as an IntPtr, and
 * ReleaseCommand deletes the native object and clears the handle.
 */
using System;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public delegate void UpdateParameterDelegate(string parameterName, double value);

  public partial class NozzleJig
  {
    public unsafe NozzleJig(AcPp3dEquipmentNozzleMoveCmd* cmd)
    {
      m_cmd = new IntPtr(cmd);
    }
    unsafe void ReleaseCommand()
    {
      Module1.delete(m_cmd.ToPointer());
      m_cmd = IntPtr.Zero;
    }
  }
}
