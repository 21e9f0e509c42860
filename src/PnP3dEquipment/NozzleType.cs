/*
 * Describes one kind of part a nozzle can accept, as end type, part type, subtype, insert method
 * and display name, serialized to XML as attributes apart from the display name. Cloning copies
 * every field, whereas MakeTemplate and MergeTemplate handle only the four matching fields and
 * leave the display name out.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ObjectManager;
using Autodesk.ProcessPower.P3dObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnPCommonDbx;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
    //---------//
    // Nozzle-(renamed from Term) types
    //---------//
    [Serializable]
    [XmlType("NozzleType", IncludeInSchema = false)]
    public class NozzleType : ICloneable
    {
        protected string m_EndType = null;
        protected string m_PartType = null;
        protected string m_PartSubType = null;
        protected string m_DisplayName = null;
        /// <summary>
        /// Holds an integer code whose meaning is not defined here; it is copied and merged like
        /// the string fields.
        /// </summary>
        protected int m_InsertMethod = 0;

        //CTOR for copying
        public NozzleType(NozzleType other)
        {
            m_DisplayName = other.m_DisplayName;
            m_EndType = other.m_EndType;
            m_InsertMethod = other.m_InsertMethod;
            m_PartSubType = other.m_PartSubType;
            m_PartType = other.m_PartType;
        }

        //default constructor needed for serialization
        public NozzleType()
        {
        }

        public virtual object Clone()
        {
            return new NozzleType(this);
        }

        [XmlAttribute]
        public string EndType
        {
            get { return m_EndType; }
            set { m_EndType = value; }
        }

        [XmlAttribute]
        public string PartType
        {
            get { return m_PartType; }
            set { m_PartType = value; }
        }

        [XmlAttribute]
        public string PartSubType
        {
            get { return m_PartSubType; }
            set { m_PartSubType = value; }
        }

        [XmlAttribute]
        public int InsertMethod
        {
            get { return m_InsertMethod; }
            set { m_InsertMethod = value; }
        }

        public string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        /// <summary>
        /// The display name is left null in the template, so only the four matching fields are
        /// carried.
        /// </summary>
        public NozzleType MakeTemplate()
        {
            //create basic object
            NozzleType newItem = new NozzleType();

            //assign all
            newItem.m_EndType = m_EndType;
            newItem.m_InsertMethod = m_InsertMethod;
            newItem.m_PartSubType = m_PartSubType;
            newItem.m_PartType = m_PartType;

            return newItem;
        }

        /// <summary>
        /// Overwrites each matching field with the template's value, even a null one, and keeps
        /// this object's display name.
        /// </summary>
        public void MergeTemplate(NozzleType tmplt)
        {
            m_EndType = tmplt.m_EndType;
            m_InsertMethod = tmplt.m_InsertMethod;
            m_PartSubType = tmplt.m_PartSubType;
            m_PartType = tmplt.m_PartType;
        }
    }
}
