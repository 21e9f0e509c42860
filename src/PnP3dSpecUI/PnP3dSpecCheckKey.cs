/*
 * Support types for the spec editor's checks. LongDescType offers two fixed instances that tell
 * whether a long-description change came from the spec or from the selected part.
 * PnP3dSpecCheckValue pairs an update-parts flag and that source with a list of items.
 * PnP3dSpecCheckKey identifies an entry by family id, spec name and description, with Equals and
 * GetHashCode kept consistent so it can key hashed collections. AcPp3dSpecPartMgdSharedPtr holds a
 * native spec-part pointer and runs native cleanup through the Dispose pattern.
 */
using System;
using System.Collections;

namespace Autodesk.ProcessPower.PnP3dSpecUI
{
    /// <summary>
    /// To indicate the update in long description is from spec
    /// or from selected part in spec editor.
    /// </summary>
    public class LongDescType
    {
        /// <summary>
        /// The private constructor means FromSpec and FromPart are the only instances, so the
        /// source is told apart by reference.
        /// </summary>
        private LongDescType() { }

        public static LongDescType FromSpec = new LongDescType();
        public static LongDescType FromPart = new LongDescType();
    }


	public class PnP3dSpecCheckValue
	{
        private bool _updatePartsEnabled;

        public bool IsUpdatePartsEnabled
        {
            get { return _updatePartsEnabled; }
            set { _updatePartsEnabled = value; }
        }

        private LongDescType _descType;

        public LongDescType DescriptionType
        {
            get { return _descType; }
            set { _descType = value; }
        }

        /// <summary>
        /// Created in the constructor and never replaced; Items exposes this same list for callers
        /// to fill.
        /// </summary>
        private ArrayList _item;

        public ArrayList Items
        {
          get { return _item; }
        }

        public PnP3dSpecCheckValue(bool bUpdatePartsEnabled, LongDescType descType)
        {
            _updatePartsEnabled = bUpdatePartsEnabled;
            _descType = descType;

            _item = new ArrayList();
        }
	}

	public class PnP3dSpecCheckKey
	{
		#region Peroperty
		/// <summary>
		/// Part Family Id
		/// </summary>
		private string m_strPartFamilyId;

		/// <summary>
		/// Part Family Id
		/// </summary>
		public string PartFamilyId
		{
			get  {return m_strPartFamilyId;}
			set {m_strPartFamilyId = value;}
		}

		/// <summary>
		/// Spec Name
		/// </summary>
		private string m_strSpecName;

		/// <summary>
		/// Spec Name
		/// </summary>
		public string SpecName
		{
			get  {return m_strSpecName;}
			set {m_strSpecName = value;}
		}

		/// <summary>
		/// Spec Description
		/// </summary>
		private string m_specDescription;

		/// <summary>
		/// Spec description
		/// </summary>
		public string SpecDescription
		{
			// A null description reads as an empty string, so Equals and GetHashCode can call
			// methods on it without a null check.
			get
			{
				if (m_specDescription == null)
					return string.Empty;
				return m_specDescription;
			}
			set{m_specDescription = value;}
		}
		#endregion

		#region Override

		/// <summary>
		/// The key's text is the family id alone; a null or empty id gives an empty string.
		/// </summary>
		public override string ToString()
		{
			if (m_strPartFamilyId != null && m_strPartFamilyId.Length > 0)
				return m_strPartFamilyId;
			else
				return string.Empty;
		}

		/// <summary>
		/// IsInstanceOfType accepts the same type or a subclass and is false for null. Id and spec
		/// name compare ordinally with null equal to null, and descriptions compare through the
		/// getter, so null equals "".
		/// </summary>
		public override bool Equals(object o)
		{
			if (GetType().IsInstanceOfType(o))
			{
				return
					string.Equals(((PnP3dSpecCheckKey)o).m_strPartFamilyId, m_strPartFamilyId) &&
					string.Equals(((PnP3dSpecCheckKey)o).m_strSpecName, m_strSpecName) &&
					((PnP3dSpecCheckKey)o).SpecDescription.Equals(this.SpecDescription);
			}

			return false;
		}

		public override int GetHashCode()
		{
			// Sums the three hashes, with a null id or spec name counted as 0 and a null
			// description hashed as "", so keys that are equal by Equals hash alike.
			int iAdditional = this.SpecDescription.GetHashCode() + (m_strSpecName == null ? 0 : m_strSpecName.GetHashCode());
			return  (m_strPartFamilyId == null ? 0 : m_strPartFamilyId.GetHashCode()) + iAdditional;
		}

		#endregion

		#region Construction.
		
		/// <summary>
		/// Default contructor
		/// </summary>
		public PnP3dSpecCheckKey()
		{
			m_strPartFamilyId = string.Empty;
			m_strSpecName = string.Empty;
			m_specDescription = string.Empty;
		}

		/// <summary>
		/// Initial value Constructor
		/// </summary>
        public PnP3dSpecCheckKey(string familyId, string specName, string specDescripton)
        {
            // Stores the arguments as given; nulls are allowed and handled by the getters, Equals
            // and GetHashCode.
            m_strPartFamilyId = familyId;
            m_strSpecName = specName;
            m_specDescription = specDescripton;
        }
		#endregion
	}

    partial class AcPp3dSpecPartMgdSharedPtr
        : IDisposable
    {
        /// <summary>
        /// Returned unchanged by GetPart.
        /// </summary>
        unsafe private AcPp3dSpecPart* m_nativePtr;
        private bool m_bDetached;

        unsafe public AcPp3dSpecPartMgdSharedPtr(AcPp3dSpecPart* nativePtr)
        {
            m_nativePtr = nativePtr;
            m_bDetached = false;
        }

        private void DisposeUnmanaged()
        {
            NativeCleanUp();
        }

        unsafe public AcPp3dSpecPart* GetPart()
        {
            return m_nativePtr;
        }

        /// <summary>
        /// Both the disposing and non-disposing paths run the same native cleanup.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            bool disposing
            )
        {
            if (disposing)
            {
                this.DisposeUnmanaged();
            }
            else
            {
                this.DisposeUnmanaged();
            }
        }

        /// <summary>
        /// After cleanup, SuppressFinalize stops the runtime from finalizing this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            System.GC.SuppressFinalize(this);
        }
    }
}
