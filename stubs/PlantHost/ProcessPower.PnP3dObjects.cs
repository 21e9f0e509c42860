// Stand-in for Autodesk.ProcessPower.PnP3dObjects (and the older .P3dObjects): managed wrappers of
// Plant 3D's native routing objects. Plain stand-in, not Plant 3D.
// A native port (AcPp3dPort) is one pointer to six doubles: position x,y,z then direction x,y,z.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.ProcessPower.PnP3dObjects
{
  public class Port : DisposableWrapper
  {
    protected internal Port(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

    /// <summary>A new native port at position, facing direction.</summary>
    public unsafe Port(Point3d position, Vector3d direction) : base(Marshal.AllocHGlobal(8), true)
    {
      double* v = (double*)Marshal.AllocHGlobal(6 * sizeof(double));
      v[0] = position.X; v[1] = position.Y; v[2] = position.Z;
      v[3] = direction.X; v[4] = direction.Y; v[5] = direction.Z;
      *(double**)UnmanagedObject = v;
    }

    unsafe double* Values => UnmanagedObject == IntPtr.Zero ? null : *(double**)UnmanagedObject;
    public unsafe bool IsNull => Values == null;
    public unsafe Point3d Position { get { double* v = Values; return new Point3d(v[0], v[1], v[2]); } }
    public unsafe Vector3d Direction { get { double* v = Values; return new Vector3d(v[3], v[4], v[5]); } }
  }

  /// <summary>The size properties of a catalogue part (name, domain and a property map).
  /// Its native handle is a block whose first field is a GCHandle of this object.</summary>
  public class PartSizeProperties : DisposableWrapper
  {
    readonly Dictionary<string, object> m_props = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

    public PartSizeProperties() : base(NewHandleBlock(), true) { Bind(); }
    protected internal PartSizeProperties(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

    unsafe static IntPtr NewHandleBlock() => Marshal.AllocHGlobal(8);
    unsafe void Bind() { *(IntPtr*)UnmanagedObject = GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak)); }

    /// <summary>The managed object behind a native handle block made by the parameterless constructor.</summary>
    public static unsafe PartSizeProperties FromUnmanaged(IntPtr block) =>
      block == IntPtr.Zero ? null : (PartSizeProperties)GCHandle.FromIntPtr(*(IntPtr*)block).Target;

    public string Name { get => PropValue("PartFamilyLongDesc") as string ?? m_name; set => m_name = value; }
    string m_name;
    public string Domain { get; set; }
    public IEnumerable<string> PropNames => m_props.Keys;
    public object PropValue(string name) => m_props.TryGetValue(name, out object v) ? v : null;
    public void SetPropValue(string name, object value) { m_props[name] = value; }
  }

  public class Pair { }

  public class Pipe : DisposableWrapper
  {
    protected Pipe(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    /// <summary>The native pipe's first field is its part size properties' handle block.</summary>
    public virtual unsafe PartSizeProperties PartSizeProperties
    {
      get => PartSizeProperties.FromUnmanaged(*(IntPtr*)UnmanagedObject);
      set => *(IntPtr*)UnmanagedObject = value.UnmanagedObject;
    }
  }

  public class PipeInlineAsset : DisposableWrapper
  {
    protected PipeInlineAsset(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    PartSizeProperties m_props;
    public virtual PartSizeProperties PartSizeProperties { get => m_props; set => m_props = value; }
    /// <summary>Adds the part to the line group in the working drawing and returns its id.</summary>
    public virtual ObjectId Append(int lineGroupId) => (Database.WorkingDatabase ?? throw new UnableToAppendException())
      .Add(new PipeInlineAssetPart { ["LineGroupId"] = lineGroupId.ToString(), ["PartFamilyLongDesc"] = PartSizeProperties?.Name });
  }

  /// <summary>An inline asset (elbow, reducer, ...) of a line group in the drawing; data LineGroupId, PartFamilyLongDesc.</summary>
  public class PipeInlineAssetPart : Entity { }

  public abstract class Connector : DisposableWrapper
  {
    protected Connector(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    public abstract double SlopeTolerance { get; set; }
    public abstract double OffsetTolerance { get; set; }
    public abstract bool GetOverrideLastPort();
    public abstract void ClearOverrideLastPort();
  }

  /// <summary>A pipe support in the drawing, made from its part size properties.</summary>
  public class Support : Entity
  {
    public Support() { }
  }

  /// <summary>Plant 3D's pipe routing command (PLANTPIPEADD).</summary>
  public static class PipeRouting
  {
    /// <summary>True while a routing command runs.</summary>
    public static bool IsActive { get; private set; }

    /// <summary>Routes from the start port with those Plant 3D properties: asks for the next point and adds to
    /// the working drawing one pipe (class Pipe, ports S1 and S2 carrying the properties) from the port to it.</summary>
    public static ObjectId Run(Port startPort, IDictionary<string, string> properties)
    {
      IsActive = true;
      try
      {
        var next = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.GetPoint("\nSpecify next point:");
        if (next.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK) return ObjectId.Null;
        Vector3d along = (next.Value - startPort.Position).GetNormal();
        PlantPortPart pipe = new PlantPortPart { ["PnPClassName"] = "Pipe" };
        pipe.AddPort("S1", startPort.Position, -along, properties);
        pipe.AddPort("S2", next.Value, along, properties);
        return Database.WorkingDatabase.Add(pipe);
      }
      finally { IsActive = false; }
    }
  }

  public class UnableToAppendException : System.Exception
  {
    public UnableToAppendException() : base("Unable to append the part.") { }
  }
}

namespace Autodesk.ProcessPower.P3dObjects
{
  internal static class NamespaceHolder { }
}
