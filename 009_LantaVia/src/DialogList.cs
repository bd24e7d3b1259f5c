/*
 * Keeps an ordered set of property pages in a Visual Basic Collection and gives each page its
 * title as it is added. Callers can refresh every page at once, look pages up or remove them by
 * key or position, and enumerate them. MainTitle, FirstPageBitmap and ResizeOption are stored
 * values with no logic of their own.
 */
using AstSTEELAUTOMATIONLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections;

namespace LantaVia
{
	public class DialogList : IEnumerable
	{
		private Collection m_Collection;
		private int m_MainTitle;
		public int MainTitle
		{
			get
			{
				return m_MainTitle;
			}

			set
			{
				m_MainTitle = value;
			}
		}

		private int m_FirstPageBitmap;
		public int FirstPageBitmap
		{
			get
			{
				return m_FirstPageBitmap;
			}

			set
			{
				m_FirstPageBitmap = value;
			}
		}

		private eGUIDimension m_ResizeOption;
		public eGUIDimension ResizeOption
		{
			get
			{
				return m_ResizeOption;
			}

			set
			{
				m_ResizeOption = value;
			}
		}

		public DialogList()
		{
			m_Collection = new Collection();
		}

		public void UpdateDisplays()
		{
			foreach (ASPropertyPageBase oCtrl in m_Collection)
			{
				oCtrl.UpdateDisplay();
			}
		}

		public void Add(ASPropertyPageBase NewDialog, int Title)
		{
			NewDialog.DialogTitle = Title;
			m_Collection.Add(NewDialog);
		}

		/// <summary>
		/// A numeric index is a 1-based position, as in any Visual Basic Collection.
		/// </summary>
		internal ASPropertyPageBase this[object? vntIndexKey]
		{
			get
			{
				return (ASPropertyPageBase)m_Collection[vntIndexKey];
			}
		}

		internal int Count
		{
			get
			{
				return m_Collection.Count;
			}
		}

		internal void Remove(ref object? vntIndexKey)
		{
			if (m_Collection[vntIndexKey] is not null)
			{
				// A string is removed as a key; any other value is converted to an integer
				// position.
				if (vntIndexKey is string key)
					m_Collection.Remove(key);
				else
					m_Collection.Remove(Conversions.ToInteger(vntIndexKey));
			}
		}

		internal IEnumerator GetEnumerator()
		{
			return m_Collection.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
