/*
 * Gets the elbow's spec part size properties from the native module, anew on each read.
 */
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	public partial class ElbowPart
	{
		public unsafe PartSizeProperties PartSizeProperties
		{
			get { return PartSizeProperties.FromUnmanaged(new System.IntPtr(Module1.ElbowSpecPartSizeProperties(GetImpObj()))); }
		}
	}
}
