/*
 * Describes an equipment nozzle that is serialized to XML: its port index, name and end type, the
 * nozzle types it accepts, its parameters, a property list and port GUIDs. Tag, size record,
 * pressure class and facing are not separate fields; they are read and written through the
 * property list by key. Tag text is built from format fields supplied by the data links manager.
 * FindPart resolves the stored size record, trying a migration table when the direct lookup fails,
 * and MakePart passes the located part's unit, scale, port count and geometry on to the longer
 * overload.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Globalization;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.AcPp3dCommonUi;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ObjectManager;
using Autodesk.ProcessPower.P3dObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnPCommonDbx;
using Autodesk.ProcessPower.PartsRepository.MappingTemplate;
using PartSizeProperties = Autodesk.ProcessPower.PnP3dObjects.PartSizeProperties;


namespace Autodesk.ProcessPower.PnP3dEquipment
{
    //
    // Nozzle type (renamed from Term)
    //
    [Serializable]
    [XmlType("NozzleInfo", IncludeInSchema = false)]
    public partial class NozzleInfo : BaseInfo
    {
        protected int m_PortIndex = 0;
        protected string m_PortName = null;
        protected string m_EndType = null;
        protected string m_PartSubType = null;
        protected List<NozzleType> m_NozzleTypes = null;
        protected ParameterList m_Params = null;
        /// <summary>
        /// Backs every property read through safeGet and safeSet, so keys such as Tag exist only if
        /// this list contains them.
        /// </summary>
        protected PropertyList m_Properties = null; 
        protected List<string> m_PortGUIDs = null;

        #region helper stuffs
	
		/// <summary>
		/// Returns an empty string when the key is absent, so callers of the derived properties do
		/// not need to test for a missing entry.
		/// </summary>
		protected string safeGet(string key)
		{
			PropertyInfo prop = this.PortProperties[key];
			string result;
			if (prop != null)
			{
				result = prop.Value;
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}
		/// <summary>
		/// Ignores keys that are not in the list, so setting a property the nozzle lacks silently
		/// does nothing.
		/// </summary>
		protected void safeSet(string key, string value)
		{
			PropertyInfo prop = this.PortProperties[key];
			if (prop != null)
			{
				prop.Value = value;
			}
		}
		#endregion

        //CTOR for copying
        public NozzleInfo(NozzleInfo other)
            : base(other)
        {
            m_EndType = other.m_EndType;
            m_PortName = other.m_PortName;
            m_PortIndex = other.m_PortIndex;
            m_PartSubType = other.m_PartSubType;
            // Clones both lists and each nozzle type, and copies the GUID strings into a new list,
            // so changes to the copy do not reach the source's collections.
            m_Params = (ParameterList)other.m_Params.Clone();
            m_Properties = (PropertyList)other.m_Properties.Clone();
	
            m_NozzleTypes = new List<NozzleType>();
            foreach (NozzleType nt in other.m_NozzleTypes)
            {
                m_NozzleTypes.Add((NozzleType)nt.Clone());
            }

            m_PortGUIDs = new List<string>();
            foreach (string guid in other.PortGUIDs)
            {
                m_PortGUIDs.Add(guid);
            }
        }

        /// <summary>
        /// The port name, end type and subtype stay null until they are set or merged from a
        /// template.
        /// </summary>
        public NozzleInfo(string name, string displayName, string tooltip, int index)
            : base(name, displayName, tooltip)
        {
            m_Params = new ParameterList();
            m_NozzleTypes = new List<NozzleType>();
            m_Properties = new PropertyList();
            m_PortIndex = index;

            m_PortGUIDs = new List<string>();
        }

        //default constructor needed for serialization
        public NozzleInfo()
        {
            m_Params = new ParameterList();
            m_NozzleTypes = new List<NozzleType>();
            m_Properties = new PropertyList();
            m_PortGUIDs = new List<string>();
        }

        public override object Clone()
        {
            return new NozzleInfo(this);
        }

        public void InitParameterList(bool bFabricated, bool bInteractive)
        {
            // Calls the overload with null as its third argument.
            InitParameterList(bFabricated, bInteractive, null);
        }

        /// <summary>
        /// Fetches default values for every Nozzle property along with the tag's format fields.
        /// Each default whose name matches a tag field is written into the matching property; a
        /// null default becomes an empty string. Names and values are parallel collections, so
        /// index i pairs one with the other. Finally Tag itself is cleared.
        /// </summary>
        public void ResetTagRelatedProperties(DataLinksManager dlm)
        {
            StringCollection names = null;
            StringCollection values = null;
            dlm.GetDefaultValuesForAllProperties("Nozzle", ref names, ref values);
            // Uses the null object id and no current tag, since only the field property names are
            // needed here.
            FormatField[] tagFields = RetrieveNozzleTagFields(dlm, PpObjectId.Null, null);

            for (int i = 0; i < names.Count; i++)
            {
                string tagName = names[i];
                for (int j = 0; j < tagFields.Length; j++)
                {
                    FormatField formatField = tagFields[j];
                    if (tagName == formatField.msPropertyName)
                    {
                        PropertyInfo property = m_Properties[tagName];
                        if (property != null)
                        {
                            property.Value = values[i] ?? string.Empty;
                        }
                    }
                }
            }

            // Runs after the field reset, so the tag ends up empty even when Tag was also one of
            // the tag fields.
            PropertyInfo propertyTag = m_Properties["Tag"];
            if (propertyTag != null)
                propertyTag.Value = string.Empty;
        }

        [XmlAttribute]
        public string PortName
        {
            get { return m_PortName; }
            set { m_PortName = value; }
        }

        [XmlAttribute]
        public int PortIndex
        {
            get { return m_PortIndex; }
            set { m_PortIndex = value; }
        }

        public PropertyList PortProperties
        {
            get { return m_Properties; }
        }

        [XmlAttribute]
        public string EndType
        {
            get { return m_EndType; }
            set { m_EndType = value; }
        }

        /// <summary>
        /// Marked XmlIgnore because the value is stored in the property list rather than in its own
        /// field.
        /// </summary>
        [XmlIgnore]
        public string NozzleTag
        {
            get { return this.safeGet("Tag"); }
            set { this.safeSet("Tag", value); }
        }

        [XmlIgnore]
        public string PartSizeRecordId
        {
            get { return this.safeGet("SizeRecordId"); }
            set { this.safeSet("SizeRecordId", value); }
        }
        
        [XmlIgnore]
        public string PressureClass
        {
            get { return this.safeGet("PressureClass"); }
            set { this.safeSet("PressureClass", value); }
        }

        [XmlIgnore]
        public string Facing
        {
            get { return this.safeGet("Facing"); }
            set { this.safeSet("Facing", value); }
        }

        /// <summary>
        /// Joins each non-null field's value followed by its delimiter. For example, fields "N"
        /// with "-" and "12" with "" give "N-12". A delimiter is added after the last field too.
        /// When bRetrieve is true, fields taken from a property also write their value back into
        /// the matching port property.
        /// </summary>
        public string MakeNozzleTag(DataLinksManager dlm, PpObjectId id, bool bRetrieve)
        {
            FormatField[] formatFieldArray = RetrieveNozzleTagFields(dlm, id,NozzleTag);

	        PropertyList propertyList = PortProperties;

	        string tag = string.Empty;
            for (int i = 0; i < formatFieldArray.Length; i++)
            {
                FormatField formatField = formatFieldArray[i];
                if (formatField != null)
                {
                    string propname = null;
                    if (formatField.meSource == FormatSource.Property)
                    {
                        propname = formatField.msPropertyName;
                    }
                    tag += formatField.msValue;
                    tag += formatField.msDelimiter;
                    if (propname != null)
                    {
                        PropertyInfo propInfo = propertyList[propname];
                        if (propInfo != null && bRetrieve)
                        {
                            propInfo.Value = formatField.msValue;
                        }
                    }
                }
            }

            return tag;
        }
       
        [XmlIgnore]
        public string NozzleEndType
        {
            get { return this.safeGet("EndType"); }
        }
        
        [XmlIgnore]
        public string LongDescription
        {
            get { return this.safeGet("PartSizeLongDesc"); }
        }

        /// <summary>
        /// Write-only; stores the index in the LOC parameter as invariant-culture text (7 becomes
        /// "7") and does nothing when that parameter is absent.
        /// </summary>
        [XmlIgnore]
        public int LocationIndex
        {
            set
            {
                PropertyInfo propInfo = this.Parameters["LOC"];
                if (propInfo != null) propInfo.Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [XmlAttribute]
        public string PartSubType
        {
            get { return m_PartSubType; }
            set { m_PartSubType = value; }
        }

        public ParameterList Parameters
        {
            get { return m_Params; }
        }

        /// <summary>
        /// Individual types that this nozzle can accept
        /// </summary>
        public List<NozzleType> NozzleTypes
        {
            get { return m_NozzleTypes; }
        }

        [XmlIgnore]
        public List<string> PortGUIDs
        {
            get { return m_PortGUIDs; }
        }
        
        /// <summary>
        /// The template keeps the name, display name, port index and type strings, with a null
        /// tooltip. Nozzle types and port GUIDs are not copied, so the constructor leaves them as
        /// empty lists.
        /// </summary>
        public NozzleInfo MakeTemplate()
        {
            NozzleInfo newItem = new NozzleInfo(m_Name, m_DisplayName, null,m_PortIndex);

            newItem.m_EndType = m_EndType;
            newItem.m_PortName = m_PortName;
            newItem.m_PartSubType = m_PartSubType;

            //params
            newItem.m_Params = m_Params.MakeTemplate();
            newItem.m_Properties = m_Properties.MakeTemplate();

            return newItem;
        }

        /// <summary>
        /// Overwrites the end type, port name and subtype with the template's values, even when
        /// those are null, then lets each list merge its counterpart.
        /// </summary>
        public void MergeTemplate(NozzleInfo tmplt)
        {
            this.m_EndType = tmplt.m_EndType;
            this.m_PortName = tmplt.m_PortName;
            this.m_PartSubType = tmplt.m_PartSubType;

            this.m_Params.MergeTemplate(tmplt.m_Params);
            this.m_Properties.MergeTemplate(tmplt.m_Properties);
        }

        /// <summary>
        /// Returns null when the size record id is empty or "." and otherwise looks up the part
        /// directly. On a miss, and if the migration table exists, it takes the first row mapping
        /// the old id to a new one, retries with that, and on success stores the new id so later
        /// lookups find the part directly. new Guid throws FormatException for text that is not a
        /// GUID.
        /// </summary>
        public Part FindPart(PartsRepository.PartsRepository rep)
        {
            string piece = this.PartSizeRecordId;
            if (!string.IsNullOrEmpty(piece) && piece != ".")
            {
                Part mgdPart = rep.FindPart(piece);
                if (mgdPart == null)
                {
                    PnPDatabase database = rep.Database;
                    if (database.Tables.Contains("MigratePartSizeRecordIds"))
                    {
                        PnPSelectFilter filter = database.Tables["MigratePartSizeRecordIds"].PrepareFilter("OldPartSizeRecordId=:GUID");
                        PnPFilterParameter guidParam = filter.Parameters["GUID"];
                        guidParam.ParamType = typeof(Guid);
                        guidParam.Value = new Guid(piece);
                        PnPRow[] rows = filter.Execute(null, false);
                        if (rows.Length > 0)
                        {
                            piece = rows[0]["NewPartSizeRecordId"].ToString();
                            mgdPart = rep.FindPart(new Guid(piece));
                            if (mgdPart != null)
                            {
                                this.PartSizeRecordId = piece;
                            }
                        }
                    }
                }
                return mgdPart;
            }
            return null;
        }

        /// <summary>
        /// With a null part the defaults are passed through: scale 1.0, unknown unit, two ports and
        /// empty geometry names. Otherwise the scale converts from the part's linear unit to the
        /// current drawing unit.
        /// </summary>
        public PartSizeProperties MakePart(Part mgdPart, DataLinksManager dlm)
        {
            double partScale = 1.0;
            Units linearUnit = Units.Unknown;
            int portCount = 2;
            string fileName = string.Empty;
            string geomName = string.Empty;
            if (mgdPart != null)
            {
                linearUnit = mgdPart.LinearUnit;
                partScale = NominalDiameter.GetScale(linearUnit, AcPp3dUtils.AcPp3dGetCurrentLinearUnit());
                portCount = mgdPart.Ports.Count;
                fileName = mgdPart.Geometry.Definition;
                geomName = mgdPart.Geometry.Name;
            }
            return MakePart(mgdPart, dlm, geomName, fileName, portCount, partScale, linearUnit);
        }
    }
}
