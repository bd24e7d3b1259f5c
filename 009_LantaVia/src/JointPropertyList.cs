/*
 * Keeps a joint's properties in a Visual Basic Collection keyed by property name and lets callers
 * look them up, count, remove and enumerate them. Properties added with a template matching role
 * are also kept as the primary, secondary or tertiary match. The two defaults loaders find the row
 * keyed "Default" in an ODBC table and copy chosen columns into matching properties, converting to
 * each property's current value type.
 */
#pragma warning disable 1591

using System;

namespace LantaVia
{

    public class JointPropertyList :System.Collections.IEnumerable 
    {
        /// <summary>
        /// A collection of JointProperty objects
        /// </summary>
        /// <remarks></remarks>
        #region "Constants"
        public const int NO_DEFAULTS_COLUMN = -1;
        public const int NO_TEMPLATE_COLUMN = -1;
        #endregion

        #region "Field Variables"
        /// <summary>
        /// Created in the constructor; every other member relies on it being non-null.
        /// </summary>
        private Microsoft.VisualBasic.Collection m_Collection;
        /// <summary>
        /// Set only by the eight-argument Add; a later property with the same role replaces the
        /// earlier one.
        /// </summary>
        private JointProperty m_PrimaryMatch;
        private JointProperty m_SecondaryMatch;
        private JointProperty m_TertiaryMatch;
        #endregion

