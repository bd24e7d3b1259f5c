/*
 * Abstract base for a joint rule: it holds the joint, a list of joint properties, optional
 * template and defaults ODBC tables, and one static dialog list shared by all rules. Query and
 * CreateObjects map each property to template and defaults columns by name before loading
 * defaults, GetUserPages turns each dialog into a rule page, and FreeUserPages disposes them.
 * InField and OutField read and write the persistent properties behind a version number, and
 * OutField first runs a template lookup that CheckTemplateTable only flags. The four-argument
 * constructor sets the table names, prompt and version before it calls SupplyProperties.
 */
using AstSTEELAUTOMATIONLib;
using DSCODBCCOMLib;
using DSCGEOMCOMLib;
using System;
using System.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LantaVia
{
	public abstract class ASRuleBase : IRule
	{

		#region Class-level declarations

		public const long LICENCE_REQUIRED = 1L;
		public const long NO_LICENCE_REQUIRED = 0L;
		public const bool JOINT_LICENCE_REQUIRED = true;
		public const bool NO_JOINT_LICENCE_REQUIRED = false;
		private Joint m_ThisJoint;
		private int m_Version;
		private JointPropertyList m_JointProperties;
		//Name of the workbook the rule derives its templates and to get defaults.
		private string m_TemplateTableName;
		private OdbcTable m_TemplateTable;
		private string m_DefaultsTableName;
		private OdbcTable m_DefaultsTable;
		private int m_ApplicationPrompt;
		private string m_ApplicationTitle;
		/// <summary>
		/// Static, so every rule instance sees the same dialogs; FreeUserPages swaps in a new empty
		/// list for all of them.
		/// </summary>
		private static DialogList m_DialogList = new DialogList();
		private RuleStatus m_Status;
		//Set to true if the template file needs to be checked.
		private bool m_TemplateTableCheckToBeDone;

		protected Joint ThisJoint
		{
			get
			{
				return m_ThisJoint;
			}
		}
		protected string TemplateTableName
		{
			get
			{
				return m_TemplateTableName;
			}
			set
			{
				try {
					// Only the first non-empty name is taken and later sets are ignored. The name
					// is stored before SetCurrent, so if opening fails the error is swallowed and
					// both the name and the new table object stay set.
					if (string.IsNullOrEmpty(m_TemplateTableName) & !string.IsNullOrEmpty(value)) {
						m_TemplateTableName = value;
						m_TemplateTable = new OdbcTable();
						m_TemplateTable.SetCurrent(m_TemplateTableName);
					}
				} catch (Exception e) {
					ProjectData.SetProjectError(e);
					ProjectData.ClearProjectError();
				}
			}
		}
		protected OdbcTable TemplateTable
		{
			get
			{
				return m_TemplateTable;
			}
		}
		protected string DefaultsTableName
		{
			get
			{
				return m_DefaultsTableName;
			}
			set
			{
				try {
					// Same first-wins rule as TemplateTableName, but on failure the table is set
					// to null while the name stays, so GetColumnsForProperties, which checks
					// DefaultsTable, skips the defaults columns.
					if (string.IsNullOrEmpty(DefaultsTableName) & !string.IsNullOrEmpty(value)) {
						m_DefaultsTableName = value;
						m_DefaultsTable = new OdbcTable();
						m_DefaultsTable.SetCurrent(DefaultsTableName);
					}
				} catch (Exception e) {
					ProjectData.SetProjectError(e);
					m_DefaultsTable = null;
					ProjectData.ClearProjectError();
				}
			}
		}
		protected OdbcTable DefaultsTable
		{
			get
			{
				return m_DefaultsTable;
			}
		}
		protected DialogList Dialogs
		{
			get
			{
				return m_DialogList;
			}
		}
		protected int Version
		{
			get
			{
				return m_Version;
			}
			set
			{
				m_Version = value;
			}
		}
		public int ApplicationPrompt
		{
			get
			{
				return m_ApplicationPrompt;
			}
			set
			{
				m_ApplicationPrompt = value;
				// Setting the prompt number also resolves the title string from it, so
				// ApplicationTitle only changes through this setter.
				m_ApplicationTitle = GeneralHelpers.DatabaseUtilities.GetUPSString(m_ApplicationPrompt);
			}
		}
		public string ApplicationTitle
		{
			get
			{
				return m_ApplicationTitle;
			}
		}
		public JointPropertyList JointProperties
		{
			get
			{
				return m_JointProperties;
			}
		}
		public JointProperty this[object vntIndexKey] {
			get { return m_JointProperties[vntIndexKey]; }
		}
		protected RuleStatus Status
		{
			get
			{
				return m_Status;
			}
		}
		#endregion
		#region Virtual methods

		//Used for any initialisation necessary once a valid joint is known.
		protected virtual void GotValidJoint()
		{

		}
		//Used to add the key information for a new rule e.g. definitions
		//for TemplateMatchingProperty.
		protected virtual void SupplyProperties()
		{

		}
		/// <summary>
		/// Marks the run as the first, maps property columns, then loads defaults from the defaults
		/// table, which may be null if it failed to open.
		/// </summary>
		public virtual void Query(AstUI pAstUI)
		{
			Status.SetIsFirstRun(true);
			this.GetColumnsForProperties();
			JointProperties.GetDefaults(m_DefaultsTable);
		}
		/// <summary>
		/// Maps columns the same way as Query but loads defaults through GetNonPersistentDefaults
		/// and leaves the first-run flag untouched.
		/// </summary>
		public virtual void CreateObjects()
		{
			GetColumnsForProperties();
			JointProperties.GetNonPersistentDefaults(m_DefaultsTable);

		}
		public virtual void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
			RulePage NewPage;
			// Each dialog gets this rule and its resource strings before its window handle is
			// read; reading Handle creates the window if it does not yet exist.
			foreach (ASPropertyPageBase Dialog in m_DialogList) {
				Dialog.CurrentRule = this;
				Dialog.SetControlResourceStrings();
				NewPage = m_ThisJoint.CreateRulePage();
				NewPage.hWnd = Dialog.Handle.ToInt32();
				NewPage.title = Dialog.DialogTitle;
				pagesRet.Add(NewPage);
			}
			pPropSheetData.SheetPrompt = ApplicationPrompt;
			pPropSheetData.FirstPageBitmapIndex = m_DialogList.FirstPageBitmap;
			pPropSheetData.ResizeOption = m_DialogList.ResizeOption;
			Status.SetAreDialogsDisplayed(true);

		}
		/// <summary>
		/// Detaches, closes and disposes every dialog, then replaces the shared list so the next
		/// GetUserPages starts from an empty one.
		/// </summary>
		public virtual void FreeUserPages()
		{
			foreach (ASPropertyPageBase Dialog in m_DialogList) {
				Dialog.CurrentRule = null;
				Dialog.Close();
				//Destroy the dialog without terminating the application
				Dialog.Dispose();
			}
			m_DialogList = new DialogList();
			Status.SetAreDialogsDisplayed(false);
		}
		public virtual void GetExportData(IRuleExportFiler pExportFiler)
		{
		}
		#endregion

		public string GetTableName()
		{
			return m_TemplateTableName;
		}

		public Joint Joint {
			get {
				return m_ThisJoint;
			}
			// A null joint is stored without calling any hook; a non-null joint runs GotValidJoint
			// first, then initialises the two helper classes with it.
			set {
				m_ThisJoint = value;
				if ((m_ThisJoint != null)) {
					GotValidJoint();
					ConstructionHelpers.Initialise(m_ThisJoint);
					CreateASObjects.Initialise(m_ThisJoint);
				}
			}
		}
		/// <summary>
		/// Clears any pending template check and refuses a saved version newer than this rule. For
		/// an older save, columns and defaults are reloaded first, then only persistent properties
		/// whose Version is at most the saved one are read: with saved version 2 and rule version
		/// 3, a version-3 property keeps its default. Reads follow list order, matching OutField's
		/// writes.
		/// </summary>
		public virtual void InField(IFiler pFiler)
		{
			this.m_TemplateTableCheckToBeDone = false;
			int SavedVersion = pFiler.readVersion();
			if (SavedVersion > m_Version) {
				throw new Exception("Saved Joint is newer than the current Rule");
			}
			if (SavedVersion < m_Version) {
				this.GetColumnsForProperties();
				JointProperties.GetDefaults(m_DefaultsTable);
			}
			foreach (JointProperty Property in m_JointProperties) {
				if (Property.Persistent == ePersistency.kSaveWithJoint && Property.Version <= SavedVersion) {
					Property.ReadFromFiler(pFiler);
				}
			}

		}
		/// <summary>
		/// Applies a pending template lookup before writing, then writes the current version and
		/// every persistent property in list order, which InField relies on when reading back.
		/// </summary>
		public virtual void OutField(IFiler pFiler)
		{
			if (this.m_TemplateTableCheckToBeDone) {
				this.CheckTemplateTableFunction();
				this.m_TemplateTableCheckToBeDone = false;
			}
			pFiler.writeVersion(m_Version);
			foreach (JointProperty Property in m_JointProperties) {
				if (Property.Persistent == ePersistency.kSaveWithJoint) {
					Property.WriteToFiler(pFiler);
				}
			}
		}
		public virtual void InvalidFeature(int reserved)
		{
		}
		public virtual bool GetFeatureName(ref string FeatureName)
		{
			return false;
		}
		public virtual  bool ConvertFromHRL(AstSTEELAUTOMATIONLib.HRLConvertFiler filer, string OldHRLRuleName)
		{
			return false;
		}

		/// <summary>
		/// Template columns are looked up only when a template name is set, and defaults columns
		/// only when the defaults table opened; a property's column index changes only if it asks
		/// for that source and the columns were found.
		/// </summary>
		private void GetColumnsForProperties()
		{
			try {
				bool IsTemplateData = false;
				System.Data.DataColumnCollection TemplateDataColumns = null;
				if (TemplateTableName != null && TemplateTableName != "") {
					TemplateDataColumns = RulesDbAccess.GetColumns(TemplateTableName);
					IsTemplateData = !(TemplateDataColumns == null);
				}
				bool DbHasDefaults = false;
				System.Data.DataColumnCollection DefaultsColumns = null;
				if (DefaultsTable != null && DefaultsTableName.Length > 0) {
					DefaultsColumns = RulesDbAccess.GetColumns(DefaultsTableName);
					DbHasDefaults = !(DefaultsColumns == null);
				}
				foreach (JointProperty Property in JointProperties) {
					JointProperty Temp = Property;
					if (Temp.GetFromTemplate & IsTemplateData)
						Temp.TemplateColumn = GetNamedColumnIndex(Temp.PropertyName, TemplateDataColumns);
					if (Temp.GetFromDefaults & DbHasDefaults)
						Temp.DefaultsColumn = GetNamedColumnIndex(Temp.PropertyName, DefaultsColumns);
				}
			} catch (Exception e) {
				ProjectData.SetProjectError(e);
				Exception ex = e;
				throw ex;
			}

		}
		/// <summary>
		/// Linear scan with case-sensitive name comparison; returns the column's ordinal, or -1
		/// when no column has that name.
		/// </summary>
		private int GetNamedColumnIndex(string ColumnName, System.Data.DataColumnCollection Columns)
		{
			try {
				foreach (System.Data.DataColumn Column in Columns) {
					if (Column.ColumnName == ColumnName)
						return Column.Ordinal;
				}
				return -1;
			} catch (Exception e) {
				ProjectData.SetProjectError(e);
				Exception ex = e;
				throw ex;
			}

		}
		/// <summary>
		/// Only sets a flag; the lookup runs at the next OutField.
		/// </summary>
		protected void CheckTemplateTable()
		{
			this.m_TemplateTableCheckToBeDone = true;
		}
		/// <summary>
		/// Needs a template table and a primary match property, else does nothing. It searches on
		/// the primary and secondary values, retries with the secondary criteria when the result is
		/// zero or less, then copies template values into each property that has a column index of
		/// 0 or more and is not used for matching. Any error is shown in a message box and
		/// swallowed.
		/// </summary>
		private void CheckTemplateTableFunction()
		{
			try {
				if (m_TemplateTable == null) {
					return;
				}
				if (((m_JointProperties.PrimaryMatch != null))) {
					JointProperty PrimaryProperty = m_JointProperties.PrimaryMatch;
					m_TemplateTable.AddSearchCriteria(PrimaryProperty.TemplateColumn, PrimaryProperty.Value);
					PrimaryProperty = null;
					if (m_JointProperties.SecondaryMatch != null) {
						JointProperty SecondaryProperty = m_JointProperties.SecondaryMatch;
						m_TemplateTable.AddSearchCriteria(SecondaryProperty.TemplateColumn, SecondaryProperty.Value);
						SecondaryProperty = null;
					}
					object index = m_TemplateTable.Search();
					// Found nothing so search again with the secondary key
					if (Operators.ConditionalCompareObjectLessEqual(index, 0, false)) {
						if (m_JointProperties.SecondaryMatch != null) {
							JointProperty SecondaryProperty = m_JointProperties.SecondaryMatch;
							m_TemplateTable.AddSearchCriteria(SecondaryProperty.TemplateColumn, SecondaryProperty.Value);
							SecondaryProperty = null;
							index = m_TemplateTable.Search();
						}
						if (Operators.ConditionalCompareObjectLessEqual(index, 0, false)) {
							Interaction.MsgBox("Template values not found. Take defaults of connection.", MsgBoxStyle.Information, "Attention");
							return;
						}
					}
					foreach (JointProperty Property in m_JointProperties) {
						JointProperty Temp = Property;
						if (Temp.TemplateColumn > -1 & Temp.UsedForTemplateMatching == eTemplateMatching.kNotMatched) {
							// Enum values are parsed case-insensitively from the cell text; other
							// values are converted to the type of the current Value, so a property
							// whose Value is null throws and ends in the catch's message box.
							if (Temp.Value.GetType().IsEnum) {
								Temp.Value = Convert.ChangeType(Enum.Parse(Temp.Value.GetType(), Conversions.ToString(m_TemplateTable.GetAt(Temp.TemplateColumn)), true), Temp.Value.GetType());
							} else {
								Temp.Value = Convert.ChangeType(m_TemplateTable.GetAt(Temp.TemplateColumn), Temp.Value.GetType());
							}
						}
					}
				}
			} catch (Exception e) {
				ProjectData.SetProjectError(e);
				Exception ex = e;
				Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Leaves the table names, prompt and version unset and does not call SupplyProperties.
		/// </summary>
		public ASRuleBase()
		{
			m_JointProperties = new JointPropertyList();
			m_Status = new RuleStatus();
		}

		public ASRuleBase(int ApplicationPrompt, int Version, string TemplateTableName, string DefaultsTableName)
		{
			m_JointProperties = new JointPropertyList();
			m_Status = new RuleStatus();
			this.TemplateTableName = TemplateTableName;
			this.DefaultsTableName = DefaultsTableName;
			this.ApplicationPrompt = ApplicationPrompt;
			this.Version = Version;
			SupplyProperties();
		}
	}
}
