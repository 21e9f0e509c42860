// Stand-in for Autodesk.ProcessPower.ACPUtils: named info items and the parameter/property lists of
// parametric parts. Plain stand-in, not Plant 3D.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace Autodesk.ProcessPower.ACPUtils
{
  /// <summary>A named item with display name and tooltip; equal when the names are equal.</summary>
  public abstract class BaseInfo : ICloneable
  {
    protected string m_Name;
    protected string m_DisplayName;
    protected string m_Tooltip;

    protected BaseInfo() { }
    protected BaseInfo(BaseInfo other) { m_Name = other.m_Name; m_DisplayName = other.m_DisplayName; m_Tooltip = other.m_Tooltip; }
    protected BaseInfo(string name, string displayName, string tooltip) { m_Name = name; m_DisplayName = displayName; m_Tooltip = tooltip; }

    [XmlAttribute] public string Name { get => m_Name; set => m_Name = value; }
    [XmlAttribute] public string DisplayName { get => m_DisplayName; set => m_DisplayName = value; }
    [XmlAttribute] public string Tooltip { get => m_Tooltip; set => m_Tooltip = value; }

    public abstract object Clone();
    public override bool Equals(object obj) => obj is BaseInfo b && string.Equals(b.m_Name, m_Name);
    public override int GetHashCode() => m_Name == null ? 0 : m_Name.GetHashCode();
  }

  public class PropertyInfo
  {
    public PropertyInfo() { }
    public PropertyInfo(string name, string value, string defaultValue, string displayName)
    {
      Name = name; Value = value; DefaultValue = defaultValue; DisplayName = displayName;
    }
    [XmlAttribute] public string Name { get; set; }
    [XmlAttribute] public string Value { get; set; }
    [XmlAttribute] public string DefaultValue { get; set; }
    [XmlAttribute] public string DisplayName { get; set; }
    [XmlAttribute] public string Tooltip { get; set; }
    [XmlAttribute] public bool Hidden { get; set; }
    public bool IsHidden() => Hidden;
    public virtual PropertyInfo CloneInfo() => (PropertyInfo)MemberwiseClone();
  }

  /// <summary>A script parameter. Type "d" and "d0" are lengths, "a" an angle.</summary>
  public class ParameterInfo : PropertyInfo
  {
    public ParameterInfo() { }
    public ParameterInfo(string name, string displayName, string format, string value, string type, string unit, string displayUnit)
      : base(name, value, value, displayName)
    {
      Type = type;
    }
    [XmlAttribute] public string Type { get; set; }
    /// <summary>The parameter's data: its value as text.</summary>
    [XmlIgnore] public string Data { get => Value; set => Value = value; }
    public bool IsLength => Type == "d" || Type == "d0";
  }

  public abstract class InfoList<T> : List<T>, ICloneable where T : PropertyInfo
  {
    public T this[string name] => this.FirstOrDefault(i => i.Name == name);
    public abstract object Clone();
    protected TList CloneInto<TList>(TList list) where TList : InfoList<T>
    {
      foreach (T i in this) list.Add((T)i.CloneInfo());
      return list;
    }
    /// <summary>Copies the template's values onto the items of the same name.</summary>
    protected void MergeValues(InfoList<T> template)
    {
      foreach (T t in template)
      {
        T mine = this[t.Name];
        if (mine != null) mine.Value = t.Value;
      }
    }
    /// <summary>The definition string "Name=Value,Name=Value".</summary>
    public override string ToString() => string.Join(",", this.Select(i => i.Name + "=" + i.Value));
  }

  public class ParameterList : InfoList<ParameterInfo>
  {
    public override object Clone() => CloneInto(new ParameterList());
    public ParameterList MakeTemplate()
    {
      ParameterList l = new ParameterList();
      foreach (ParameterInfo p in this) l.Add(new ParameterInfo { Name = p.Name, Value = p.Value, Type = p.Type });
      return l;
    }
    public void MergeTemplate(ParameterList template) => MergeValues(template);
    /// <summary>Multiplies the length parameters by scale.</summary>
    public void Scale(double scale)
    {
      foreach (ParameterInfo p in this)
      {
        double v;
        if (p.IsLength && double.TryParse(p.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
          p.Value = (v * scale).ToString(CultureInfo.InvariantCulture);
      }
    }
  }

  public class PropertyList : InfoList<PropertyInfo>
  {
    public override object Clone() => CloneInto(new PropertyList());
    public PropertyList MakeTemplate()
    {
      PropertyList l = new PropertyList();
      foreach (PropertyInfo p in this) l.Add(new PropertyInfo { Name = p.Name, Value = p.Value, Hidden = p.Hidden });
      return l;
    }
    public void MergeTemplate(PropertyList template) => MergeValues(template);
  }
}
