using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;
using Autodesk.ProcessPower.Common;

namespace Autodesk.ProcessPower.P3D2ACP
{
    /// <summary>
    /// Both maps are static: they are loaded once from the mapping file and shared by every
    /// instance.
    /// </summary>
    class ACP2P3DMapping:IDisposable
    {
        private static Dictionary<string, string> m_paschema;
        private static Dictionary<string, string> m_apschema;

        // Summary:
        //      constructor
        public ACP2P3DMapping()
        {
            P3d2ACPMapping();
        } // constructor

        // Summary:
        //      given p3d property name, return p3d property value from the acp props
        // Arguments:
        //      hashtable contain all acp props
        public string GetP3DValue(string p3dPropName, Dictionary<string, string> props)
        {
            // find the right acp prop name
            string acpProp = GetACPPropValue(p3dPropName);
            return GetP3DPropValue(props[acpProp]);
        } // method

        // Summary:
        //      given acp property name, return acp property value from the p3d props
        public string GetACPValue(string acpPropName, Dictionary<string, string> props)
        {
            // find the right p3d prop name
            string p3dProp = GetP3DPropValue(acpPropName);
            // Mirror of GetP3DValue; the mapped Plant 3D name must be a key of props.
            return GetACPPropValue(props[p3dProp]);
        } // method

        // Summary:
        //      given acp propery name, return p3d property name
        public string GetP3DPropValue(string acpPropName)
        {
            string p3dPropName = string.Empty;

            // Unmapped names pass through. If the file maps Plant 3D "A" to ACP "B", this gives
            // "A" for "B" and gives back "C" for an unknown "C".
            if(m_apschema.ContainsKey(acpPropName)==true)
				p3dPropName = m_apschema[acpPropName]; 
			else
				p3dPropName = acpPropName;
            return p3dPropName;
        } // method

        // Summary:
        //      given p3d property name, return acp property name as defined in schema
        public string GetACPPropValue(string p3dPropName)
        {
            string acpPropName = string.Empty;
			if(m_paschema.ContainsKey(p3dPropName)==true)
				acpPropName = m_paschema[p3dPropName];
			else
				acpPropName = p3dPropName;
            return acpPropName;
        } // method

        // Summary:
        //      load p3d2acp mapping maps
        void P3d2ACPMapping()
        {
            // create maps if not created yet
            if ((m_paschema==null) || (m_apschema==null))
            {
                m_paschema = new Dictionary<string, string>();
				m_apschema = new Dictionary<string, string>();

				// retrieve the path for folder to store stanard mapping xml files
				string path = Path.Combine(RegUtils.GetLocalMachineVerticalEnvPath(), "P3d2ACPPortMapping.xml");

                //Read Port Mapping Xml
                try
                {
                    ReadP3d2ACPMapping(path);
                }
                catch
                {
                    m_paschema = null;
                    throw;
                }

            } // if
        } // method

        // Summary:
        //      read acp to p3d port mapping table
        void ReadP3d2ACPMapping(string mapfile)
        {
			XmlDocument mappingDoc = new XmlDocument();
            // With no resolver, the load does not fetch external DTDs or entities.
            mappingDoc.XmlResolver = null;
            mappingDoc.Load(mapfile);

			// Name and value mappings share the same two dictionaries. Value rows are read second,
			// so they overwrite a name row with the same key.
			ReadXML(mappingDoc, "//Mappings/NameMapping");
			ReadXML(mappingDoc, "//Mappings/ValueMapping");

        } // method

		//Summary:
		//		read the mapping xmls
		void ReadXML(XmlDocument doc, string path)
		{
			string p3dValue;

			XmlNodeList mapNodes = doc.SelectNodes(path);

			for(int i=0; i<mapNodes.Count; i++)
			{
				//read a pair of infos
				p3dValue = string.Empty;
				XmlAttribute p3dAttr = mapNodes[i].Attributes["p3dValue"];
				if(p3dAttr!=null)
					p3dValue = p3dAttr.Value;

				//read a pair of infos
				string acpValue = string.Empty;
				XmlAttribute acpAttr = mapNodes[i].Attributes["acpValue"];
				if(acpAttr!=null)
					acpValue = acpAttr.Value;

				// Rows without a p3dValue are skipped, while an empty acpValue is kept. Repeated
				// keys keep the last row, and in the reverse map the last Plant 3D name for a
				// shared ACP value wins.
				if(p3dValue.Length>0)
				{
					//add to hash table
					m_paschema[p3dValue] = acpValue;
					m_apschema[acpValue] = p3dValue;
				}
			}
		} // method
		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
		}
		public void Dispose()
		{
			this.Dispose(true);
			// take this object off the finalization(Queue) to prevent finalization
			//   code for this object from executing a second time
			GC.SuppressFinalize(this);
		}
		#endregion
}
} // namespace Autodesk.ProcessPower.P3D2ACP
