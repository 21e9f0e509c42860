using System;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public delegate void UpdateParameterDelegate(string parameterName, double value);

  public partial class NozzleJig
  {
    void ReleaseCommand()
    {
      throw new NotImplementedException();
    }
  }
}
