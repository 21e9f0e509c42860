// Stand-in for Autodesk.AutoCAD.DatabaseServices: object ids, drawing objects and the drawing database.
// Plain stand-in, not AutoCAD. A drawing lives in memory; Open/Save read and write a plain text file
// that the caller names. Drawing file format (one object per line, '#' starts a comment):
//   <handle> TAB <object type name> TAB <key>=<value> TAB <key>=<value> ...
// The type name is the stand-in class (e.g. Entity, BlockTableRecord, Part, Connector); the key/value
// pairs are that object's data (Entity.Data). Handles are positive integers and become the ObjectIds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
  public struct ObjectId : IEquatable<ObjectId>
  {
    readonly IntPtr m_id;
    public ObjectId(IntPtr value) { m_id = value; }
    public static ObjectId Null => new ObjectId(IntPtr.Zero);
    public long Handle => m_id.ToInt64();
    public IntPtr OldIdPtr => m_id;
    public bool IsNull => m_id == IntPtr.Zero;
    public bool Equals(ObjectId other) => m_id == other.m_id;
    public override bool Equals(object obj) => obj is ObjectId o && Equals(o);
    public override int GetHashCode() => m_id.GetHashCode();
    public static bool operator ==(ObjectId a, ObjectId b) => a.m_id == b.m_id;
    public static bool operator !=(ObjectId a, ObjectId b) => a.m_id != b.m_id;
    public override string ToString() => Handle.ToString();
    /// <summary>The object this id names in whichever open drawing holds it, or null.</summary>
    public DBObject GetObject() => Database.Find(this);
  }

  public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

  /// <summary>An object of a drawing. Its state is the string map Data, which the drawing file keeps.</summary>
  public class DBObject : DisposableWrapper
  {
    public DBObject() { }
    protected DBObject(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    public ObjectId ObjectId { get; internal set; }
    public Database Database { get; internal set; }
    public bool IsErased { get; private set; }
    public Dictionary<string, string> Data { get; } = new Dictionary<string, string>();
    public string this[string key]
    {
      get { string v; return Data.TryGetValue(key, out v) ? v : null; }
      set { if (value == null) Data.Remove(key); else Data[key] = value; }
    }
    /// <summary>
    /// Erasing removes the object from its drawing, so its id stops resolving. AutoCAD keeps erased
    /// objects in the database, where they can still be opened or unerased.
    /// </summary>
    public void Erase() { IsErased = true; Database?.Remove(this); }
  }

  public class Entity : DBObject
  {
    public Entity() { }
    protected Entity(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    public string Layer { get => this["Layer"] ?? "0"; set => this["Layer"] = value; }
  }

  /// <summary>A named block definition of the drawing's block table.</summary>
  public class BlockTableRecord : DBObject
  {
    public string Name { get => this["Name"]; set => this["Name"] = value; }
  }

  public class ObjectIdCollection : DisposableWrapper, IEnumerable<ObjectId>
  {
    readonly List<ObjectId> m_ids = new List<ObjectId>();
    public ObjectIdCollection() { }
    public ObjectIdCollection(ObjectId[] ids) { m_ids.AddRange(ids); }
    public int Count => m_ids.Count;
    public ObjectId this[int index] => m_ids[index];
    public void Add(ObjectId id) => m_ids.Add(id);
    public IEnumerator<ObjectId> GetEnumerator() => m_ids.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public class Database : DisposableWrapper
  {
    static readonly List<Database> s_open = new List<Database>();
    readonly SortedDictionary<long, DBObject> m_objects = new SortedDictionary<long, DBObject>();
    static long s_next = 1;

    public Database() { lock (s_open) s_open.Add(this); }
    public string Filename { get; private set; }
    /// <summary>The drawing that commands work on (the host sets it when it opens a document).</summary>
    public static Database WorkingDatabase { get; set; }

    /// <summary>
    /// Files read by Open keep their own handles, so two open drawings can hold the same id. The
    /// working drawing wins, then the first one opened. AutoCAD object ids are unique across a
    /// session.
    /// </summary>
    internal static DBObject Find(ObjectId id)
    {
      DBObject w = WorkingDatabase?.GetObject(id);
      if (w != null) return w;
      lock (s_open)
        foreach (Database db in s_open)
        {
          DBObject o;
          if (db.m_objects.TryGetValue(id.Handle, out o)) return o;
        }
      return null;
    }

    public ObjectId Add(DBObject obj)
    {
      long h = s_next++;
      obj.ObjectId = new ObjectId(new IntPtr(h));
      obj.Database = this;
      m_objects[h] = obj;
      return obj.ObjectId;
    }

    internal void Remove(DBObject obj) => m_objects.Remove(obj.ObjectId.Handle);

    public DBObject GetObject(ObjectId id)
    {
      DBObject o;
      return m_objects.TryGetValue(id.Handle, out o) ? o : null;
    }

    public IEnumerable<DBObject> Objects => m_objects.Values.ToList();
    public IEnumerable<T> OfType<T>() where T : DBObject => m_objects.Values.OfType<T>().ToList();

    /// <summary>The block table record of that name, or null.</summary>
    public BlockTableRecord FindBlock(string name) =>
      OfType<BlockTableRecord>().FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));

    public static Database Open(string fileName)
    {
      Database db = new Database { Filename = fileName };
      if (!File.Exists(fileName)) return db;
      Type[] types = typeof(Database).Assembly.GetTypes();
      foreach (string raw in File.ReadAllLines(fileName))
      {
        string line = raw.TrimEnd('\r');
        if (line.Length == 0 || line.StartsWith("#")) continue;
        string[] f = line.Split('\t');
        long h = long.Parse(f[0]);
        Type t = types.FirstOrDefault(x => x.Name == f[1] && typeof(DBObject).IsAssignableFrom(x))
                 ?? throw new InvalidDataException("unknown object type " + f[1]);
        DBObject o = (DBObject)Activator.CreateInstance(t, true);
        for (int i = 2; i < f.Length; i++)
        {
          int eq = f[i].IndexOf('=');
          o.Data[f[i].Substring(0, eq)] = f[i].Substring(eq + 1);
        }
        o.ObjectId = new ObjectId(new IntPtr(h));
        o.Database = db;
        db.m_objects[h] = o;
        s_next = Math.Max(s_next, h + 1);
      }
      return db;
    }

    public void SaveAs(string fileName)
    {
      StringBuilder sb = new StringBuilder();
      foreach (DBObject o in m_objects.Values)
      {
        sb.Append(o.ObjectId.Handle).Append('\t').Append(o.GetType().Name);
        foreach (KeyValuePair<string, string> kv in o.Data)
          sb.Append('\t').Append(kv.Key).Append('=').Append(kv.Value);
        sb.Append('\n');
      }
      File.WriteAllText(fileName, sb.ToString());
      Filename = fileName;
    }

    public void Close() { lock (s_open) s_open.Remove(this); }
  }
}
