// Stand-in for the AutoCAD managed runtime (Autodesk.AutoCAD.Runtime): wrapper base class,
// the extension-application start-up contract and the command attribute. Plain stand-in, not AutoCAD.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class WrapperAttribute : Attribute
  {
    public WrapperAttribute(string nativeClass) { }
  }

  /// <summary>Managed wrapper of a native object; deletes nothing itself (the native half owns its memory).</summary>
  public abstract class DisposableWrapper : MarshalByRefObject, IDisposable
  {
    IntPtr m_ptr;
    bool m_autoDelete;

    protected DisposableWrapper() { }
    protected DisposableWrapper(IntPtr unmanagedPointer, bool autoDelete)
    {
      m_ptr = unmanagedPointer;
      m_autoDelete = autoDelete;
    }

    public IntPtr UnmanagedObject => m_ptr;
    public bool IsDisposed { get; private set; }

    public static DisposableWrapper Create(Type type, IntPtr unmanagedPointer, bool autoDelete)
    {
      return (DisposableWrapper)Activator.CreateInstance(type,
        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
        null, new object[] { unmanagedPointer, autoDelete }, null);
    }

    protected virtual void DeleteUnmanagedObject() { }

    public void Dispose()
    {
      if (IsDisposed) return;
      IsDisposed = true;
      if (m_autoDelete && m_ptr != IntPtr.Zero) DeleteUnmanagedObject();
      m_ptr = IntPtr.Zero;
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>The class the host calls when it loads a plug-in.</summary>
  public interface IExtensionApplication
  {
    void Initialize();
    void Terminate();
  }

  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class ExtensionApplicationAttribute : Attribute
  {
    public ExtensionApplicationAttribute(Type type) { Type = type; }
    public Type Type { get; }
  }

  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class CommandClassAttribute : Attribute
  {
    public CommandClassAttribute(Type type) { Type = type; }
    public Type Type { get; }
  }

  [AttributeUsage(AttributeTargets.Method)]
  public sealed class CommandMethodAttribute : Attribute
  {
    public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
    public string GlobalName { get; }
  }
}