        #region "Private Procedures Events"
        /// <summary>
        /// Loads defaults into every property that has GetFromDefaults set and a column above -1.
        /// Values are assigned through the Value setter, so a validation error stops the loop and
        /// is rethrown. Properties already updated keep their new values.
        /// </summary>
        internal void GetDefaults(DSCODBCCOMLib.OdbcTable Table)
        {
            try
            {
                object idReturned;
                if (Table != null)
                {
                    // Criteria on column 0 select the row whose key is "Default".
                    Table.AddSearchCriteria(0, "Default");
                    idReturned = Table.Search();
                    // Both tests run, since '|' does not short-circuit. The row is used only when
                    // the returned id equals "Default"; "-1" or any other id returns with nothing
                    // changed.
                    if (((idReturned.ToString() == "-1") | !(idReturned.ToString() == "Default")))
                    {
                        return;
                    }
                    // Works because GetEnumerator yields the JointProperty items themselves.
                    foreach (JointProperty tmp in this)
                    {
                        if ((tmp.GetFromDefaults) && tmp.DefaultsColumn > -1)
                        {
                            if (tmp.Value.GetType().IsEnum)
                            {
                                // Reads the cell as text and parses it case-insensitively into the
                                // property's enum type.
                                tmp.Value = Convert.ChangeType(Enum.Parse(tmp.Value.GetType(), Convert.ToString(Table.GetAt(tmp.DefaultsColumn)), true), tmp.Value.GetType());
                            }
                            else
                            {
                                // Converts the cell to the current value's type; for example, a
                                // cell "2.5" into a Double property gives 2.5. A null current
                                // value throws here.
                                tmp.Value = Convert.ChangeType(Table.GetAt(tmp.DefaultsColumn), tmp.Value.GetType());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same as GetDefaults, but limited to properties marked kDontSave, which need their values
        /// reloaded from defaults.
        /// </summary>
        internal void GetNonPersistentDefaults(DSCODBCCOMLib.OdbcTable Table)
        {
            try
            {
                object idReturned;
                if (Table != null)
                {
                    Table.AddSearchCriteria(0, "Default");
                    idReturned = Table.Search();
                    if (((idReturned.ToString() == "-1") | !(idReturned.ToString() == "Default")))
                    {
                        return;
                    }
                    foreach (JointProperty tmp in this)
                    {
                        if ((tmp.Persistent == ePersistency.kDontSave) && (tmp.GetFromDefaults) && tmp.DefaultsColumn > -1)
                        {
                            if (tmp.Value.GetType().IsEnum)
                            {
                                tmp.Value = Convert.ChangeType(Enum.Parse(tmp.Value.GetType(), Convert.ToString(Table.GetAt(tmp.DefaultsColumn)), true), tmp.Value.GetType());
                            }
                            else
                            {
                                tmp.Value = Convert.ChangeType(Table.GetAt(tmp.DefaultsColumn), tmp.Value.GetType());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region "Public Properties"
        /// <summary>
        /// Forwards to the Collection, which accepts a 1-based position or a property-name key.
        /// </summary>
        public JointProperty this[object vntIndexKey] {
            get { 
                try
                {
                    return (JointProperty)this.m_Collection[vntIndexKey];
                }
                catch (Exception)
                {
                    // Any lookup failure is replaced by this message, so the original exception
                    // type is lost.
                    throw new Exception("The property " + vntIndexKey.ToString() + " does not exist in the list");
                }
            }
        }
        public JointProperty PrimaryMatch
        {
            get
            {
                return this.m_PrimaryMatch;
            }
        }
        public JointProperty SecondaryMatch
        {
            get
            {
                return this.m_SecondaryMatch;
            }
        }
        public JointProperty TertiaryMatch
        {
            get
            {
                return this.m_TertiaryMatch;
            }
        }
        public int Count
        {
            get
            {
                int cnt;
                cnt = this.m_Collection.Count;
                return cnt;
            }
        }
        #endregion

        #region "Other Public Methods"
        /// <summary>
        /// The only overload that records template matching roles; the others leave the match
        /// references untouched.
        /// </summary>
        public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults, bool GetFromTemplate, eTemplateMatching UsedForTemplateMatching)
        {
            //create a new object
            JointProperty objNewMember = new JointProperty( PropertyName,  Value,  Persistent, VersionNumber, ValidationObject, GetFromDefaults, GetFromTemplate, UsedForTemplateMatching);
            //set the properties passed into the method
            this.m_Collection.Add(objNewMember, PropertyName);
            if (UsedForTemplateMatching == eTemplateMatching.kPrimaryMatch)
            {
                this.m_PrimaryMatch = objNewMember;
            }
            else if (UsedForTemplateMatching == eTemplateMatching.kSecondaryMatch)
            {
                this.m_SecondaryMatch = objNewMember;
            }
            else if (UsedForTemplateMatching == eTemplateMatching.kTertiaryMatch)
            {
                this.m_TertiaryMatch = objNewMember;
            }
        }
        public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults, bool GetFromTemplate)
        {
            //create a new object
            JointProperty objNewMember = new JointProperty(PropertyName, Value,  Persistent, VersionNumber, ValidationObject, GetFromDefaults, GetFromTemplate);
            this.m_Collection.Add(objNewMember, PropertyName);
        }

        public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults)
        {
            JointProperty objNewMember = new JointProperty( PropertyName,  Value,  Persistent, VersionNumber, ValidationObject, GetFromDefaults);
            this.m_Collection.Add(objNewMember, PropertyName);
        }

        public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject)
        {
            JointProperty objNewMember = new JointProperty( PropertyName,  Value,  Persistent, VersionNumber, ValidationObject);
            this.m_Collection.Add(objNewMember, PropertyName);
        }
        public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber)
        {
            JointProperty objNewMember = new JointProperty( PropertyName,  Value,  Persistent, VersionNumber);
            this.m_Collection.Add(objNewMember, PropertyName);
        }
        public void Add(string PropertyName, object Value, ePersistency Persistent)
        {
            JointProperty objNewMember = new JointProperty( PropertyName,  Value,  Persistent);
            this.m_Collection.Add(objNewMember, PropertyName);
        }
        public void Add(string PropertyName, object Value)
        {
            JointProperty objNewMember = new JointProperty( PropertyName,  Value);
            this.m_Collection.Add(objNewMember, PropertyName);
        }
        /// <summary>
        /// Calls Collection.Remove through reflection, so the overload used (position or key)
        /// follows the runtime type of vntIndexKey.
        /// </summary>
        public void Remove(ref object vntIndexKey)
        {
            if (!(this.m_Collection[vntIndexKey] == null))
            {
                this.m_Collection.GetType().InvokeMember("Remove",System.Reflection.BindingFlags.InvokeMethod,null,this.m_Collection,new object[]{vntIndexKey});
            }
        }

        /// <summary>
        /// Enumerates the stored JointProperty objects in insertion order, not their keys.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            //this property allows you to enumerate
            //this collection with the For...Each syntax
            System.Collections.IEnumerator diEnumerator;
            diEnumerator = this.m_Collection.GetEnumerator();
            return diEnumerator;
        }
        #endregion

        public JointPropertyList()
        {
            this.m_Collection = new Microsoft.VisualBasic.Collection();
        }
    }
}
#pragma warning restore 1591
