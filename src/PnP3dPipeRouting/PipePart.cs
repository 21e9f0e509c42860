/*
 * Wraps a native pipe spec. Offsets, port names, length limits and bend capability are read
 * through Module1. CreatePipe and CreateBend build native parts and wrap them with autoDelete
 * true, so the returned wrappers own those parts.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	[Wrapper("AcPp3dPipeSpec")]
	public class PipePart : DisposableWrapper
	{
		internal unsafe AcPp3dPipeSpec* GetImpObj()
		{
			return (AcPp3dPipeSpec*)(void*)base.UnmanagedObject;
		}

		protected internal PipePart(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
		}

		public unsafe double OuterDiameter
		{
			get
			{
				return Module1.PipeSpecOuterDiameter(GetImpObj());
			}
		}

		public unsafe double StartOffset
		{
			get
			{
				return Module1.PipeSpecStartOffset(GetImpObj());
			}
		}

		public unsafe double EndOffset
		{
			get
			{
				return Module1.PipeSpecEndOffset(GetImpObj());
			}
		}

		public unsafe string StartPortName
		{
			get
			{
				// Each read copies the native text into a new managed string.
				return new string(Module1.PipeSpecStartPortName(GetImpObj()));
			}
		}

		public unsafe string EndPortName
		{
			get
			{
				return new string(Module1.PipeSpecEndPortName(GetImpObj()));
			}
		}

		public unsafe bool Asymmetric
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.PipeSpecAsymmetric(GetImpObj());
			}
		}

		public unsafe double MaxLength
		{
			get
			{
				// MaxLength and MinLength are plain native reads; this class does not compare or
				// enforce them.
				return Module1.PipeSpecMaxLength(GetImpObj());
			}
		}

		public unsafe double MinLength
		{
			get
			{
				return Module1.PipeSpecMinLength(GetImpObj());
			}
		}

		public unsafe bool CanBend
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.PipeSpecCanBend(GetImpObj());
			}
		}

		public unsafe PipeWrapper CreatePipe()
		{
			// The native pipe is wrapped as returned, and unlike ElbowPart.CreateElbow nothing is
			// assigned to the new wrapper.
			return new PipeWrapper(new IntPtr(Module1.PipeSpecCreatePipe(GetImpObj())), true);
		}

		public unsafe BentPipe CreateBend(double angle)
		{
			// angle goes to the native bend factory unchanged, and the result is wrapped as a
			// BentPipe, the CutbackElbow subtype.
			return new BentPipe(new IntPtr(Module1.PipeSpecCreateBend(GetImpObj(), angle)), true);
		}
	}

}
