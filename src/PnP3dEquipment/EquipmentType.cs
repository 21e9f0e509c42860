namespace Autodesk.ProcessPower.PnP3dEquipment
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Xml;
  using System.Xml.Serialization;
  using System.IO;
  using System.IO.Packaging;
  using System.IO.Compression;
  using System.Drawing;

  using Autodesk.AutoCAD.ApplicationServices;

  using Autodesk.ProcessPower.ACPUtils;
  using Properties = Autodesk.ProcessPower.Project.Properties;
  using Autodesk.ProcessPower.PartsRepository;
  using Autodesk.ProcessPower.DataObjects;
  using Autodesk.ProcessPower.PnP3dAnnotationManager;
  using Autodesk.ProcessPower.PnP3dContentMgd;
  using Autodesk.ProcessPower.DataLinks;
  using Autodesk.ProcessPower.Project;
  using Autodesk.ProcessPower.PnP3dObjectsMgd;
  using Autodesk.ProcessPower.DataLinksManagers;

  /// <summary>
  /// Class that represents a piece of Plant Equipment Type (pid Equipment, p&id symbol).
  /// </summary>
  [Serializable()]
  [XmlType("EquipmentType", IncludeInSchema = false)]
  public class EquipmentType : BaseInfo
  {
    #region Constructors

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="other">EquipmentType object to be copied</param>
    public EquipmentType(EquipmentType other)
      : base(other)
    {
      // The thumbnail callback is static and made by whichever constructor runs first.
      if (thumbCallback == null)
      {
        thumbCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
      }
      this.m_guid = other.m_guid;
      this.m_PartType = other.m_PartType;
      this.m_PartSubType = other.m_PartSubType;
      this.m_Type = other.m_Type;
      this.m_SubType = other.m_SubType;
      this.m_PackageFileName = other.m_PackageFileName;
      // The lists are cloned item by item, so editing the copy never changes the original's
      // parameters, properties, categories or nozzles.
      this.m_Params = (ParameterList)other.m_Params.Clone();
      this.m_Properties = (PropertyList)other.m_Properties.Clone();
      this.m_Categs = new List<CategoryInfo>();
      foreach (CategoryInfo c in other.m_Categs)
      {
        this.m_Categs.Add((CategoryInfo)c.Clone());
      }
      this.m_Nozzles = new List<NozzleInfo>();
      foreach (NozzleInfo n in other.m_Nozzles)
      {
        this.m_Nozzles.Add((NozzleInfo)n.Clone());
      }
      this.m_Elevation = other.m_Elevation;
      this.m_LengthUnit = other.m_LengthUnit;
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public EquipmentType()
    {
      if (thumbCallback == null)
      {
        thumbCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
      }
      this.m_Params = new ParameterList();
      this.m_Categs = new List<CategoryInfo>();
      this.m_Nozzles = new List<NozzleInfo>();
      this.m_Properties = new PropertyList();
      // New equipment starts in imperial units until LengthUnit or EUnit is set.
      this.m_LengthUnit = NominalDiameter.Imperial;
    }
    #endregion Constructors

    #region Public Methods
    /// <summary>
    /// Create a clone of this instance.
    /// </summary>
    /// <returns>A clone of this instance.</returns>
    public override object Clone()
    {
      return new EquipmentType(this);
    }

    /// <summary>
    /// Equipment description
    /// </summary>
    /// <returns>Description</returns>
    public override string ToString()
    {
      // Falls back to Name when DisplayName is null or empty.
      if (this.DisplayName != null && this.DisplayName.Length > 0)
      {
        return this.DisplayName;
      }
      return this.Name;
    }

    /// <summary>
    /// Check whether the guids of two EquipmentTypes is guid.
    /// </summary>
    /// <param name="o">EquipmentType to be checked</param>
    /// <returns>True or false whether the guids of two EquipmentTypes is guid.</returns>
    public override bool Equals(object o)
    {
      // Equality is by GUID only. o must be this object's runtime type or derived from it, so a
      // base instance can equal a derived one but not the other way round. o's GUID must not be
      // null, or this throws.
      if (this.GetType().IsInstanceOfType(o))
      {
        return ((EquipmentType)o).m_guid.Equals(this.m_guid);
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Used to index this object.
    /// </summary>
    /// <returns>The hashcode for guid.</returns>
    public override int GetHashCode()
    {
      // Throws while the GUID is null. Changing GUID after adding the object to a hashed
      // collection makes it unreachable there.
      return this.m_guid.GetHashCode();
    }
    
    /// <summary>
    /// Returns true if this equipment type is fabricated, false otherwise. Fabricated equipments
    /// can be converted to a library item.
    /// </summary>
    /// <returns>True if this equipment type is fabricated, false otherwise.</returns>
    public bool IsFabricatedEquipment()
    {
      // m_Type must be set, or these checks throw. Codes are compared case-sensitively.
      return (this.m_Type.Equals("F"));
    }

    /// <summary>
    /// Returns true if this equipment type is from a library, false otherwise.
    /// </summary>
    /// <returns>True if this equipment type is from a library, false otherwise.</returns>
    public bool IsLibraryEquipment()
    {
      return (this.m_Type.Equals("L"));
    }

    /// <summary>
    /// Returns true if this equipment type is a parametric part with equipment script.
    /// </summary>
    /// <returns>True if this equipment type is a parametric part with equipment script.</returns>
    public bool IsParametricEquipment()
    {
      return (this.m_Type.Equals("C"));
    }

    /// <summary>
    /// Returns true if this equipment type is  imported.
    /// </summary>
    /// <returns>True if this equipment type is imported.</returns>
    public bool IsImportedEquipment()
    {
      return (this.m_Type.Equals("I"));
    }

    /// <summary>
    /// Returns true if this equipment type represents a vertical equipment.
    /// </summary>
    /// <returns>True if this equipment type represents vertical equipment.</returns>
    public bool IsVerticalEquipment()
    {
      // Null or "" counts as neither vertical nor horizontal.
      return (this.m_SubType != null && this.m_SubType.Equals("V"));
    }

    /// <summary>
    /// Returns true if this equipment type represents horizontal equipment
    /// </summary>
    /// <returns>True if this equipment type represents horizontal equipment</returns>
    public bool IsHorizontalEquipment()
    {
      return (this.m_SubType != null && this.m_SubType.Equals("H"));
    }
    #endregion Public Methods

    #region Serialization
    
    /// <summary>
    /// GUID of equipment type. This corresponds to hintrefno in HINT, and
    /// will be used for input data binding.
    /// </summary>
    [XmlAttribute]
    public string GUID
    {
      get { return this.m_guid; }
      set { this.m_guid = value; }
    }

    /// <summary>
    /// Equipment Type. Its value should be one of F, L, C, I.
    /// </summary>
    [XmlAttribute()]
    public string Type
    {
      get { return this.m_Type; }
      set { this.m_Type = value; }
    }

    /// <summary>
    /// The sub-type of equipment (H - horizontal, V - vertical, or "" - default)
    /// </summary>
    [XmlAttribute()]
    public string SubType
    {
      get { return this.m_SubType; }
      set { this.m_SubType = value; }
    }

    /// <summary>
    /// Part type, in HINT this is the MTR catalog. Its value should be one of
    /// the catalog number defined in the content bridge (i.e., 0xxxx).
    /// </summary>
    [XmlAttribute()]
    public string PartType
    {
      get { return this.m_PartType; }
      set { this.m_PartType = value; }
    }

    /// <summary>
    /// Part sub type, in HINT, this is the CSTYPE connected to the MTR catalog.
    /// </summary>
    [XmlAttribute()]
    public string PartSubType
    {
      get { return this.m_PartSubType; }
      set { this.m_PartSubType = value; }
    }

    /// <summary>
    /// Length unit Unit/Imperial
    /// </summary>
    [XmlAttribute()]
    public string LengthUnit
    {
      get { return this.m_LengthUnit; }
      set { this.m_LengthUnit = value; }
    }

    
    /// <summary>
    /// Length unit Unit/Imperial
    /// </summary>
    [XmlIgnore]
    public int EUnit
    {
      get
      {
        // Derived from the LengthUnit string, and the setter writes the unit string back, so both
        // views always agree.
        NominalDiameter nd = new NominalDiameter(this.m_LengthUnit, 0);
        return (int)(nd.EUnits);
      }
      set
      {
        NominalDiameter nd = new NominalDiameter();
        nd.EUnits = (Units)value;
        this.LengthUnit = nd.Units;
      }
    }

    /// <summary>
    /// The file name of the package file.
    /// </summary>
    [XmlIgnore()]
    public string PackageFileName
    {
      get { return this.m_PackageFileName; }
      set { this.m_PackageFileName = value; }
    }

    /// <summary>
    /// Elevation from the location of device origin to closest ground level
    /// </summary>
    [XmlAttribute()]
    public double Elevation
    {
      get { return this.m_Elevation; }
      set { this.m_Elevation = value; }
    }

    /// <summary>
    /// A list of properties for piece of equipment which describes special
    /// protrusions, features or ancillaries that a piece of equipment can have.
    /// </summary>
    public ParameterList Parameters
    {
      get { return this.m_Params; }
    }

    /// <summary>
    /// A list of categories assigned to equipment types.
    /// </summary>
    public List<CategoryInfo> Categories
    {
      get { return this.m_Categs; }
    }

    /// <summary>
    /// A list of properties assigned to equipment types.
    /// </summary>
    public PropertyList PartProperties
    {
      get { return this.m_Properties; }
    }

    /// <summary>
    /// A list of nozzles assigned to equipment types.
    /// </summary>
    public List<NozzleInfo> Nozzles
    {
      get { return this.m_Nozzles; }
    }

    /// <summary>
    /// Backed by the "Tag" part property. The setter does nothing when that property does not exist
    /// and never adds it.
    /// </summary>
    [XmlIgnore]
    public string EquipmentTag
    {
      get
      {
        PropertyInfo p = this.PartProperties["Tag"];
        if(p!=null)
        {
          return p.Value;
        }
        return String.Empty;
      }
      set
      {
        PropertyInfo p = this.PartProperties["Tag"];
        if (p != null)
        {
          p.Value = value;
        }
      }
    }

    /// <summary>
    /// Serialize this object to an XML file
    /// </summary>
    /// <param name="filename">The file name of where to store.</param>
    public void ToXmlFile(string filename)
    {
      using (StreamWriter f = new StreamWriter(filename))
      {
        this.ToXmlStreamWriter(f);
        f.Close();
      }
    }

    /// <summary>
    /// Serialize this object to an XML stream
    /// </summary>
    /// <param name="stream">The stream to write to</param>
    public void ToXmlStream(Stream stream)
    {
      // Disposing the writer also closes the given stream, so callers can't write to it
      // afterwards.
      using (StreamWriter f = new StreamWriter(stream))
      {
        this.ToXmlStreamWriter(f);
      }
    }
  
    /// <summary>
    /// Serialize this object into an XML stream writer
    /// </summary>
    /// <param name="writer">The stream writer to write to</param>
    public void ToXmlStreamWriter(StreamWriter writer)
    {
      // Built on first use and shared by every read and write after that.
      if (s_serializer == null)
      {
        s_serializer = new XmlSerializer(this.GetType());
      }
      s_serializer.Serialize(writer, this);
    }

    /// <summary>
    /// Deserialize the contents of a XML stream to this object.
    /// </summary>
    /// <param name="filename">The XML file to be read.</param>
    /// <returns>The EquipmentType object.</returns>
    public static EquipmentType FromXmlFile(string filename)
    {
      EquipmentType et = null;
      using (StreamReader f = new StreamReader(filename))
      {
        try
        {
          et = FromXmlStreamReader(f);
        }
        finally
        {
          f.Close();
        }
      }
      return et;
    }

    /// <summary>
    /// Deserialize an object from an XML stream reader.
    /// </summary>
    /// <param name="reader">The stream reader to read.</param>
    /// <returns>The EquipmentType object.</returns>
    public static EquipmentType FromXmlStreamReader(StreamReader reader)
    {
      if (s_serializer == null)
      {
        s_serializer = new XmlSerializer(typeof(EquipmentType));
      }
      return (EquipmentType)s_serializer.Deserialize(reader);
    }

    /// <summary>
    /// Derserialize object from XML stream.
    /// </summary>
    /// <param name="stream">The input stream to read.</param>
    /// <returns>The EquipmentType object.</returns>
    public static EquipmentType FromXmlStream(Stream stream)
    {
      EquipmentType et = null;
      using (StreamReader f = new StreamReader(stream))
      {
        try
        {
          et = FromXmlStreamReader(f);
        }
        finally
        {
          f.Close();
        }
      }
      return et;
    }

    /// <summary>
    /// Serialize this object to a binary (gzipped) file.
    /// </summary>
    /// <param name="filename">The file to be written.</param>
    public void ToBinaryFile(string filename)
    {
      using (FileStream fs = File.Create(filename))
      {
        this.ToBinaryStream(fs);
        fs.Close();
      }
    }

    /// <summary>
    /// Serialize this object to a binary (gzipped) file.
    /// </summary>
    /// <param name="stream">The stream to write.</param>
    public void ToBinaryStream(Stream stream)
    {
      // leaveOpen keeps the caller's stream open. The compressed data is complete only when this
      // using ends and the gzip stream flushes its last block.
      using (GZipStream gzs = new GZipStream(stream, CompressionMode.Compress, true))
      {
        this.ToXmlStream(gzs);
      }
    }

    /// <summary>
    /// Deserialize contents of gzip stream.
    /// </summary>
    /// <param name="stream">The binary (gzipped) stream to read.</param>
    /// <returns>The read object.</returns>
    public static EquipmentType FromBinaryStream(Stream stream)
    {
      EquipmentType et = null;
      // leaveOpen keeps the caller's stream open after the XML is read.
      using (GZipStream gzs = new GZipStream(stream, CompressionMode.Decompress, true))
      {
        et = FromXmlStream(gzs);
      }
      return et;
    }

    /// <summary>
    /// Serialize fabricated equipment details into the CAD registry.
    /// </summary>
    public void ToRegistry(IConfigurationSection gsec)
    {
      // Layout read back by LoadFromRegistry: a GUID subsection with LengthUnit, Properties,
      // Parameters, and numbered Categories and Nozzles children holding __Name__, plus a Count.
      IConfigurationSection et = gsec.CreateSubsection(this.GUID);
      et.WriteProperty("LengthUnit", this.LengthUnit);
      using (IConfigurationSection p = et.CreateSubsection("Properties"))
      {
        foreach (PropertyInfo pi in this.PartProperties)
        {
          // Tag and hidden properties are not stored, so each instance keeps its own tag.
          if (!pi.Name.Equals("Tag") &&  !pi.IsHidden())
          {
            p.WriteProperty(pi.Name, pi.Value);
          }
        }
      }

      using (IConfigurationSection p = et.CreateSubsection("Parameters"))
      {
        foreach (ParameterInfo pi in this.Parameters)
        {
          p.WriteProperty(pi.Name, pi.Value);
        }
      }

      using (IConfigurationSection cl = et.CreateSubsection("Categories"))
      {
        int j = 0;
        foreach (CategoryInfo ci in this.Categories)
        {
          using (IConfigurationSection p = cl.CreateSubsection(j.ToString()))
          {
            p.WriteProperty("__Name__", ci.Name);
            foreach (ParameterInfo pi in ci.Parameters)
            {
              p.WriteProperty(pi.Name, pi.Value);
            }
          }
          j++;
        }
        // Count is written after the children and equals the number written.
        cl.WriteProperty("Count", j);
      }
      
      using(IConfigurationSection cl = et.CreateSubsection("Nozzles"))
      {
        int j=0;
        foreach (NozzleInfo ni in this.Nozzles)
        {
          using (IConfigurationSection p = cl.CreateSubsection(j.ToString()))
          {
            p.WriteProperty("__Name__", ni.Name);
            using (IConfigurationSection p1 = p.CreateSubsection("Parameters"))
            {
              foreach (ParameterInfo pi in ni.Parameters)
              {
                p1.WriteProperty(pi.Name, pi.Value);
              }
            }
            using (IConfigurationSection p2 = p.CreateSubsection("Properties"))
            {
              foreach (PropertyInfo pi in ni.PortProperties)
              {
                // SizeRecordId is stored even when hidden; other hidden properties and Tag are
                // not.
                if(pi.Name=="SizeRecordId" || (pi.Name != "Tag" &&  !pi.IsHidden()))
                {
                  p2.WriteProperty(pi.Name, pi.Value);
                }
              }
            }
          }
          j++;
        }
        cl.WriteProperty("Count", j);
      }
      et.Dispose();
    }

    /// <summary>
    /// Scale this equipments parameters
    /// </summary>
    /// <param name="scale"></param>
    public void Scale(double scale)
    {
      // Only parameters are scaled; properties and Elevation keep their values.
      this.Parameters.Scale(scale);
      foreach (CategoryInfo c in this.Categories)
      {
        c.Parameters.Scale(scale);
      }
      foreach (NozzleInfo n in this.Nozzles)
      {
        n.Parameters.Scale(scale);
      }
    }

    /// <summary>
    /// scale the parameters of the equipment to project units.
    /// </summary>
    /// <returns>the scale factor</returns>
    public double ScaleToProject()
    {
      double scale = 0;
      Units project_lengthUnit = Module1.AcPp3dGetCurrentLinearUnit();
      scale = NominalDiameter.GetScale((Units)this.EUnit, project_lengthUnit);
      // A factor of 1 leaves the values untouched. The unit is still switched to the project's,
      // and the factor is returned either way.
      if (scale != 1)
      {
        this.Scale(scale);
      }
      EUnit = (int)project_lengthUnit;
      return scale;
    }

    /// <summary>
    /// Create a template that can be used to alter the properties of a fabricated equipment.
    /// </summary>
    /// <returns>The template object</returns>
    public EquipmentType MakeTemplate()
    {
      // Keeps GUID and type codes, so the template still Equals its source. PartSubType and
      // PackageFileName are not copied.
      EquipmentType et = new EquipmentType();
      et.m_guid = m_guid;
      et.m_PartType = m_PartType;
      et.m_Type = m_Type;
      et.m_SubType = m_SubType;
      et.m_Name = m_Name;
      et.m_Elevation = m_Elevation;
      et.m_LengthUnit = this.m_LengthUnit;
      et.m_Params = m_Params.MakeTemplate();
      et.m_Properties = m_Properties.MakeTemplate();

      foreach (CategoryInfo c in m_Categs)
      {
        et.m_Categs.Add(c.MakeTemplate());
      }

      foreach (NozzleInfo n in m_Nozzles)
      {
        et.m_Nozzles.Add(n.MakeTemplate());
      }
      return et;  
    }

    /// <summary>
    /// Apply the changes to properties defiend in a template to a fabricated equipment.
    /// </summary>
    /// <remarks>It is an error to call this method on a non-fabricated equipment or on a template.</remarks>
    /// <param name="tmplt">The template containing refined property values</param>
    /// <param name="dlm">Data links manager to use for property acquisition.</param>
    public void MergeTemplate(EquipmentType tmplt, DataLinksManager dlm, bool bInteractive)
    {
      // The template's length unit is taken as is, with no scaling.
      this.m_LengthUnit = tmplt.m_LengthUnit;
      // merge the template into us
      m_Params.MergeTemplate(tmplt.m_Params);
      m_Properties.MergeTemplate(tmplt.m_Properties);
      // Fabricated equipment is rebuilt from the template. Categories whose name is not a known
      // primitive are dropped, and nozzles are recreated with fresh properties and parameters
      // before the template values go in.
      if (IsFabricatedEquipment())
      {
        this.m_Categs.Clear();
        EquipmentPrimitives dict = EquipmentPrimitives.GetPrimitives();
        foreach (CategoryInfo tc in tmplt.m_Categs)
        {
          if (dict.ContainsKey(tc.Name))
          {
            // the info is from the template, but we need
            // the display name and tooltip from the master copy
            CategoryInfo c = dict[tc.Name];
            if (c == null)
            {
              c = new CategoryInfo(tc.Name, tc.DisplayName, tc.Tooltip);
            }
            else
            {
              // A clone, so the merge never alters the shared primitives entry.
              c = (CategoryInfo)c.Clone();
            }
            c.MergeTemplate(tc);
            this.m_Categs.Add(c);
          }
        }

        this.m_Nozzles.Clear();
        foreach (NozzleInfo tn in tmplt.m_Nozzles)
        {
          NozzleInfo n = new NozzleInfo(tn.Name, tn.DisplayName, tn.Tooltip,tn.PortIndex);
          n.InitPropertyList(dlm,true);
          // A LOC value from the template, when present, seeds the new nozzle's parameters.
          PropertyInfo loc = tn.Parameters["LOC"];
          if(loc==null)
          {
            n.InitParameterList(true, bInteractive);
          }
          else
          {
            n.InitParameterList(true, bInteractive, loc.Value.ToString());
          }
          n.MergeTemplate(tn);
          this.m_Nozzles.Add(n);
        }
        //CopyElevation
        this.m_Elevation = tmplt.m_Elevation;
      }
      else
      {
        // merge template categories into this list
        foreach (CategoryInfo tc in tmplt.m_Categs)
        {
          foreach (CategoryInfo c in this.m_Categs)
          {
            if (tc.Equals(c))
            {
              c.MergeTemplate(tc);
              break;
            }
          }
        }


        foreach (NozzleInfo tn in tmplt.m_Nozzles)
        {
          foreach (NozzleInfo n in this.m_Nozzles)
          {
            if (tn.Name.Equals(n.Name))
            {
              n.MergeTemplate(tn);
              break;
            }
          }
        }
      }
    }
    /// <summary>
    /// Format this instance in the form necessary for PPView.
    /// </summary>
    /// <returns>A string containing the definition for this instance.</returns>
    public string ToDefinitionString()
    {
      // Order: equipment parameters, then each category's, then each nozzle's.
      ParameterList all = new ParameterList();
      // A using on null is allowed, so this works whether or not ParameterList is disposable.
      using (all as IDisposable)
      {
        all.AddRange(this.m_Params);
        foreach (CategoryInfo c in m_Categs)
        {
          all.AddRange(c.Parameters);
        }
        foreach (NozzleInfo n in m_Nozzles)
        {
          all.AddRange(n.Parameters);
        }
        return all.ToString();
      }
    }
    /// <summary>
    /// Initialize the tooltips for this instance.
    /// </summary>
    public void InitTooltips()
    {
      // Tooltip is set to empty first, so later calls skip the lookup even when no metadata was
      // found.
      if (this.IsParametricEquipment() && this.Tooltip == null)
      {
        this.Tooltip = String.Empty;
        PnP3dContentManager cm = PnP3dContentManager.getContentManager();
        if (cm != null)
        {
          PnP3dACPAdapter adapter = cm.findAdapterByContentDomain("P3D") as PnP3dACPAdapter;
          if (adapter != null)
          {
            PnP3dACPScript md = adapter.getMetaData(this.Name);
            if (md != null)
            {
              foreach (PnP3dACPParam p in md.Params)
              {
                // Search order is own parameters, then categories, then nozzles; the first match
                // wins.
                ParameterInfo op = this.Parameters[p.ParamName];
                if (op == null)
                {
                  foreach (CategoryInfo c in this.Categories)
                  {
                    op = c.Parameters[p.ParamName];
                    if (op != null)
                    {
                      break;
                    }
                  }
                }
                if (op == null)
                {
                  foreach (NozzleInfo n in this.Nozzles)
                  {
                    op = n.Parameters[p.ParamName];
                    if (op != null)
                    {
                      break;
                    }
                  }
                }
                if (op != null)
                {
                  // Hidden parameters keep their display name but still get the long tip.
                  if (!op.IsHidden())
                  {
                    op.DisplayName = p.ShortTip;
                  }
                  op.Tooltip = p.LongTip;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Save this instance to a package file.
    /// </summary>
    public void SavePackage()
    {
      // OpenOrCreate keeps the rest of an existing package; only the equipment part and its
      // relationship are replaced.
      using (Package package = Package.Open(this.m_PackageFileName, FileMode.OpenOrCreate))
      {
        Uri uri = new Uri(EquipmentTypeUri, UriKind.Relative);
        Uri parturi = PackUriHelper.CreatePartUri(uri);
        //delete the existing equipment
        package.DeletePart(parturi);

        // create and add the new part
        PackagePart part = package.CreatePart(parturi, "text/xml", CompressionOption.Normal);
        // Packages refuse to create a part whose URI already exists, hence the delete just before.
        MemoryStream f = new MemoryStream();
        this.ToXmlStream(f);
        // ToXmlStream closed f. ToArray still works on a closed MemoryStream, so the bytes are
        // copied into a fresh readable one.
        f = new MemoryStream(f.ToArray());
        f.Position = 0;
        using (Stream target = part.GetStream(FileMode.Create, FileAccess.Write)) CopyStream(f, target);
        f.Dispose();

        // remove the old relationship
        package.DeleteRelationship(PkgPlantEquipmentType);

        // create the new relationship
        package.CreateRelationship(part.Uri, TargetMode.Internal, PkgPlantEquipmentTypeType, PkgPlantEquipmentType);

        // close the package
      }
    }
    
    /// <summary>
    /// Create a package file.
    /// </summary>
    /// <param name="packageFileName">Name of the file to be created.</param>
    public void CreatePackage(string packageFileName)
    {
      // Later SavePackage calls write to this file.
      this.m_PackageFileName = packageFileName;
      this.SavePackage();
    }

    #endregion Serialization

    #region Protected Methods
    /// <summary>
    /// Callback to tell the thumbnail generator to stop.
    /// </summary>
    /// <returns>False always</returns>
    protected static bool ThumbnailCallback()
    {
      // Returning false tells the thumbnail generator not to abort.
      return false;
    }

    /// <summary>
    /// Copy the data from the source to the target stream
    /// </summary>
    /// <param name="source">The source stream</param>
    /// <param name="target">The target stream</param>
    protected static void CopyStream(Stream source, Stream target)
    {
      // Copies from the source's current position until Read returns 0, in 4096-byte chunks. An
      // empty source writes nothing.
      int cnt = 0;
      byte[] buffer = new byte[4096];
      cnt = source.Read(buffer, 0, 4096);
      if (cnt > 0)
      {
        do
        {
          target.Write(buffer, 0, cnt);
          cnt = source.Read(buffer, 0, 4096);
        } while (cnt > 0);
      }
    }

    /// <summary>
    /// Returns the URL for referencing the plant equipment type under a new relationship
    /// </summary>
    /// <param name="package">The package</param>
    /// <param name="relid">Relation ID</param>
    /// <param name="reltype">Relation type</param>
    /// <returns>The path for the package part object as a string</returns>
    protected static PackagePart GetPackagePart(Package package, string relid, string reltype)
    {
      // Null unless the relationship exists with exactly this type (case-sensitive). Its target is
      // resolved against the package root.
      PackagePart partPackage = null;
      PackageRelationship prs = package.GetRelationship(relid);
      if (prs != null && 
         String.Compare(prs.RelationshipType, reltype) == 0)
      {
        Uri baseUri = new Uri("/",UriKind.Relative);
        Uri uri = PackUriHelper.ResolvePartUri(baseUri, prs.TargetUri);
        partPackage = package.GetPart(uri);
      }
      return partPackage;
    }
    #endregion Protected Methods

    #region Protected Members

    /// <summary>
    /// Static serializer object used when reading and writing instances.
    /// </summary>
    protected static XmlSerializer s_serializer = null;
    /// <summary>
    /// Internal callback object for generating thumbnails.
    /// </summary>
    protected static Image.GetThumbnailImageAbort thumbCallback = null;
    /// <summary>
    /// Name of the equipment metadata preview in a package.
    /// </summary>
    protected static string EquipmentTypeUri = "content\\EquipmentType.xml";
    /// <summary>
    /// Package relation ID for equipment type.
    /// </summary>
    protected static string PkgPlantEquipmentType = "PlantEquipmentType";
    /// <summary>
    /// Package relation type for equipment type.
    /// </summary>
    protected static string PkgPlantEquipmentTypeType  = "Plant/Equipment/EquipmentType";
    /// <summary>
    /// Package relation tyep for preview image.
    /// </summary>
    protected static string PkgPlantEquipmentPreviewType = "Plant/Equipment/Preview";
    /// <summary>
    /// The GUID of this equipment type.
    /// </summary>
    protected string m_guid;
    /// <summary>
    /// Part type.
    /// </summary>
    protected string m_PartType;
    /// <summary>
    /// Part sub-type.
    /// </summary>
    protected string m_PartSubType;

    /// <summary>
    /// Type of this equipment.
    /// </summary>
    protected string m_Type;
    /// <summary>
    /// Sub-type of this equipment.
    /// </summary>
    protected string m_SubType;
    /// <summary>
    /// Name of the file to save to.
    /// </summary>
    protected string m_PackageFileName;

    /// <summary>
    /// Parameter list for this equipment.
    /// </summary>
    protected ParameterList m_Params;
  
    /// <summary>
    /// Property list for this equipment.
    /// </summary>
    protected PropertyList m_Properties;

    /// <summary>
    /// Category list for this equipment
    /// </summary>
    protected List<CategoryInfo> m_Categs;

    /// <summary>
    /// List of nozzles for this equipment
    /// </summary>
    protected List<NozzleInfo> m_Nozzles;

    /// <summary>
    /// elevation from the location of device origin to closest ground level
    /// </summary>
    protected double m_Elevation;
    /// <summary>
    /// Length unit
    /// </summary>
    protected string m_LengthUnit;
    #endregion Protected Members
  }
}
