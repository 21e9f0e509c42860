/*
 * Gives managed callers a single static query, canMoveUnparallel, which is answered natively and
 * uses no instance state.
 */
using Autodesk.AutoCAD.Runtime;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	[Wrapper("AcPp3dAssetHelper::ConnectMode")]
	public class ConnectionMode : DisposableWrapper
	{
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool canMoveUnparallel()
		{
			return Module1.ConnectModeCanMoveUnparallel();
		}
	}

}
