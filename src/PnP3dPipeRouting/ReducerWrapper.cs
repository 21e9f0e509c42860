/*
 * Wraps a native reducer part as a PipeInlineAsset and exposes its two end types plus its reversed
 * and concentric flags as read-only native queries.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	[Wrapper("AcPp3dReducerPart")]
	public class ReducerWrapper : PipeInlineAsset
	{
		internal unsafe AcPp3dReducerPart* GetImpObj()
		{
			return (AcPp3dReducerPart*)(void*)base.UnmanagedObject;
		}

		protected internal ReducerWrapper(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
		}

		public virtual unsafe string StartEndType
		{
			get
			{
				return new string(Module1.ReducerStartEndType(GetImpObj()));
			}
		}

		public virtual unsafe string EndEndType
		{
			get
			{
				return new string(Module1.ReducerEndEndType(GetImpObj()));
			}
		}

		public virtual unsafe bool Reversed
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Reversed and Concentric are separate native flags, read fresh on every access
				// with nothing cached.
				return Module1.ReducerReversed(GetImpObj());
			}
		}

		public virtual unsafe bool Concentric
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.ReducerConcentric(GetImpObj());
			}
		}
	}
}
