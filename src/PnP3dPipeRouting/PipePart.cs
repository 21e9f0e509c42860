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
			IntPtr unmanagedObject = base.UnmanagedObject;
			return (AcPp3dPipeSpec*)(void*)unmanagedObject;
		}

		protected internal PipePart(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
		}

		public unsafe double OuterDiameter
		{
			get
			{
				return Module1.cqu(GetImpObj());
			}
		}

		public unsafe double StartOffset
		{
			get
			{
				return Module1.cqw(GetImpObj());
			}
		}

		public unsafe double EndOffset
		{
			get
			{
				return Module1.cqx(GetImpObj());
			}
		}

		public unsafe string StartPortName
		{
			get
			{
				return new string(Module1.cqy(GetImpObj()));
			}
		}

		public unsafe string EndPortName
		{
			get
			{
				return new string(Module1.cqz(GetImpObj()));
			}
		}

		public unsafe bool Asymmetric
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.cra(GetImpObj());
			}
		}

		public unsafe double MaxLength
		{
			get
			{
				return Module1.crb(GetImpObj());
			}
		}

		public unsafe double MinLength
		{
			get
			{
				return Module1.crc(GetImpObj());
			}
		}

		public unsafe bool CanBend
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.crd(GetImpObj());
			}
		}

		public unsafe PipeWrapper CreatePipe()
		{
			AcPp3dPipeWrapper* value = Module1.cre(GetImpObj());
			return new PipeWrapper(new IntPtr(value), true);
		}

		public unsafe BentPipe CreateBend(double angle)
		{
			AcPp3dBentPipe* value = Module1.crf(GetImpObj(), angle);
			return new BentPipe(new IntPtr(value), true);
		}
	}

}
