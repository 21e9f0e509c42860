/*
 * Wraps one catalog part for the placeholder and custom-part tools, plus static helpers that find
 * the piping spec folder, the custom-parts spec folder and the "P3D" content adapter, and that
 * open the imperial or metric spec repositories from "<name>.pspc" paths. An instance holds a Part
 * and builds two lists lazily. PartProperties copies fixed part fields and first-port values.
 * Parameters parses the part's geometry definition "name=value,..." and keeps the entries the
 * content script declares. ToDefinitionString turns that list back into a definition string, and
 * Clone copies fields through the copy constructor with the Part shared. Unsafe helpers turn
 * native data-link and object-id pointers into managed objects.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.PnP3dContentMgd;

namespace Autodesk.ProcessPower.PnP3dPlaceholderUtil
{
	using Project = Autodesk.ProcessPower.ProjectManager.Project;

	public partial class PlaceholderType : BaseInfo
	{
		/// <summary>
		/// Stays null until the PartProperties getter calls RetrieveProperties; the setter can
		/// replace it directly.
		/// </summary>
		protected PropertyList		m_Properties;
		/// <summary>
		/// Stays null until the Parameters getter calls RetrieveParametersFromSpec, which leaves it
		/// null when it fails before creating the list.
		/// </summary>
		protected ParameterList		m_Parameters;
		/// <summary>
		/// Read through PartType, whose getter fills it from m_part.PartType while it is still
		/// null.
		/// </summary>
		protected string			m_PartType;
		protected string			m_PartDisplayName;
		/// <summary>
		/// Source for properties, parameters and the fallback part type; copies share this
		/// reference instead of cloning it.
		/// </summary>
		protected Part				m_part;
		/// <summary>
		/// Set here only by the copy constructor or by Image, which writes "CPP" for pipe parts.
		/// </summary>
		protected string			m_scriptName;
		/// <summary>
		/// Cached result of Image; once non-null it is returned without asking the adapter again.
		/// </summary>
		protected Bitmap			m_Image;
		protected bool				m_bImperial;
		
		/// <summary>
		/// The null-conditional clones keep null fields null instead of throwing, so a copy of a
		/// half-filled instance is still lazily filled later.
		/// </summary>
		public PlaceholderType(PlaceholderType other)
            : base(other)
		{
			m_Parameters	= (ParameterList)other.m_Parameters?.Clone ();
			m_Properties	= (PropertyList)other.m_Properties?.Clone ();
			m_part			= other.m_part;
			m_PartType		= (string) other.m_PartType?.Clone ();
			m_bImperial		= other.m_bImperial;
			m_Image			= (Bitmap) other.m_Image?.Clone ();
			m_scriptName	= (string) other.m_scriptName?.Clone ();

			m_PartDisplayName = (string)other.m_PartDisplayName?.Clone();
		}

		public PlaceholderType()
		{
			m_Parameters	= null;
			m_Properties	= null;
			m_part			= null;
			m_PartType		= null;
			m_bImperial		= true;
			m_Image			= null;
			m_scriptName	= null;
			m_PartDisplayName = null;
		}

		/// <summary>
		/// Returns an empty string, not null, when the content config singleton is unavailable, so
		/// callers test with IsNullOrEmpty.
		/// </summary>
		public static string CustomPartSpecsFolderPath ()
		{
			PnP3dContentConfig pnP3dContentConfig = PnP3dContentConfig.GetInstance ();

			if (null == pnP3dContentConfig)
			{
				return string.Empty;
			}

			return pnP3dContentConfig.CPackCommon.CustomPartsSepcsFolderPath;
		}

		/// <summary>
		/// Returns null when no project is open or the project has no "Piping" part.
		/// </summary>
		public static string ProjectSpecFolderPath ()
		{
			PlantProject currentProject = PlantApplication.CurrentProject;
			if(null == currentProject)
				return null;

			Project p = currentProject.ProjectParts["Piping"];
			if(null == p)
				return null;
			PipingProject pip = (PipingProject) p;

			return pip.SpecSheetsDirectory ;
		}

		/// <summary>
		/// Null when there is no content manager or the "P3D" adapter is not a PnP3dACPAdapter.
		/// </summary>
		public static PnP3dACPAdapter GetACPAdapter ()
		{
			PnP3dContentManager cm = PnP3dContentManager.getContentManager ();
			if (null != cm)
			{
				return cm.findAdapterByContentDomain ("P3D") as PnP3dACPAdapter;
			}
			return null;
		}

		/// <summary>
		/// Falls back to Imperial when no "Piping" project part is available.
		/// </summary>
		public static ProjectUnitsType GetProjectUnitsType ()
		{
			Project p = PlantApplication.ProjectPart("Piping");
			if(null == p)
				return ProjectUnitsType.Imperial ;

			return ((PipingProject)p).ProjectUnitsType;
		}

		public static string GetPlaceholderSpecName ( bool bImperial )
		{
			if(!bImperial)
				return "PlaceHolder Metric";
			else
				return "PlaceHolder Imperial";
		}

		public static string GetCustomPartsSpecName ( bool bImperial )
		{
			if(!bImperial)
				return "CustomParts Metric";

			return "CustomParts Imperial";
		}
        
		/// <summary>
		/// For bImperial false this opens "&lt;SpecSheetsDirectory&gt;\PlaceHolder Metric.pspc"; it
		/// returns null when there is no project or piping part, or when Open throws.
		/// </summary>
		public static PartsRepository.PartsRepository GetPlaceholderRepository(bool bImperial)
		{
			PartsRepository.PartsRepository rep = null;

			string spec = GetPlaceholderSpecName ( bImperial );

			spec = spec + ".pspc";
            
			rep = null;

			PlantProject currentProject = PlantApplication.CurrentProject;
			if(null == currentProject)
				return null;
			Project p = currentProject.ProjectParts["Piping"];
			if(null == p)
				return null;
			PipingProject pip = (PipingProject) p;
			{
				if(rep == null)
				{
					string fileName = pip.SpecSheetsDirectory + "\\" + spec;
					try
					{
						rep = PartsRepository.PartsRepository.Open ( fileName );
					}
					catch(Exception)
					{
					}
				}
			}
            
			return rep;
		}

		/// <summary>
		/// Opens "&lt;custom specs folder&gt;\CustomParts Imperial.pspc" or the Metric one, and
		/// returns null on an empty folder path or on any exception, including one from the config
		/// lookup.
		/// </summary>
		public static PartsRepository.PartsRepository GetCustomPartsRepository(bool bImperial)
		{
			try
			{
				string spec = GetCustomPartsSpecName ( bImperial );  
           
				spec = spec + ".pspc";

				PartsRepository.PartsRepository rep = null;
				string folderPath = string.Empty;

				folderPath = CustomPartSpecsFolderPath();
				if (string.IsNullOrEmpty(folderPath))
				{
					return null;
				}
				spec = folderPath + "\\" + spec;
				rep = PartsRepository.PartsRepository.Open ( spec );
				return rep;
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// The native call yields a pointer that is cast to a GCHandle; its target is read and the
		/// handle is freed at once, so that pointer cannot be used as a handle again.
		/// </summary>
		unsafe public static PnPDatabase GetPnPDatabase(AcPpDataLinksManager * pDLM )
		{
			void* obj;
			unsafe
			{
				obj = PnPDatabase.GetAcPpDataLinksManagerManaged(pDLM);
			}
			System.IntPtr p = new System.IntPtr(obj);
			GCHandle handle = (GCHandle)p;
			PnPDatabase localDb = (PnPDatabase)handle.Target;
			handle.Free();
            
			return localDb;
		}

		unsafe public static bool isPartPlaceholder(int rowId)
		{
			// Fetches the row from the data-links database and hands it to RowContains with
			// "Placeholder".
			PnPRow pRow= GetPnPDatabase(getDataLinkManager()).GetRow(rowId);
			return RowContains(pRow, "Placeholder");
		}

		unsafe public static bool isPartCustomPart(int rowId)
		{
			// Same lookup as isPartPlaceholder, tested with "Custom" instead.
			PnPRow pRow = GetPnPDatabase(getDataLinkManager()).GetRow(rowId);
			return RowContains(pRow, "Custom");
		}

		/// <summary>
		/// Reinterprets the first eight bytes of the native id as a long and wraps that value as
		/// the ObjectId pointer.
		/// </summary>
		unsafe public static ObjectId AcDbObjectIdToObjectId (AcDbObjectId * objId)
		{
			return new ObjectId(new System.IntPtr(*(long*)objId));
		}
        
		/// <summary>
		/// Returns an empty string both when the list is null and when it has no entries.
		/// </summary>
		public string GetStringedParameters ()
		{
			if (m_Parameters != null && m_Parameters.Count != 0)
				return m_Parameters.ToString();
			else
				return string.Empty;
		}

		// Used to find the display name for a part property.

		public static string FindPropertyDisplayName (string tableName, string propName)
		{
			// Falls back to propName when the project has no string table reader or when the
			// localized lookup leaves displayName null or empty.
			string displayName = null;
			Project p = PlantApplication.ProjectPart("Piping");
			PipingProject project = (PipingProject) p;
			displayName = null;

			AppStringTableReader reader = project.OwnerPlantProject.GetStringTableReader();

			if(reader == null)
				return propName;

			reader.FindLocalizedString(AppStringTableReader.StringTableType.PartProperty, tableName, propName, ref displayName);

			if (string.IsNullOrEmpty(displayName) )
				displayName = propName;

			return displayName;
		}

		/// <summary>
		/// Does nothing when m_part is null, leaving m_Properties null; otherwise each call
		/// replaces the list with 16 entries in a fixed order: 14 part fields, then EndType and
		/// MatchingPipeOd, each with Value equal to DefaultValue.
		/// </summary>
		public void RetrieveProperties ()
		{
			if (m_part != null)
			{
				m_Properties = new PropertyList ();

				PropertyInfo p = new PropertyInfo("PartSizeLongDesc",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["PartSizeLongDesc"].ToString();
				p.DefaultValue = m_part["PartSizeLongDesc"].ToString();
				// Display names are looked up under PartType, which falls back to m_part.PartType
				// when no type was set.
				p.DisplayName = FindPropertyDisplayName ( PartType, "PartSizeLongDesc");
				m_Properties.Add ( p );

				p = new PropertyInfo("PnPClassName",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["PnPClassName"].ToString();
				p.DefaultValue = m_part["PnPClassName"].ToString();
				p.DisplayName = FindPropertyDisplayName( PartType, "PnPClassName");
				m_Properties.Add ( p );

				p = new PropertyInfo("PnPID",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["PnPID"].ToString();
				p.DefaultValue = m_part["PnPID"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "PnPID");
				m_Properties.Add ( p );

				p = new PropertyInfo("PartFamilyId",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["PartFamilyId"].ToString();
				p.DefaultValue = m_part["PartFamilyId"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "PartFamilyId");
				m_Properties.Add ( p );

				p = new PropertyInfo("NominalDiameter",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["NominalDiameter"].ToString();
				p.DefaultValue = m_part["NominalDiameter"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "NominalDiameter");
				m_Properties.Add ( p );

				p = new PropertyInfo("NominalUnit",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["NominalUnit"].ToString();
				p.DefaultValue = m_part["NominalUnit"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "NominalUnit");
				m_Properties.Add ( p );

				p = new PropertyInfo("Material",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["Material"].ToString();
				p.DefaultValue = m_part["Material"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "Material");
				m_Properties.Add ( p );

				p = new PropertyInfo("MaterialCode",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["MaterialCode"].ToString();
				p.DefaultValue = m_part["MaterialCode"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "MaterialCode");
				m_Properties.Add ( p );

				p = new PropertyInfo("PressureClass",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["PressureClass"].ToString();
				p.DefaultValue = m_part["PressureClass"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "PressureClass");
				m_Properties.Add ( p );

				p = new PropertyInfo("SizeRecordId",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["SizeRecordId"].ToString();
				p.DefaultValue = m_part["SizeRecordId"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType , "SizeRecordId");
				m_Properties.Add ( p );
                
				p = new PropertyInfo("ContentGeometryTemplate",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["ContentGeometryTemplate"].ToString();
				p.DefaultValue = m_part["ContentGeometryTemplate"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "ContentGeometryTemplate");
				m_Properties.Add ( p );

				p = new PropertyInfo("ContentDomain",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["ContentDomain"].ToString();
				p.DefaultValue = m_part["ContentDomain"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "ContentDomain");
				m_Properties.Add ( p );

				p = new PropertyInfo("Manufacturer",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["Manufacturer"].ToString();
				p.DefaultValue = m_part["Manufacturer"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "Manufacturer");
				m_Properties.Add ( p );
                
				p = new PropertyInfo("PartFamilyLongDesc",
					string.Empty,
					string.Empty, string.Empty);

				p.Value = m_part["PartFamilyLongDesc"].ToString();
				p.DefaultValue = m_part["PartFamilyLongDesc"].ToString();
				p.DisplayName = FindPropertyDisplayName ( PartType, "PartFamilyLongDesc");
				m_Properties.Add ( p );

				p = new PropertyInfo("EndType",
					string.Empty,
					string.Empty, string.Empty);

				p.DisplayName = FindPropertyDisplayName ( PartType, "EndType");

				// The end condition comes from the first port only; a part without ports gets
				// empty strings.
				if(m_part.Ports.Count > 0)
				{
					Port myPort = m_part.Ports[0] ;
					p.Value = myPort.EndCondition;
					p.DefaultValue = myPort.EndCondition ;
				}
				else
				{
					p.Value = string.Empty ;
					p.DefaultValue = string.Empty ;
				}

				m_Properties.Add ( p );

				p = new PropertyInfo("MatchingPipeOd",
					string.Empty,
					string.Empty, string.Empty);

				p.DisplayName = FindPropertyDisplayName ( PartType, "MatchingPipeOd");

				// As with EndType, only the first port is read, and a portless part gets empty
				// strings.
				if(m_part.Ports.Count > 0)
				{
					Port myPort = m_part.Ports[0] ;
					p.Value = myPort["MatchingPipeOd"].ToString();
					p.DefaultValue = myPort["MatchingPipeOd"].ToString();
				}
				else
				{
					p.Value = string.Empty ;
					p.DefaultValue = string.Empty ;
				}

				m_Properties.Add ( p );

			}
		}

		/// <summary>
		/// Returns false on a null part, geometry, definition, adapter or script, and on any
		/// exception while parsing; the early returns leave m_Parameters untouched.
		/// </summary>
		public bool RetrieveParametersFromSpec ()
		{
			if (m_part == null)
				return false;
			try
			{
				PnP3dContentManager cm = new PnP3dContentManager ();
				if (null == cm)
					return false;

				PartGeometry geometry = m_part.Geometry;
				if(geometry == null)
					return false;

				string parameterString = geometry.Definition;
				if(parameterString == null)
					return false;                

				// The adapter is chosen by the geometry's own domain, while the static helpers
				// always use "P3D".
				PnP3dContentAdapter adapter = cm.findAdapterByContentDomain(geometry.Domain);
				if(null == adapter)
					return false;

				PnP3dACPScript script = adapter.getMetaData(m_part);
				if(null == script)
					return false;

				string com;

				if(m_Parameters == null)
					m_Parameters = new ParameterList ();
                    
				// Runs before parsing, so a failure later in the loop returns false with the list
				// empty or partly filled.
				m_Parameters.Clear ();

				StringCollection list = new StringCollection();
				Dictionary<string, string> values = new Dictionary<string,string>();

				int start = 0; 
				int index = 0;

				// Splits on commas, then each piece at its first '=': "D=10,L=50" gives D→"10" and
				// L→"50". A piece without '=' or a repeated name throws, and the catch returns
				// false.
				while(true)
				{
					index = parameterString.IndexOf(',', start);
					if(index == -1)
					{
						com = parameterString.Substring ( start, parameterString.Length - start);
						int equals = com.IndexOf ('=');
						values.Add (com.Substring (0, equals), com.Substring (equals + 1, com.Length - equals - 1));

						// For parts whose type is "Pipe" (any case), OF and L are dropped so they
						// never become parameters.
						if(string.Compare(m_part.PartType, "Pipe", true) == 0)
						{
							if(values.ContainsKey("OF"))
								values.Remove("OF");

							if(values.ContainsKey("L"))
								values.Remove("L");
						}


						// Keeps only parameters that the script declares and the definition
						// contains, in the script's order; the value comes from the definition and
						// the default from the script.
						foreach (PnP3dACPParam p in script.Params)
						{
							if (values.ContainsKey(p.ParamName))
							{
								ParameterInfo pInfo = new ParameterInfo();
								pInfo.Name = p.ParamName;
								pInfo.Value = values[p.ParamName];
								pInfo.DefaultValue = p.DefaultValue;
								pInfo.Tooltip = p.LongTip ;

								// LENGTH maps to "d", LENGTH0 to "d0" and ANGLE to "a", compared
								// without case; any other type also becomes "d".
								if ( string.Compare(  p.ParamType, "LENGTH", true ) == 0 )
								{
									pInfo.Type = "d" ;
								}
								else if ( string.Compare(  p.ParamType, "LENGTH0", true ) == 0 )
								{
									pInfo.Type = "d0" ;
								}
								else if ( string.Compare(  p.ParamType, "ANGLE", true ) == 0 )
								{
									pInfo.Type = "a" ;
								}
								else 
									pInfo.Type = "d" ;

								m_Parameters.Add(pInfo);
							}
						}

						return true;
					}
					else
					{
						com = parameterString.Substring ( start, index - start);
						int equals = com.IndexOf ('=');
						values.Add (com.Substring (0, equals), com.Substring (equals + 1, com.Length - equals - 1));
						start = index + 1;
					}
				} // while
			}
			catch(Exception e)
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the string from a temporary copy so m_Parameters itself is not altered, then
		/// appends ",__unique__=1" after the list's own text.
		/// </summary>
		public string ToDefinitionString ()
		{
			ParameterList tmpList = new ParameterList();
			tmpList.AddRange(m_Parameters);

			string definitionString = tmpList.ToString() + ",__unique__=1";

			IDisposable dispObj = tmpList as IDisposable;
			if (dispObj != null)
				dispObj.Dispose();

			return definitionString;
		}

		public override object Clone ()
		{
			return new PlaceholderType(this); 
		}

		#region Accessors

		/// <summary>
		/// Fetched from the "P3D" adapter by PartType on every read and never cached, unlike Image.
		/// </summary>
		public Bitmap SizingImage
		{
			get
			{
				PnP3dContentManager cm = PnP3dContentManager.getContentManager();
				if (null != cm)
				{
					PnP3dACPAdapter adapter = cm.findAdapterByContentDomain("P3D") as PnP3dACPAdapter;
					if (null != adapter)
						return adapter.getSizingImage(PartType);
				}
				return null;
			}
		}

		/// <summary>
		/// For pipe parts the script name is forced to "CPP" before lookup; with no script name the
		/// result is null. A null adapter result is stored too, so the next read tries again.
		/// </summary>
		public Bitmap Image 
		{
			get
			{
				if (m_Image != null)
					return m_Image;

				if (string.Compare(m_PartType, "Pipe", true) == 0)
				{
					m_scriptName = "CPP";
				}

				if (string.IsNullOrEmpty(m_scriptName))
          return null;

				PnP3dContentManager cm = PnP3dContentManager.getContentManager();
				if (null != cm)
				{
					PnP3dACPAdapter adapter = cm.findAdapterByContentDomain("P3D") as PnP3dACPAdapter;
					if (null != adapter)
						m_Image = adapter.getImage(m_scriptName, PnP3dContentAdapter.imageType.ContentImageType);
				}
            
				return m_Image;
			}
		}
        
		/// <summary>
		/// Parses lazily on first read, and can still return null when parsing fails before the
		/// list is created.
		/// </summary>
		public ParameterList Parameters
		{
			get
			{
				if (m_Parameters == null)
				{
					RetrieveParametersFromSpec (); 
				}

				return m_Parameters;
			}

			set{ m_Parameters= value; }
		}

		/// <summary>
		/// Builds the list on first read; returns null while CurrentPart is null.
		/// </summary>
		public PropertyList PartProperties
		{
			get
			{
				if (m_Properties == null)
					RetrieveProperties ();

				return m_Properties;
			}

			set{ m_Properties = value; }
		}

		public Part CurrentPart
		{
			get
			{
				return m_part;
			}

			set{ m_part = value; }
		}

		/// <summary>
		/// When no type was set, the first read copies m_part.PartType, so m_part must be set by
		/// then.
		/// </summary>
		public string PartType
		{
			set { m_PartType = value; }

			get
			{
				if (m_PartType == null)
					m_PartType = m_part.PartType;

				return m_PartType;
			}
		}

		public string PartDisplayName
		{
			get { return m_PartDisplayName; }
			set { m_PartDisplayName = value;}
		}

		/// <summary>
		/// Read-only; the value comes from the copy constructor or from the Image getter.
		/// </summary>
		public string ScriptName
		{ get{ return m_scriptName; } }

		public bool Imperial
		{
			get { return m_bImperial; }
			set { m_bImperial = value; }
		}

		#endregion
	}
}
