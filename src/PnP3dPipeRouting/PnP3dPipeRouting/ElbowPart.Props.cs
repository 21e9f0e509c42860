using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	public partial class ElbowPart
	{
		public PartSizeProperties PartSizeProperties
		{
			get { throw new System.NotImplementedException(); }
		}
	}
}
