using System;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
  public partial class CutbackElbow
  {
    public ElbowWrapper CreateElbow()
    {
      throw new NotImplementedException();
    }
  }
}
