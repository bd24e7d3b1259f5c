/*
 * Holds one named, typed value for a joint and moves it to and from a filer, choosing how to read
 * or write by the value's runtime type. New values pass through an optional validation object
 * before they are stored. Flags and column numbers record whether the value may be filled from a
 * defaults table or a template, and whether it is a template matching key. The value must be
 * non-null and of its final type before ReadFromFiler is called, because reading converts the
 * stored item to that existing type.
 */
#pragma warning disable 1591

using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LantaVia
{
    /// <summary>
    /// The runtime type of the value picks both the filer handling and the defaults conversion, so
    /// the value passed to a constructor should already have the final type.
    /// </summary>
    public class JointProperty
    {
        #region "Constants"
        /// <summary>
        /// Sentinel stored in DefaultsColumn when no defaults table column feeds this property;
        /// callers test for it with "&gt; -1".
        /// </summary>
        public const int NO_DEFAULTS_COLUMN = -1;
        /// <summary>
        /// Sentinel stored in TemplateColumn when no template column feeds this property.
        /// </summary>
        public const int NO_TEMPLATE_COLUMN = -1;
        #endregion

        #region "Field Variables"
        private object m_Value = null;
        private string m_PropertyName;
        private BaseValidation m_ValidationObject;
        /// <summary>
        /// Field initializers are the defaults for every argument a shorter constructor overload
        /// omits.
        /// </summary>
        private ePersistency m_Persistent = ePersistency.kSaveWithJoint;
        private int m_Version = 1;
        private bool m_GetFromDefaults = true;
        /// <summary>
        /// No constructor sets the two column fields, so they stay -1 until the internal setters
        /// assign a column.
        /// </summary>
        private int m_DefaultsColumn = NO_DEFAULTS_COLUMN;
        private bool m_GetFromTemplate = true;
        private int m_TemplateColumn = NO_TEMPLATE_COLUMN;
        private eTemplateMatching m_UsedForTemplateMatching = eTemplateMatching.kNotMatched;
        #endregion

        #region "Constructors"

        /// <summary>
        /// The constructors store their arguments straight into the fields, so the initial value is
        /// never passed to the validation object.
        /// </summary>
        public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults, bool GetFromTemplate, eTemplateMatching UsedForTemplateMatching)
        {
            this.m_Value = NewValue;
            this.m_PropertyName = NewPropertyName;
            this.m_ValidationObject = ValidationObject;
            this.m_Version = VersionNumber;
            this.m_Persistent = Persistent;
            this.m_GetFromDefaults = GetFromDefaults;
            this.m_GetFromTemplate = GetFromTemplate;
            this.m_UsedForTemplateMatching = UsedForTemplateMatching;
        }
        public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults, bool GetFromTemplate)
        {
            this.m_Value = NewValue;
            this.m_PropertyName = NewPropertyName;
            this.m_ValidationObject = ValidationObject;
            this.m_Version = VersionNumber;
            this.m_Persistent = Persistent;
            this.m_GetFromDefaults = GetFromDefaults;
            this.m_GetFromTemplate = GetFromTemplate;
        }
        public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults)
        {
            this.m_Value = NewValue;
            this.m_PropertyName = NewPropertyName;
            this.m_ValidationObject = ValidationObject;
            this.m_Version = VersionNumber;
            this.m_Persistent = Persistent;
            this.m_GetFromDefaults = GetFromDefaults;
        }
        public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject)
        {
            this.m_Value = NewValue;
            this.m_PropertyName = NewPropertyName;
            this.m_ValidationObject = ValidationObject;
            this.m_Version = VersionNumber;
            this.m_Persistent = Persistent;
        }
        public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber)
        {
            this.m_Value = NewValue;
            this.m_PropertyName = NewPropertyName;
            this.m_Version = VersionNumber;
            this.m_Persistent = Persistent;
        }
        /// <summary>
        /// Version stays 1, GetFromDefaults and GetFromTemplate stay true and matching stays
        /// kNotMatched.
        /// </summary>
        public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent)
        {
            this.m_Value = NewValue;
            this.m_PropertyName = NewPropertyName;
            this.m_Persistent = Persistent;
        }
        /// <summary>
        /// Persistency falls back to kSaveWithJoint and no validation object is attached.
        /// </summary>
        public JointProperty(string NewPropertyName, object NewValue)
        {
            this.m_Value = NewValue;
            this.m_PropertyName = NewPropertyName;
        }

        #endregion

        #region "Public Properties"

        public object Value
        {
            get
            {
                return this.m_Value;
            }
            // Validation runs before the field is written, so a value the validator rejects by
            // throwing leaves the previous value in place.
            set
            {
                try
                {
                    // With no validation object attached, any value of any type is accepted.
                    if (this.m_ValidationObject != null)
                    {
                        this.m_ValidationObject.Validation(value);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                this.m_Value = value;
            }
        }
        public string PropertyName       {
            get
            {
                return this.m_PropertyName;
            }
        }
        public int Version
        {
            get
            {
                return this.m_Version;
            }
        }
        public ePersistency Persistent
        {
            get
            {
                return this.m_Persistent;
            }
        }
        internal bool GetFromDefaults
        {
            get
            {
                return this.m_GetFromDefaults;
            }
            set
            {
                this.m_GetFromDefaults = value;
            }
        }
        internal bool GetFromTemplate
        {
            get
            {
                return this.m_GetFromTemplate;
            }
            set
            {
                this.m_GetFromTemplate = value;
            }
        }
        internal int DefaultsColumn
        {
            get
            {
                return this.m_DefaultsColumn;
            }
            set
            {
                this.m_DefaultsColumn = value;
            }
        }
        internal int TemplateColumn
        {
            get
            {
                return this.m_TemplateColumn;
            }
            set
            {
                this.m_TemplateColumn = value;
            }
        }
        public eTemplateMatching UsedForTemplateMatching
        {
            get
            {
                return this.m_UsedForTemplateMatching;
            }
        }
        public BaseValidation ValidationObject
        {
            get
            {
                return this.m_ValidationObject;
            }
            set
            {
                this.m_ValidationObject = value;
            }
        }
        #endregion

        #region "Other Public Methods"
        /// <summary>
        /// Overwrites the value with the filer item stored under the property name; each assignment
        /// goes through the Value setter, so validation applies. Failures are shown in a message
        /// box and not rethrown, so the caller cannot tell whether the read worked.
        /// </summary>
        public void ReadFromFiler(AstSTEELAUTOMATIONLib.IFiler pFiler)
        {
            try
            {
                // A null value throws here; the catch below reports it, and the property keeps its
                // null value.
                System.Type m_Type = this.m_Value.GetType();
                if (m_Type.IsEnum)
                {
                    // Enums are stored as their names. For an ePersistency value, a stored
                    // "kdontsave" parses case-insensitively to ePersistency.kDontSave.
                    this.Value = Convert.ChangeType(Enum.Parse(this.m_Value.GetType(), Convert.ToString(pFiler.readItem(this.m_PropertyName)), true), this.m_Value.GetType());
                }
                else if (m_Type.IsValueType)
                {
                    switch (m_Type.Name)
                    {
                        case "Double":
                        case "Integer":
                        case "Int32":
                            // Numeric items are assigned as the filer returns them, with no
                            // conversion.
                            this.Value = pFiler.readItem(this.m_PropertyName);
                            break;
                        case "Boolean":
                            // WriteToFiler stores booleans as integers, so a nonzero item reads
                            // back as true and zero as false.
                            this.Value = Conversions.ToBoolean(pFiler.readItem(this.m_PropertyName));
                            break;
                        default:
                            // Other value types are reported and left unchanged.
                            Interaction.MsgBox("No handler for reading " + m_Type.FullName + " for Property " + this.m_PropertyName, MsgBoxStyle.OkOnly, null);
                            break;
                    }
                }
                else
                {
                    switch (m_Type.Name)
                    {
                        case "String":
                            this.Value = pFiler.readItem(this.m_PropertyName);
                            break;
                        default:
                            // Tests whether a new Point3dClass instance fits the declared type, so
                            // a value typed as the Point3d interface or as the class both match.
                            if (m_Type.IsInstanceOfType(new DSCGEOMCOMLib.Point3dClass()))
                            {
                                this.Value = FilerHelper.Read3dPoint(pFiler, this.m_PropertyName);
                            }
                            else if (m_Type.IsInstanceOfType(new DSCGEOMCOMLib.Vector3dClass()))
                            {
                                this.Value = FilerHelper.Read3dVector(pFiler, this.m_PropertyName);
                            }
                            else if (m_Type.IsInstanceOfType(new DSCGEOMCOMLib.CS3dClass()))
                            {
                                this.Value = FilerHelper.ReadCS3d(pFiler, this.m_PropertyName);
                            }
                            else
                            {
                                Interaction.MsgBox("No handler for reading " + m_Type.FullName + " for Property " + this.m_PropertyName, MsgBoxStyle.OkOnly, null);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message + " Occured reading Property '" + this.m_PropertyName + "'", MsgBoxStyle.OkOnly, null);
            }
        }
        /// <summary>
        /// Mirror of ReadFromFiler: each branch writes the form the matching read branch expects.
        /// Errors are shown in a message box and not rethrown.
        /// </summary>
        public void WriteToFiler(AstSTEELAUTOMATIONLib.IFiler pFiler)
        {
            try
            {
                System.Type m_Type = this.m_Value.GetType();
                if (m_Type.IsEnum)
                {
                    pFiler.writeItem(Enum.GetName(this.m_Value.GetType(), this.m_Value), this.m_PropertyName);
                }
                else if (m_Type.Name == "Boolean")
                {
                    // VB conversion gives -1 for true and 0 for false.
                    pFiler.writeItem(Conversions.ToInteger(this.m_Value), this.m_PropertyName);
                }
                else if (m_Type.IsValueType)
                {
                    // Covers numeric types and any other struct.
                    pFiler.writeItem(this.m_Value, this.m_PropertyName);
                }
                else
                {
                    switch (m_Type.Name)
                    {
                        case "String":
                            pFiler.writeItem(this.m_Value, this.m_PropertyName);
                            break;
                        default:
                            if (m_Type.IsInstanceOfType(new DSCGEOMCOMLib.Point3dClass()))
                            {
                                // Geometry types are written by FilerHelper under the property
                                // name, which its Read counterparts use.
                                FilerHelper.Write3dPoint(pFiler, (DSCGEOMCOMLib.Point3d)this.m_Value, this.m_PropertyName);
                            }
                            else if (m_Type.IsInstanceOfType(new DSCGEOMCOMLib.Vector3dClass()))
                            {
                                FilerHelper.Write3dVector(pFiler, (DSCGEOMCOMLib.Vector3d)this.m_Value, this.m_PropertyName);
                            }
                            else if (m_Type.IsInstanceOfType(new DSCGEOMCOMLib.CS3dClass()))
                            {
                                FilerHelper.WriteCS3d(pFiler, (DSCGEOMCOMLib.CS3d)this.m_Value, this.m_PropertyName);
                            }
                            else
                            {
                                // Nothing is written for unhandled types, so a later read of this
                                // name will not find the item.
                                Interaction.MsgBox("No handler for writing " + m_Type.FullName + " for Property " + this.m_PropertyName, MsgBoxStyle.OkOnly, null);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message + " Occured writing Property '" + this.m_PropertyName + "'", MsgBoxStyle.OkOnly, null);
            }
        }
        #endregion

    }
}
#pragma warning restore 1591
