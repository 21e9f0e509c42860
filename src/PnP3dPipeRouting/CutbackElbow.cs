/*
 * Creates the native elbow for this cutback elbow and wraps it, giving null when none is made; the
 * wrapper gets this elbow's size properties.
 */
using System;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
  public partial class CutbackElbow
  {
    public unsafe ElbowWrapper CreateElbow()
    {
      AcPp3dElbowWrapper* impObj = AcPp3dCutbackElbowMgd.CreateElbow(GetImpObj());
      if (null == impObj)
      {
        return null;
      }
      ElbowWrapper obj = new ElbowWrapper(new IntPtr(impObj), true);
      obj.PartSizeProperties = m_Props;
      return obj;
    }
  }
}
