/*
 * Exposes a native auto-route object to managed code: each member casts the wrapped unmanaged
 * pointer to AcPp3dAutoRoute and forwards to a Module1 entry point, so counting, selecting and
 * previewing paths all happen natively.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	[Wrapper("AcPp3dAutoRoute")]
	public class AutoRoute : DisposableWrapper
	{
		internal unsafe AcPp3dAutoRoute* GetImpObj()
		{
			return (AcPp3dAutoRoute*)(void*)base.UnmanagedObject;
		}

		protected internal AutoRoute(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
		}

		public unsafe int PathCount
		{
			get
			{
				return Module1.AutoRoutePathCount(GetImpObj());
			}
		}

		public unsafe int CurrentPath
		{
			get
			{
				return Module1.AutoRouteCurrentPath(GetImpObj());
			}
			set
			{
				// There is no managed range check, so the index goes to the native setter exactly
				// as given.
				Module1.AutoRouteSetCurrentPath(GetImpObj(), value);
			}
		}

		public unsafe void Preview()
		{
			Module1.AutoRoutePreview(GetImpObj());
		}

		public unsafe void EndPreview()
		{
			Module1.AutoRouteEndPreview(GetImpObj());
		}
	}

}
