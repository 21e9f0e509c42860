// Stand-in for Plant 3D's equipment objects (Autodesk.ProcessPower.PnP3dObjects.Equipment), AutoCAD's
// 3D solids (Solid3d) and binary data kept on an object (an xrecord). Plain stand-in, not Plant 3D.
// Drawing file lines (see AutoCAD.DatabaseServices.cs):
//   <handle> TAB Solid3d [TAB Layer=...]                          a 3D solid
//   <handle> TAB BlockTableRecord TAB Name=... TAB Entities=3 4   an equipment's block and the objects in it
//   <handle> TAB Equipment TAB Tag=P-101 TAB Block=<handle> TAB Attached=7 8
// Binary data is kept in base64 as "Xrecord.<key>=..." in the object's data.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.DatabaseServices
{
  public class Solid3d : Entity { }

  public static class ObjectBinaryData
  {
    public static void Write(DBObject obj, string key, byte[] data) { obj["Xrecord." + key] = Convert.ToBase64String(data); }
    /// <summary>The data kept under key, or null.</summary>
    public static byte[] Read(DBObject obj, string key)
    {
      string s = obj["Xrecord." + key];
      return s == null ? null : Convert.FromBase64String(s);
    }
  }
}

namespace Autodesk.ProcessPower.PnP3dObjects
{
  /// <summary>A piece of equipment: its geometry is a block; attached objects go with it.</summary>
  public class Equipment : Entity
  {
    public string Tag { get => this["Tag"]; set => this["Tag"] = value; }
    public ObjectId BlockId => Ids("Block").FirstOrDefault();
    public ObjectId[] AttachedObjects => Ids("Attached");

    public void Attach(ObjectId id)
    {
      if (!AttachedObjects.Contains(id)) this["Attached"] = (this["Attached"] + " " + id.Handle).Trim();
    }

    public void Detach(ObjectId id)
    {
      this["Attached"] = string.Join(" ", AttachedObjects.Where(a => a != id).Select(a => a.Handle));
    }

    /// <summary>A new equipment of the drawing whose block (a new block record) holds the objects.</summary>
    public static Equipment FromObjects(Database db, ObjectId[] ids)
    {
      BlockTableRecord block = new BlockTableRecord();
      db.Add(block);
      block.Name = "EQUIPMENT" + block.ObjectId.Handle;
      block["Entities"] = string.Join(" ", ids.Select(i => i.Handle));
      Equipment eq = new Equipment();
      eq["Block"] = block.ObjectId.Handle.ToString();
      db.Add(eq);
      return eq;
    }

    ObjectId[] Ids(string key) => (this[key] ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
      .Select(h => new ObjectId(new IntPtr(long.Parse(h)))).ToArray();
  }
}
