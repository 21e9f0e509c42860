/*
 * Builds a nozzle's data in layers. InitParameterList fills m_Params from the content manager's
 * "Nozzle" script metadata, and InitPropertyList fills m_Properties from the data links manager's
 * "Nozzle" class defaults. MakePart then merges both with catalogue values and geometry into one
 * PartSizeProperties. MakePart reads both lists, so both Init calls must come first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dContentMgd;
using Autodesk.ProcessPower.PnPCommonDbx;
using PartSizeProperties = Autodesk.ProcessPower.PnP3dObjects.PartSizeProperties;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
    public partial class NozzleInfo
    {
        /// <summary>
        /// Build the nozzle's parameters from the "Nozzle" script's metadata; LOC is set to location when given.
        /// </summary>
        public void InitParameterList(bool bFabricated, bool bInteractive, string location)
        {
            m_Params = new ParameterList();
            PnP3dContentManager cm = PnP3dContentManager.getContentManager();
            // A missing content manager, "P3D" adapter or metadata leaves the list empty instead
            // of failing.
            PnP3dACPAdapter adapter = (cm != null) ? cm.findAdapterByContentDomain("P3D") as PnP3dACPAdapter : null;
            PnP3dACPScript md = (adapter != null) ? adapter.getMetaData("Nozzle") : null;
            if (md != null)
            {
                foreach (PnP3dACPParam p in md.Params)
                {
                    // The short tip is the label when it exists, else the parameter name.
                    ParameterInfo pi = new ParameterInfo(p.ParamName, p.ShortTip ?? p.ParamName, "s", p.DefaultValue, p.ParamType, "", "");
                    pi.Tooltip = p.LongTip;
                    m_Params.Add(pi);
                }
            }
            // LOC is set only when the metadata defined it and a location was given; otherwise its
            // default stays.
            PropertyInfo loc = m_Params["LOC"];
            if (location != null && loc != null)
            {
                loc.Value = location;
            }
        }

        /// <summary>
        /// Build the nozzle's port properties from the "Nozzle" class properties and their defaults.
        /// </summary>
        public void InitPropertyList(DataLinksManager dlm, bool bFabricated)
        {
            StringCollection names = null;
            StringCollection values = null;
            dlm.GetDefaultValuesForAllProperties("Nozzle", ref names, ref values);
            m_Properties = new PropertyList();
            // names and values are parallel collections filled by the call above, read at the same
            // index.
            for (int i = 0; i < names.Count; i++)
            {
                PropertyInfo pi = new PropertyInfo(names[i], values[i], values[i], names[i]);
                // the part size record id is kept for the part, not shown
                pi.Hidden = (names[i] == "SizeRecordId");
                m_Properties.Add(pi);
            }
        }

        protected static FormatField[] RetrieveNozzleTagFields(DataLinksManager dlm, PpObjectId id, string tag)
        {
            // The tag is split against the "Nozzle" tag format, and the last argument is true only
            // when the id is not null.
            return new FormatToolsUtil().TokenizeValueAgainstFormatString(dlm.GetTagFormat("Nozzle"), tag, id.ObjectId, !id.IsNull);
        }

        /// <summary>
        /// Build the nozzle's part size properties: the "Nozzle" class defaults, the port properties, the
        /// catalogue part's values of the same names, the geometry, port count, scale and unit, and the parameters.
        /// </summary>
        public PartSizeProperties MakePart(Part mgdPart, DataLinksManager dlm, string geomName, string fileName, int portCount, double partScale, Units linearUnit)
        {
            PartSizeProperties props = new PartSizeProperties();
            StringCollection names = null;
            StringCollection values = null;
            dlm.GetDefaultValuesForAllProperties("Nozzle", ref names, ref values);
            // Later SetPropValue calls win, so the order sets priority: class defaults, then port
            // properties, then catalogue part values, then geometry data, then parameters. For
            // example, a default Material of A, a port property B and a catalogue value C ends as
            // C, or as B when the catalogue holds DBNull.
            for (int i = 0; i < names.Count; i++)
            {
                props.SetPropValue(names[i], values[i]);
            }
            foreach (PropertyInfo pi in m_Properties)
            {
                props.SetPropValue(pi.Name, pi.Value);
            }
            if (mgdPart != null)
            {
                // Only names already present are looked up in the catalogue part. The names are
                // copied to a list so the loop walks a fixed set while values change.
                foreach (string name in new List<string>(props.PropNames))
                {
                    object v = mgdPart[name];
                    if (!(v is DBNull))
                    {
                        props.SetPropValue(name, v);
                    }
                }
            }
            NominalDiameter nd = new NominalDiameter();
            nd.EUnits = linearUnit;
            props.SetPropValue("GeometryName", geomName);
            props.SetPropValue("GeometryDefinition", fileName);
            props.SetPropValue("PortCount", portCount);
            props.SetPropValue("PartScale", partScale);
            props.SetPropValue("LinearUnit", nd.Units);
            foreach (ParameterInfo pi in m_Params)
            {
                props.SetPropValue(pi.Name, pi.Value);
            }
            return props;
        }
    }
}
