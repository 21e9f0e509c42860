/*
 * Holds category data that is serialized to XML: a parameter list, an outlet count and an attached
 * script, added to BaseInfo's name, display name and tooltip. The copying constructor clones the
 * parameter list, MakeTemplate builds a reduced copy, and MergeTemplate folds a template back into
 * an existing object. Parameters can be set by position or by name. InitTooltips fills parameter
 * tooltips once, from content-manager metadata found under this category's name.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ObjectManager;
using Autodesk.ProcessPower.PnP3dContentMgd;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnPProjectManager;
using Autodesk.ProcessPower.P3dProjectParts;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
    //
    // CategoryInfo -something to capture shared info about Templates and InsertionSpecs
    //
    [Serializable]
    [XmlType("CategoryInfo", IncludeInSchema = false)]
    public class CategoryInfo : BaseInfo
    {
        /// <summary>
        /// Every constructor replaces this null with a list, so the other members can use it
        /// without a null check.
        /// </summary>
        protected ParameterList m_Params = null;
        protected int m_Outlets = 0;
        /// <summary>
        /// None of the shown constructors other than the copying one give this a value, and
        /// MakeTemplate does not carry it over.
        /// </summary>
        protected PnP3dACPScript m_Script = null;

        /// <summary>
        /// CTOR for copying
        /// </summary>
        /// <param name="other"></param>
        public CategoryInfo(CategoryInfo other)
            : base(other)
        {
            m_Outlets = other.m_Outlets;
            // Cloning gives the copy its own parameter list, so SetParameter on the copy does not
            // change the source; the script on the next line is assigned as it stands.
            m_Params = (ParameterList)other.m_Params.Clone();
            m_Script = other.m_Script;
        }

        public CategoryInfo(string name, string displayName, string tooltip)
            : base(name, displayName, tooltip)
        {
            m_Params = new ParameterList();
            m_Outlets = 0;
            m_Script = null;
        }

        //default constructor needed for serialization
        public CategoryInfo()
        {
            m_Params = new ParameterList();
            m_Outlets = 0;
            m_Script = null;
        }

        public override object Clone()
        {
            return new CategoryInfo(this);
        }

        public ParameterList Parameters
        {
            get { return this.m_Params; }
        }

        /// <summary>
        /// Set parameter based on array index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetParameter(int index, string value)
        {
            // Counts entries in enumeration order until the count equals index. For example, index
            // 2 sets the third parameter; a negative or too-large index leaves every parameter
            // unchanged.
            int curIndex = 0;

            foreach (ParameterInfo pi in m_Params)
            {
                if (index == curIndex)
                {
                    pi.Data = value;
                    break;
                }
                curIndex++;
            }
        }

        /// <summary>
        /// Set parameter based on name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetParameter(string name, string value)
        {
            // Stops at the first parameter whose name equals the given one, so with duplicate
            // names only the earliest is set; an unknown name changes nothing.
            foreach (ParameterInfo pi in m_Params)
            {
                if( pi.Name.Equals(name))
                {
                    pi.Data = value;
                    break;
                }
            }
        }

        [XmlAttribute]
        public int NumberOfOutlets
        {
            get { return m_Outlets; }
            set { m_Outlets = value; }
        }
       	
        /// <summary>
        /// Create a template CategoryInfo object.
        /// </summary>
        public CategoryInfo MakeTemplate()
        {
            // The template keeps only the name and outlet count, with a null display name and
            // tooltip; parameters come from the list's own MakeTemplate.
            CategoryInfo newItem = new CategoryInfo(m_Name, null, null);

            newItem.m_Outlets = m_Outlets;

            //params
            newItem.m_Params = m_Params.MakeTemplate();

            return newItem;
        }

        /// <summary>
        /// Keeps the larger outlet count (for example, 2 here and 3 in the template gives 3), then
        /// lets the parameter list merge the template's parameters.
        /// </summary>
        public void MergeTemplate(CategoryInfo tmplt)
        {
            //overwrite non-defaults       
            m_Outlets = m_Outlets > tmplt.m_Outlets ? m_Outlets : tmplt.m_Outlets;
            m_Params.MergeTemplate(tmplt.m_Params);
        }

        /// <summary>
        /// Runs only while the tooltip is still null. Because the tooltip is set to empty before
        /// the lookup, a failed lookup is not retried on later calls.
        /// </summary>
        public void InitTooltips()
        {
            if (m_Tooltip == null)
            {
                m_Tooltip = string.Empty;

                PnP3dContentManager contentManager = PnP3dContentManager.getContentManager();
                if (contentManager != null)
                {
                    // Missing managers, adapters or metadata simply end the lookup, leaving
                    // existing parameter tooltips untouched.
                    PnP3dACPAdapter acpAdapter = contentManager.findAdapterByContentDomain("P3D") as PnP3dACPAdapter;
                    if (acpAdapter != null)
                    {
                        PnP3dACPScript metaData = acpAdapter.getMetaData(this.Name);
                        if (metaData != null)
                        {
                            foreach (PnP3dACPParam param in metaData.Params)
                            {
                                // Metadata parameters with no matching entry in this category's
                                // list are skipped.
                                ParameterInfo info = this.Parameters[param.ParamName];
                                if (info != null)
                                {
                                    info.Tooltip = param.LongTip;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
