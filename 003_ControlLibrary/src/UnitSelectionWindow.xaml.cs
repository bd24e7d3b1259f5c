/*
 * Lets the user pick display units, formats and precisions for length, angle, area, weight,
 * stress, density and volume, and stores the choices as string values under one registry key. The
 * constructor first labels the tabs and fields from prompt keys. It then fills each top-level
 * combo from a table supplied by the shared AstorBase instance, and ReadRegistry selects the
 * stored values. Selection handlers chain the combos: picking a unit or format refills the
 * dependent format or precision list from the selected row, and some handlers also record a basis
 * type in an int field. OK writes the choices back, with a basis unit and factor computed from
 * each selected row, and then closes the hosting taskbar tab.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DotNetRoots.DatabaseAccess;

using Microsoft.Win32;

namespace ControlLibrary
    {
    /// <summary>
    /// Interaction logic for UnitSelectionWindow.xaml
    /// </summary>
    public partial class UnitSelectionWindow : UserControl
        {
        /// <summary>
        /// Basis-type values for the settings whose type has no combo of its own. ReadRegistry
        /// loads them from the type entries. The unit or format handlers replace them with
        /// GetUnitsBasisType of the selected row. WriteRegistry stores them as written. The initial
        /// values below are what gets written only if neither source ever sets the field.
        /// </summary>
        private int nWeightFormat = 1009;
        private int nAngleType = 2006;
        private int nAreaLengthType = 2;
        private int nWeightLengthType = 2;
        /// <summary>
        /// InitRegistry writes 3300 for StressType, not this 6002. ReadRegistry reads StressType
        /// after the stress format, so whenever that entry is present and non-empty, the stored
        /// value replaces this start value.
        /// </summary>
        private int nStressType = 6002;
        private int nDensityType = 7001;

        /// <summary>
        /// Prompt keys looked up in InitializePrompts. sFormat, sPrecision and sUnit are each
        /// shared by the labels of several tabs, so changing one of these keys changes every tab
        /// that uses it.
        /// </summary>
        private string sLength = "IDS_UNITS_LENGTH";
        private string sAngle = "IDS_UNITS_ANGLE";
        private string sArea = "IDS_UNITS_AREA";
        private string sWeight = "IDS_UNITS_WEIGHT";
        private string sScale = "IDS_UNITS_SCALEUNIT";
        private string sFormat = "IDS_UNITS_FORMAT";
        private string sPrecision = "IDS_UNITS_PRECISION";
        private string sUnit = "IDS_UNITS_UNIT";
        private string sAreaUnit = "IDS_UNITS_AREALENGTHUNIT";
        private string sAreaPrec = "IDS_UNITS_AREALENGTHPREC";
        private string sWeightUnit = "IDS_UNITS_WEIGHTLENGTHUNIT";
        private string sWeightPrec = "IDS_UNITS_WEIGHTLENGTHPREC";
        private string sOK = "IDS_SIZES_OK";
        private string sStress = "IDS_UNITS_STRESS";
        private string sDensity = "IDS_OBJPROP_DENSITY";
        private string sVolume = "IDS_UNITS_VOLUME";

        /// <summary>
        /// Shared AstorBase instance, assigned in the constructor before any table is loaded. All
        /// loaders, selection handlers and WriteRegistry call through it, so none of them can do
        /// their work before that assignment.
        /// </summary>
        AstorBase astBase;

        /// <summary>
        /// Subkey used under HKEY_CURRENT_USER or HKEY_LOCAL_MACHINE for every unit entry. It is
        /// public, like the value names below, so other classes can address the same entries.
        /// </summary>
        public static readonly string UnitsRegistryPath = @"Software\Welvidex\AdvanceManager\Units";
        /// <summary>
        /// Each setting has the same group of value names: its unit, format and precision (ints
        /// kept as strings), a basis unit, and a factor. In this class the basis-unit and factor
        /// entries are only written, never read back.
        /// </summary>
        public static readonly string LengthUnit = @"Length unit";
        public static readonly string LengthFormat = @"Length format";
        public static readonly string LengthPrec =@"Length precision";
        public static readonly string LengthBU = @"Length basis unit";
        public static readonly string LengthFactor = @"Length factor";

        /// <summary>
        /// Angle has no separate unit combo. The format combo's row supplies the basis type and
        /// factor, and Angle type mirrors nAngleType.
        /// </summary>
        public static readonly string AngleFormat = @"Angle format";
        public static readonly string AnglePrec = @"Angle precision";
        public static readonly string AngleType = @"Angle type";
        public static readonly string AngleBU = @"Angle basis unit";
        public static readonly string AngleFactor = @"Angle factor";

        public static readonly string AreaUnit = @"Area unit";
        public static readonly string AreaFormat = @"Area format";
        public static readonly string AreaPrec = @"Area precision";
        public static readonly string AreaBU = @"Area basis unit";
        public static readonly string AreaFactor = @"Area factor";

        /// <summary>
        /// Settings for the unit bound to cboAreaLengthUnit, which is filled from the area-distance
        /// table; the type entry mirrors nAreaLengthType.
        /// </summary>
        public static readonly string AreaLengthUnit = @"Area length unit";
        public static readonly string AreaLengthPrec = @"Area length precision";
        public static readonly string AreaLengthType = @"Area length type";
        public static readonly string AreaLengthBU = @"Area length basis unit";
        public static readonly string AreaLengthFactor = @"Area length factor";

        /// <summary>
        /// Weight format stores nWeightFormat rather than a combo value, while the weight unit
        /// combo supplies the row for the basis unit and factor.
        /// </summary>
        public static readonly string WeightFormat = @"Weight format";
        public static readonly string WeightUnit= @"Weight unit";
        public static readonly string WeightPrec = @"Weight precision";
        public static readonly string WeightBU = @"Weight basis unit";
        public static readonly string WeightFactor = @"Weight factor";

        public static readonly string WeightLengthUnit= @"Weight length unit";
        public static readonly string WeightLengthPrec = @"Weight length precision";
        public static readonly string WeightLengthType = @"Weight length type";
        public static readonly string WeightLengthBU = @"Weight length basis unit";
        public static readonly string WeightLengthFactor = @"Weight length factor";

        /// <summary>
        /// Stress type mirrors nStressType; the stress format combo is the only stress choice
        /// besides precision.
        /// </summary>
        public static readonly string StressFormat = @"Stress format";
        public static readonly string StressPrec = @"Stress precision";
        public static readonly string StressType = @"Stress type";
        public static readonly string StressBU = @"Stress basis unit";
        public static readonly string StressFactor = @"Stress factor";

        /// <summary>
        /// Density type mirrors nDensityType; like stress, density has only a format and a
        /// precision combo.
        /// </summary>
        public static readonly string DensityFormat = @"Density format";
        public static readonly string DensityPrec = @"Density precision";
        public static readonly string DensityType = @"Density type";
        public static readonly string DensityBU = @"Density basis unit";
        public static readonly string DensityFactor = @"Density factor";

        /// <summary>
        /// Volume follows the same unit, format, precision chain as length and area.
        /// </summary>
        public static readonly string VolumeFormat = @"Volume format";
        public static readonly string VolumePrec = @"Volume precision";
        public static readonly string VolumeUnit = @"Volume unit";
        public static readonly string VolumeBU = @"Volume basis unit";
        public static readonly string VolumeFactor = @"Volume factor";

        /// <summary>
        /// Writes a full default set of entries into a freshly created, writable key; ReadRegistry
        /// then reads them back like stored ones. Every value uses RegistryValueKind.String, so
        /// SetValue turns numbers into text with ToString (the double 1.0 becomes "1").
        /// ReadRegistry casts each value to string, so entries written here must stay string-typed,
        /// or the cast fails and ends the read.
        /// </summary>
        private void InitRegistry(RegistryKey myKey)
            {
            myKey.SetValue(LengthUnit, 3, RegistryValueKind.String);
            myKey.SetValue(LengthFormat, 3, RegistryValueKind.String);
            myKey.SetValue(LengthPrec, 3, RegistryValueKind.String);
            myKey.SetValue(LengthBU, 5, RegistryValueKind.String);
            myKey.SetValue(LengthFactor,1.0, RegistryValueKind.String);

            // Angle format, type and basis unit all start at 2006, the same value nAngleType
            // starts with.
            myKey.SetValue(AngleFormat, 2006, RegistryValueKind.String);
            myKey.SetValue(AngleType, 2006, RegistryValueKind.String);
            myKey.SetValue(AnglePrec, 82, RegistryValueKind.String);
            myKey.SetValue(AngleBU, 2006, RegistryValueKind.String);
            myKey.SetValue(AngleFactor, 360, RegistryValueKind.String);

            myKey.SetValue(AreaUnit, 3005, RegistryValueKind.String);
            myKey.SetValue(AreaFormat, 3003, RegistryValueKind.String);
            myKey.SetValue(AreaPrec, 204, RegistryValueKind.String);
            myKey.SetValue(AreaBU, 3005, RegistryValueKind.String);
            myKey.SetValue(AreaFactor, 1, RegistryValueKind.String);

            myKey.SetValue(AreaLengthUnit, 4100, RegistryValueKind.String);
            myKey.SetValue(AreaLengthPrec, 3, RegistryValueKind.String);
            myKey.SetValue(AreaLengthType, 2, RegistryValueKind.String);
            myKey.SetValue(AreaLengthBU, 4100, RegistryValueKind.String);
            myKey.SetValue(AreaLengthFactor, 1, RegistryValueKind.String);

            // Weight format and basis unit start at 1009, the same value nWeightFormat starts
            // with.
            myKey.SetValue(WeightFormat, 1009, RegistryValueKind.String);
            myKey.SetValue(WeightUnit, 1002, RegistryValueKind.String);
            myKey.SetValue(WeightPrec, 111, RegistryValueKind.String);
            myKey.SetValue(WeightBU, 1009, RegistryValueKind.String);
            myKey.SetValue(WeightFactor, 1, RegistryValueKind.String);

            myKey.SetValue(WeightLengthUnit, 4001, RegistryValueKind.String);
            myKey.SetValue(WeightLengthPrec, 3, RegistryValueKind.String);
            myKey.SetValue(WeightLengthType, 2, RegistryValueKind.String);
            myKey.SetValue(WeightLengthBU, 4001, RegistryValueKind.String);
            myKey.SetValue(WeightLengthFactor, 1, RegistryValueKind.String);

            myKey.SetValue(StressFormat, 3300, RegistryValueKind.String);
            // This entry, not the field's 6002, becomes nStressType on the first read after the
            // key is created.
            myKey.SetValue(StressType, 3300, RegistryValueKind.String);
            myKey.SetValue(StressPrec, 511, RegistryValueKind.String);
            myKey.SetValue(StressBU, 3300, RegistryValueKind.String);
            myKey.SetValue(StressFactor, 1, RegistryValueKind.String);

            myKey.SetValue(DensityFormat, 7001, RegistryValueKind.String);
            myKey.SetValue(DensityType, 7001, RegistryValueKind.String);
            myKey.SetValue(DensityPrec, 550, RegistryValueKind.String);
            myKey.SetValue(DensityBU, 7001, RegistryValueKind.String);
            myKey.SetValue(DensityFactor, 1, RegistryValueKind.String);

            myKey.SetValue(VolumeFormat, 4003, RegistryValueKind.String);
            myKey.SetValue(VolumeUnit, 8003, RegistryValueKind.String);
            myKey.SetValue(VolumePrec, 301, RegistryValueKind.String);
            myKey.SetValue(VolumeBU, 5003, RegistryValueKind.String);
            myKey.SetValue(VolumeFactor, 1, RegistryValueKind.String);
            }
        /// <summary>
        /// Selects the stored choices in the combos and restores the six type fields. An absent or
        /// empty entry is skipped and leaves its combo or field as it was. A failure, such as a
        /// non-string value breaking the cast or text that Convert.ToInt32 cannot parse, is logged
        /// and ends the read. Entries after the failing one keep their current selection.
        /// </summary>
        private void ReadRegistry()
            {
            try
                {
                // Both ReadRegistry and WriteRegistry look in HKCU first, then HKLM, so a
                // machine-wide key applies only when the user has none. The HKLM key is opened
                // read-only here, since it is only read.
                RegistryKey myKey = Registry.CurrentUser.OpenSubKey(UnitsRegistryPath, true);
                if (myKey == null)
                    myKey = Registry.LocalMachine.OpenSubKey(UnitsRegistryPath, false);

                // When neither hive has the key, a per-user key is created and filled with
                // defaults. The code below then reads it exactly like a stored key.
                if (myKey == null)
                    {
                    // The key returned by CreateSubKey is not kept; the subkey is opened again
                    // writable so InitRegistry can fill it.
                    Registry.CurrentUser.CreateSubKey(UnitsRegistryPath);
                    myKey = Registry.CurrentUser.OpenSubKey(UnitsRegistryPath, true);
                    InitRegistry(myKey);
                    }

                // Each setting is read unit first, then format, then precision. Each selection
                // change lets its handler rebuild the next list from the selected row, so the
                // dependent list already holds its items when its own stored value is assigned.
                string sVal = (string)myKey.GetValue(LengthUnit);
                if (! string.IsNullOrEmpty(sVal)) cboLengthScale.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(LengthFormat);
                if (!string.IsNullOrEmpty(sVal)) cboLengthFormat.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(LengthPrec);
                if (!string.IsNullOrEmpty(sVal)) cboLengthPrecision.SelectedValue = Convert.ToInt32(sVal);


                // Selecting the angle format also makes cboAngleFormat_SelectionChanged fill the
                // precision list and set nAngleType from the row.
                sVal = (string)myKey.GetValue(AngleFormat);
                if (!string.IsNullOrEmpty(sVal)) cboAngleFormat.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(AnglePrec);
                if (!string.IsNullOrEmpty(sVal)) cboAnglePrecision.SelectedValue = Convert.ToInt32(sVal);

                // Read after the format, so this stored type replaces the one the format handler
                // derived from the row.
                sVal = (string)myKey.GetValue(AngleType);
                if (!string.IsNullOrEmpty(sVal)) nAngleType = Convert.ToInt32(sVal);


                sVal = (string)myKey.GetValue(AreaUnit);
                if (!string.IsNullOrEmpty(sVal)) cboAreaUnit.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(AreaFormat);
                if (!string.IsNullOrEmpty(sVal)) cboAreaFormat.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(AreaPrec);
                if (!string.IsNullOrEmpty(sVal)) cboAreaPrecision.SelectedValue = Convert.ToInt32(sVal);

                // Selecting the area-length unit sets nAreaLengthType from the row; the stored
                // type read below then overrides it.
                sVal = (string)myKey.GetValue(AreaLengthUnit);
                if (!string.IsNullOrEmpty(sVal)) cboAreaLengthUnit.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(AreaLengthPrec);
                if (!string.IsNullOrEmpty(sVal)) cboAreaLengthPrec.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(AreaLengthType);
                if (!string.IsNullOrEmpty(sVal)) nAreaLengthType = Convert.ToInt32(sVal);


                // Selecting the weight unit fills the weight precision list and sets nWeightFormat
                // from the row, before the stored precision and format are applied.
                sVal = (string)myKey.GetValue(WeightUnit);
                if (!string.IsNullOrEmpty(sVal)) cboWeightUnit.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(WeightPrec);
                if (!string.IsNullOrEmpty(sVal)) cboWeightPrecision.SelectedValue = Convert.ToInt32(sVal);

                // WeightFormat is read after WeightUnit, so the stored value overrides what
                // cboWeightUnit_SelectionChanged derived.
                sVal = (string)myKey.GetValue(WeightFormat);
                if (!string.IsNullOrEmpty(sVal)) nWeightFormat = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(WeightLengthUnit);
                if (!string.IsNullOrEmpty(sVal)) cboWeightLengthUnit.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(WeightLengthPrec);
                if (!string.IsNullOrEmpty(sVal)) cboWeightLengthPrec.SelectedValue = Convert.ToInt32(sVal);

                // Same ordering: the stored type replaces the one set by
                // cboWeightLengthUnit_SelectionChanged.
                sVal = (string)myKey.GetValue(WeightLengthType);
                if (!string.IsNullOrEmpty(sVal)) nWeightLengthType = Convert.ToInt32(sVal);



                sVal = (string)myKey.GetValue(StressFormat);
                if (!string.IsNullOrEmpty(sVal)) cboStressFormat.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(StressPrec);
                if (!string.IsNullOrEmpty(sVal)) cboStressPrecision.SelectedValue = Convert.ToInt32(sVal);

                // The stored type wins over the one set when the stress format was selected.
                sVal = (string)myKey.GetValue(StressType);
                if (!string.IsNullOrEmpty(sVal)) nStressType = Convert.ToInt32(sVal);


                sVal = (string)myKey.GetValue(DensityFormat);
                if (!string.IsNullOrEmpty(sVal)) cboDensityFormat.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(DensityPrec);
                if (!string.IsNullOrEmpty(sVal)) cboDensityPrecision.SelectedValue = Convert.ToInt32(sVal);

                // The stored type wins over the one set when the density format was selected.
                sVal = (string)myKey.GetValue(DensityType);
                if (!string.IsNullOrEmpty(sVal)) nDensityType = Convert.ToInt32(sVal);

                // Unit, then format, then precision, so each list is filled before its stored
                // value is set.
                sVal = (string)myKey.GetValue(VolumeUnit);
                if (!string.IsNullOrEmpty(sVal)) cboVolumeUnit.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(VolumeFormat);
                if (!string.IsNullOrEmpty(sVal)) cboVolumeFormat.SelectedValue = Convert.ToInt32(sVal);

                sVal = (string)myKey.GetValue(VolumePrec);
                if (!string.IsNullOrEmpty(sVal)) cboVolumePrecision.SelectedValue = Convert.ToInt32(sVal);
                myKey.Close();
                }
            catch (Exception e)
                {
                // Logged and swallowed; the constructor finishes with whatever selections were
                // made before the failure.
                Utilities.LogException(e);
                }
            }

        /// <summary>
        /// Stores the current selections and the six type fields. For each setting it also stores a
        /// basis unit and a factor that AstorBase derives from the selected row. Values are written
        /// one at a time, so a failure part-way leaves the earlier entries written. The exception
        /// is logged and rethrown so btnOK_Click can report it.
        /// </summary>
        private void WriteRegistry()
            {
            try
                {
                // Same hive order as ReadRegistry, except that the machine key is opened writable
                // here.
                RegistryKey myKey = Registry.CurrentUser.OpenSubKey(UnitsRegistryPath, true);
                // Without write access to the machine key, a per-user key is created instead.
                if (myKey == null)
                    try { myKey = Registry.LocalMachine.OpenSubKey(UnitsRegistryPath, true); }
                    catch (System.Security.SecurityException) { }

                // A new per-user key gets no defaults, because every entry is set below.
                if (myKey == null)
                    {
                    Registry.CurrentUser.CreateSubKey(UnitsRegistryPath);
                    myKey = Registry.CurrentUser.OpenSubKey(UnitsRegistryPath, true);
                    }


                // A combo with nothing selected gives a null SelectedValue. SetValue throws on
                // null, the exception is logged and shown by OK, and the values after it in this
                // run are not written.
                myKey.SetValue(LengthUnit, cboLengthScale.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(LengthFormat, cboLengthFormat.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(LengthPrec, cboLengthPrecision.SelectedValue, RegistryValueKind.String);

                // The row behind the selected item gives the basis type, and GetUnitsFactor takes
                // that type together with the row to produce the factor. Items[SelectedIndex]
                // needs a selection, which the SetValue of the combo's SelectedValue above has
                // already required.
                DataRowView drvu = cboLengthScale.Items[cboLengthScale.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                int units = astBase.GetUnitsBasisType(du);
                double factor = astBase.GetUnitsFactor(du, units);

                myKey.SetValue(LengthBU, units.ToString(), RegistryValueKind.String);
                // double.ToString() follows the current culture, so the decimal separator in the
                // stored factor matches the user's regional settings.
                myKey.SetValue(LengthFactor, factor.ToString(), RegistryValueKind.String);

                // For angle, the basis-unit entry takes the format's SelectedValue directly. The
                // type computed from the row feeds only AngleFactor.
                myKey.SetValue(AngleFormat, cboAngleFormat.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(AnglePrec, cboAnglePrecision.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(AngleType, nAngleType,RegistryValueKind.String);
                myKey.SetValue(AngleBU, cboAngleFormat.SelectedValue, RegistryValueKind.String);
                drvu = cboAngleFormat.Items[cboAngleFormat.SelectedIndex] as DataRowView;
                du = drvu.Row;
                units = astBase.GetUnitsBasisType(du);
                factor = astBase.GetUnitsFactor(du, units);
                // The double is converted by SetValue instead of an explicit ToString, and both
                // give the same culture-dependent text.
                myKey.SetValue(AngleFactor, factor, RegistryValueKind.String);
                

                myKey.SetValue(AreaUnit, cboAreaUnit.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(AreaFormat, cboAreaFormat.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(AreaPrec, cboAreaPrecision.SelectedValue, RegistryValueKind.String);

                drvu = cboAreaUnit.Items[cboAreaUnit.SelectedIndex] as DataRowView;
                du = drvu.Row;
                units = astBase.GetUnitsBasisType(du);
                factor = astBase.GetUnitsFactor(du, units);
                myKey.SetValue(AreaBU, units.ToString(), RegistryValueKind.String);
                myKey.SetValue(AreaFactor, factor.ToString(), RegistryValueKind.String);

                // nAreaLengthType holds whichever was set last: the stored entry or
                // cboAreaLengthUnit_SelectionChanged.
                myKey.SetValue(AreaLengthUnit, cboAreaLengthUnit.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(AreaLengthPrec, cboAreaLengthPrec.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(AreaLengthType, nAreaLengthType, RegistryValueKind.String);
                drvu = cboAreaLengthUnit.Items[cboAreaLengthUnit.SelectedIndex] as DataRowView;
                du = drvu.Row;
                units = astBase.GetUnitsBasisType(du);
                factor = astBase.GetUnitsFactor(du, units);
                myKey.SetValue(AreaLengthBU, units.ToString(), RegistryValueKind.String);
                myKey.SetValue(AreaLengthFactor, factor.ToString(), RegistryValueKind.String);

                // nWeightFormat comes from cboWeightUnit's row or from the stored entry, not from
                // a combo of its own.
                myKey.SetValue(WeightFormat, nWeightFormat, RegistryValueKind.String);
                myKey.SetValue(WeightUnit, cboWeightUnit.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(WeightPrec, cboWeightPrecision.SelectedValue, RegistryValueKind.String);
                drvu = cboWeightUnit.Items[cboWeightUnit.SelectedIndex] as DataRowView;
                du = drvu.Row;
                units = astBase.GetUnitsBasisType(du);
                factor = astBase.GetUnitsFactor(du, units);
                myKey.SetValue(WeightBU, units.ToString(), RegistryValueKind.String);
                myKey.SetValue(WeightFactor, factor.ToString(), RegistryValueKind.String);

                myKey.SetValue(WeightLengthUnit, cboWeightLengthUnit.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(WeightLengthPrec, cboWeightLengthPrec.SelectedValue, RegistryValueKind.String);
                // nWeightLengthType holds whichever was set last: the stored entry or
                // cboWeightLengthUnit_SelectionChanged.
                myKey.SetValue(WeightLengthType, nWeightLengthType, RegistryValueKind.String);
                drvu = cboWeightLengthUnit.Items[cboWeightLengthUnit.SelectedIndex] as DataRowView;
                du = drvu.Row;
                units = astBase.GetUnitsBasisType(du);
                factor = astBase.GetUnitsFactor(du, units);
                myKey.SetValue(WeightLengthBU, units.ToString(), RegistryValueKind.String);
                myKey.SetValue(WeightLengthFactor, factor.ToString(), RegistryValueKind.String);

                // As with angle, StressBU receives the format's SelectedValue, and the computed
                // type is used only for StressFactor.
                myKey.SetValue(StressFormat, cboStressFormat.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(StressPrec, cboStressPrecision.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(StressType, nStressType, RegistryValueKind.String);
                myKey.SetValue(StressBU, cboStressFormat.SelectedValue, RegistryValueKind.String);
                drvu = cboStressFormat.Items[cboStressFormat.SelectedIndex] as DataRowView;
                du = drvu.Row;
                units = astBase.GetUnitsBasisType(du);
                factor = astBase.GetUnitsFactor(du, units);
                myKey.SetValue(StressFactor, factor, RegistryValueKind.String);

                // Density stores the computed type as its basis unit. Its factor is written first,
                // and the order of these two entries does not matter.
                myKey.SetValue(DensityFormat, cboDensityFormat.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(DensityPrec, cboDensityPrecision.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(DensityType, nDensityType, RegistryValueKind.String);
                drvu = cboDensityFormat.Items[cboDensityFormat.SelectedIndex] as DataRowView;
                du = drvu.Row;
                units = astBase.GetUnitsBasisType(du);
                factor = astBase.GetUnitsFactor(du, units);
                myKey.SetValue(DensityFactor, factor, RegistryValueKind.String);
                myKey.SetValue(DensityBU, units.ToString(), RegistryValueKind.String);

                // Volume mirrors length and area: unit, format and precision, then a basis unit
                // and factor from the unit's row.
                myKey.SetValue(VolumeUnit, cboVolumeUnit.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(VolumeFormat, cboVolumeFormat.SelectedValue, RegistryValueKind.String);
                myKey.SetValue(VolumePrec, cboVolumePrecision.SelectedValue, RegistryValueKind.String);

                drvu = cboVolumeUnit.Items[cboVolumeUnit.SelectedIndex] as DataRowView;
                du = drvu.Row;
                units = astBase.GetUnitsBasisType(du);
                factor = astBase.GetUnitsFactor(du, units);
                myKey.SetValue(VolumeBU, units.ToString(), RegistryValueKind.String);
                myKey.SetValue(VolumeFactor, factor.ToString(), RegistryValueKind.String);

                myKey.Close();
                }
            catch (Exception e)
                {
                // Rethrown after logging so btnOK_Click shows the message and leaves the tab open.
                Utilities.LogException(e);
                throw;
                }
            
            }
        /// <summary>
        /// Prompts are set outside the try, so a failure there escapes the constructor. Inside the
        /// try, AstorBase must be assigned before the loads. The loads must come before
        /// ReadRegistry, because a stored value can only be selected once its combo has items. Any
        /// failure in this block is logged, and the control is still built, possibly with empty
        /// combos.
        /// </summary>
        public UnitSelectionWindow()
            {
            InitializeComponent();
            InitializePrompts();
            try
                {
                astBase = AstorBase.Instance;
                LoadAngleUnits();
                LoadLengthUnits();
                LoadAreaUnits();
                LoadAreaLengthUnits();
                LoadWeightUnits();
                LoadWeightLengthUnits();
                LoadStressUnits();
                LoadDensityUnits();
                LoadVolumeUnits();

                ReadRegistry();
                }
            catch (Exception e)
                {
                Utilities.LogException(e);
                }

            }

        /// <summary>
        /// Looks up each tab header, field label and the OK caption by its prompt key in the
        /// BridetraControl prompt class. Labels of the same kind on different tabs share a key.
        /// </summary>
        private void InitializePrompts()
            {
            btnOK.Content = OleDbReader.ReadPrompt(sOK, OleDbReader.PromptClass.BridetraControl);
            tabAngle.Header = OleDbReader.ReadPrompt(sAngle, OleDbReader.PromptClass.BridetraControl);
            tabArea.Header = OleDbReader.ReadPrompt(sArea, OleDbReader.PromptClass.BridetraControl);
            tabLength.Header = OleDbReader.ReadPrompt(sLength, OleDbReader.PromptClass.BridetraControl);
            tabWeight.Header = OleDbReader.ReadPrompt(sWeight, OleDbReader.PromptClass.BridetraControl);
            tabStress.Header = OleDbReader.ReadPrompt(sStress, OleDbReader.PromptClass.BridetraControl);
            tabDensity.Header = OleDbReader.ReadPrompt(sDensity, OleDbReader.PromptClass.BridetraControl);
            tabVolume.Header = OleDbReader.ReadPrompt(sVolume, OleDbReader.PromptClass.BridetraControl);

            lblAngleFormat.Content = OleDbReader.ReadPrompt(sFormat, OleDbReader.PromptClass.BridetraControl);
            lblAnglePrecision.Content = OleDbReader.ReadPrompt(sPrecision, OleDbReader.PromptClass.BridetraControl);

            lblAreaFormat.Content = OleDbReader.ReadPrompt(sFormat, OleDbReader.PromptClass.BridetraControl);
            lblAreaLengthPrec.Content = OleDbReader.ReadPrompt(sAreaPrec, OleDbReader.PromptClass.BridetraControl);
            lblAreaLengthUnit.Content = OleDbReader.ReadPrompt(sAreaUnit, OleDbReader.PromptClass.BridetraControl);
            lblAreaPrecision.Content = OleDbReader.ReadPrompt(sPrecision, OleDbReader.PromptClass.BridetraControl);
            lblAreaUnit.Content = OleDbReader.ReadPrompt(sUnit, OleDbReader.PromptClass.BridetraControl);

            lblLengthFormat.Content = OleDbReader.ReadPrompt(sFormat, OleDbReader.PromptClass.BridetraControl);
            lblLengthPrecision.Content = OleDbReader.ReadPrompt(sPrecision, OleDbReader.PromptClass.BridetraControl);
            lblLengthScale.Content = OleDbReader.ReadPrompt(sScale, OleDbReader.PromptClass.BridetraControl);

            lblWeightLengthPrec.Content = OleDbReader.ReadPrompt(sWeightPrec, OleDbReader.PromptClass.BridetraControl);
            lblWeightLengthUnit.Content = OleDbReader.ReadPrompt(sWeightUnit, OleDbReader.PromptClass.BridetraControl);
            lblWeightPrecision.Content = OleDbReader.ReadPrompt(sPrecision, OleDbReader.PromptClass.BridetraControl);
            lblWeightUnit.Content = OleDbReader.ReadPrompt(sUnit, OleDbReader.PromptClass.BridetraControl);

            lblStressFormat.Content = OleDbReader.ReadPrompt(sFormat, OleDbReader.PromptClass.BridetraControl);
            lblStressPrecision.Content = OleDbReader.ReadPrompt(sPrecision, OleDbReader.PromptClass.BridetraControl);

            lblDensityFormat.Content = OleDbReader.ReadPrompt(sFormat, OleDbReader.PromptClass.BridetraControl);
            lblDensityPrecision.Content = OleDbReader.ReadPrompt(sPrecision, OleDbReader.PromptClass.BridetraControl);

            lblVolumeFormat.Content = OleDbReader.ReadPrompt(sFormat, OleDbReader.PromptClass.BridetraControl);
            lblVolumePrecision.Content = OleDbReader.ReadPrompt(sPrecision, OleDbReader.PromptClass.BridetraControl);
            lblVolumeUnit.Content = OleDbReader.ReadPrompt(sUnit, OleDbReader.PromptClass.BridetraControl);




            }

        /// <summary>
        /// GetUnitsOfAngleTable returns the table and, through the out parameters, the names of its
        /// display and value columns. Those names become DisplayMemberPath and SelectedValuePath,
        /// so SelectedValue is the value column of the chosen row. A null table leaves the combo
        /// empty, and ReadRegistry then has nothing to select.
        /// </summary>
        private void LoadAngleUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfAngleTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboAngleFormat.ItemsSource = dt.DefaultView;
                cboAngleFormat.DisplayMemberPath = sDispl;
                cboAngleFormat.SelectedValuePath = sValue;
                }
 
            }
        /// <summary>
        /// Fills only cboLengthScale, the first link of the scale, format and precision chain; the
        /// later lists are built by the selection handlers.
        /// </summary>
        private void LoadLengthUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfDistanceTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboLengthScale.ItemsSource = dt.DefaultView;
                cboLengthScale.DisplayMemberPath = sDispl;
                cboLengthScale.SelectedValuePath = sValue;

                }
            }
        /// <summary>
        /// Fills only cboAreaUnit; the area format and precision lists follow from its selection.
        /// </summary>
        private void LoadAreaUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfAreaTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboAreaUnit.ItemsSource = dt.DefaultView;
                cboAreaUnit.DisplayMemberPath = sDispl;
                cboAreaUnit.SelectedValuePath = sValue;

                }
            }

        /// <summary>
        /// The area-distance table feeds cboAreaLengthUnit, whose selection sets nAreaLengthType
        /// and binds its precision list.
        /// </summary>
        private void LoadAreaLengthUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfAreaDistanceTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboAreaLengthUnit.ItemsSource = dt.DefaultView;
                cboAreaLengthUnit.DisplayMemberPath = sDispl;
                cboAreaLengthUnit.SelectedValuePath = sValue;
                }
            }

        /// <summary>
        /// Fills cboWeightUnit; weight has no format combo, and its selection drives both the
        /// precision list and nWeightFormat.
        /// </summary>
        private void LoadWeightUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfWeightTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboWeightUnit.ItemsSource = dt.DefaultView;
                cboWeightUnit.DisplayMemberPath = sDispl;
                cboWeightUnit.SelectedValuePath = sValue;

                }
            }

        /// <summary>
        /// The weight-distance table feeds cboWeightLengthUnit, whose selection sets
        /// nWeightLengthType and binds its precision list.
        /// </summary>
        private void LoadWeightLengthUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfWeightDistanceTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboWeightLengthUnit.ItemsSource = dt.DefaultView;
                cboWeightLengthUnit.DisplayMemberPath = sDispl;
                cboWeightLengthUnit.SelectedValuePath = sValue;
                }
            }

        /// <summary>
        /// The stress table fills cboStressFormat, which serves as the stress unit choice as well.
        /// </summary>
        private void LoadStressUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfStressTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboStressFormat.ItemsSource = dt.DefaultView;
                cboStressFormat.DisplayMemberPath = sDispl;
                cboStressFormat.SelectedValuePath = sValue;

                }
            }

        /// <summary>
        /// The density table fills cboDensityFormat, which serves as the density unit choice as
        /// well.
        /// </summary>
        private void LoadDensityUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfDensityTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboDensityFormat.ItemsSource = dt.DefaultView;
                cboDensityFormat.DisplayMemberPath = sDispl;
                cboDensityFormat.SelectedValuePath = sValue;

                }
            }

        /// <summary>
        /// Fills only cboVolumeUnit; the volume format and precision lists follow from its
        /// selection.
        /// </summary>
        private void LoadVolumeUnits()
            {
            string sValue;
            string sDispl;

            DataTable dt = astBase.GetUnitsOfVolumeTable(out sDispl, out sValue);
            if (dt != null)
                {
                cboVolumeUnit.ItemsSource = dt.DefaultView;
                cboVolumeUnit.DisplayMemberPath = sDispl;
                cboVolumeUnit.SelectedValuePath = sValue;

                }
            }

        /// <summary>
        /// Rebuilds the length format list from the row of the newly selected scale. When the scale
        /// is cleared (index -1), only the format selection is cleared, and its old items stay
        /// bound.
        /// </summary>
        private void cboLengthScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboLengthScale.SelectedIndex != -1)
                {
                // Items[SelectedIndex] is a DataRowView because ItemsSource is a DataTable's
                // DefaultView; its Row is what AstorBase expects.
                DataRowView drvu = cboLengthScale.Items[cboLengthScale.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsFormatTable(du, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboLengthFormat.ItemsSource = dt.DefaultView;
                    cboLengthFormat.DisplayMemberPath = sDispl;
                    cboLengthFormat.SelectedValuePath = sValue;
                    }
                }
            else
                cboLengthFormat.SelectedIndex = -1;
            }

        /// <summary>
        /// Same pattern as the length scale: the selected area unit's row decides the area format
        /// list.
        /// </summary>
        private void cboAreaUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboAreaUnit.SelectedIndex != -1)
                {
                DataRowView drvu = cboAreaUnit.Items[cboAreaUnit.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsFormatTable(du, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboAreaFormat.ItemsSource = dt.DefaultView;
                    cboAreaFormat.DisplayMemberPath = sDispl;
                    cboAreaFormat.SelectedValuePath = sValue;
                    }
                }
            else
                cboAreaFormat.SelectedIndex = -1;
            }

        /// <summary>
        /// Same pattern again: the selected volume unit's row decides the volume format list.
        /// </summary>
        private void cboVolumeUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboVolumeUnit.SelectedIndex != -1)
                {
                DataRowView drvu = cboVolumeUnit.Items[cboVolumeUnit.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsFormatTable(du, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboVolumeFormat.ItemsSource = dt.DefaultView;
                    cboVolumeFormat.DisplayMemberPath = sDispl;
                    cboVolumeFormat.SelectedValuePath = sValue;
                    }
                }
            else
                cboVolumeFormat.SelectedIndex = -1;
            }
        /// <summary>
        /// Unlike the unit handlers, this passes an int rather than a row. The value is read from
        /// the column that SelectedValuePath names and converted with Convert.ToInt32, so a
        /// non-numeric value there throws out of the handler.
        /// </summary>
        private void cboLengthFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboLengthFormat.SelectedIndex != -1)
                {
                DataRowView drvu =  cboLengthFormat.Items[cboLengthFormat.SelectedIndex] as DataRowView;
                int nVal = Convert.ToInt32(drvu[cboLengthFormat.SelectedValuePath]);

                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsPrecision((int)nVal, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboLengthPrecision.ItemsSource = dt.DefaultView;
                    cboLengthPrecision.DisplayMemberPath = sDispl;
                    cboLengthPrecision.SelectedValuePath = sValue;
                    }
                }
            else
                cboLengthPrecision.SelectedIndex = -1;
            }

        /// <summary>
        /// The angle format also plays the unit role. Besides refilling the precision list from the
        /// row, it records the row's basis type in nAngleType, which WriteRegistry stores as
        /// AngleType.
        /// </summary>
        private void cboAngleFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboAngleFormat.SelectedIndex != -1)
                {
                DataRowView drvu = cboAngleFormat.Items[cboAngleFormat.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                string sValue;
                string sDispl;
                nAngleType = astBase.GetUnitsBasisType(du);
                DataTable dt = astBase.GetUnitsPrecision(du, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboAnglePrecision.ItemsSource = dt.DefaultView;
                    cboAnglePrecision.DisplayMemberPath = sDispl;
                    cboAnglePrecision.SelectedValuePath = sValue;
                    }
                }
            else
                cboAnglePrecision.SelectedIndex = -1;
            }
        /// <summary>
        /// Like the length format: the area precision list is chosen by the int in the selected
        /// format's value column.
        /// </summary>
        private void cboAreaFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboAreaFormat.SelectedIndex != -1)
                {
                DataRowView drvu = cboAreaFormat.Items[cboAreaFormat.SelectedIndex] as DataRowView;
                int nVal = Convert.ToInt32(drvu[cboAreaFormat.SelectedValuePath]);
                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsPrecision(nVal, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboAreaPrecision.ItemsSource = dt.DefaultView;
                    cboAreaPrecision.DisplayMemberPath = sDispl;
                    cboAreaPrecision.SelectedValuePath = sValue;
                    }
                }
            else
                cboAreaPrecision.SelectedIndex = -1;
            }
        /// <summary>
        /// GetUnitsPrecisionOther takes no row, so the same precision list is bound whichever unit
        /// is picked; only nAreaLengthType depends on the row.
        /// </summary>
        private void cboAreaLengthUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboAreaLengthUnit.SelectedIndex != -1)
                {
                DataRowView drvu = cboAreaLengthUnit.Items[cboAreaLengthUnit.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                nAreaLengthType = astBase.GetUnitsBasisType(du);

                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsPrecisionOther(out sDispl, out sValue);
                if (dt != null)
                    {
                    cboAreaLengthPrec.ItemsSource = dt.DefaultView;
                    cboAreaLengthPrec.DisplayMemberPath = sDispl;
                    cboAreaLengthPrec.SelectedValuePath = sValue;
                    }
                }
            else
                cboAreaLengthPrec.SelectedIndex = -1;
            }
        /// <summary>
        /// The weight unit's row gives both nWeightFormat and the weight precision list.
        /// </summary>
        private void cboWeightUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboWeightUnit.SelectedIndex != -1)
                {
                DataRowView drvu = cboWeightUnit.Items[cboWeightUnit.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                nWeightFormat = astBase.GetUnitsBasisType(du);

                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsPrecision(du, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboWeightPrecision.ItemsSource = dt.DefaultView;
                    cboWeightPrecision.DisplayMemberPath = sDispl;
                    cboWeightPrecision.SelectedValuePath = sValue;
                    }
                }
            else
                cboWeightPrecision.SelectedIndex = -1;
            }
        /// <summary>
        /// As with the area-length unit, the precision list does not depend on the selection; only
        /// nWeightLengthType does.
        /// </summary>
        private void cboWeightLengthUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboWeightLengthUnit.SelectedIndex != -1)
                {
                DataRowView drvu = cboWeightLengthUnit.Items[cboWeightLengthUnit.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                nWeightLengthType = astBase.GetUnitsBasisType(du);

                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsPrecisionOther(out sDispl, out sValue);
                if (dt != null)
                    {
                    cboWeightLengthPrec.ItemsSource = dt.DefaultView;
                    cboWeightLengthPrec.DisplayMemberPath = sDispl;
                    cboWeightLengthPrec.SelectedValuePath = sValue;
                    }
                }
            else
                cboWeightLengthPrec.SelectedIndex = -1;
            }
        /// <summary>
        /// The tab closes only if WriteRegistry finishes. If it throws, the message appears in a
        /// box captioned with the main window's title, and the tab stays open with the user's
        /// selections intact.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
            {
            try
                {
                WriteRegistry();
                CloseThisFromTaskbar();
                }
            catch (Exception ex)
                {
                BridetraMessageBox.Show(ex.Message, Application.Current.MainWindow.Title, MessageBoxImage.Error);
                }
            }

        /// <summary>
        /// Closes the tab only when this control's parent is a TabItem whose Header is an
        /// AstTaskbarControls; hosted anywhere else, it returns and the control stays shown.
        /// </summary>
        private void CloseThisFromTaskbar()
            {
            TabItem tb = this.Parent as TabItem;
            if (tb == null) return;
            AstTaskbarControls atb = tb.Header as AstTaskbarControls;
            if (atb == null)
                return;
            atb.CloseActiveTab();
            }
        /// <summary>
        /// Records the row's basis type in nStressType and takes the precision list from
        /// GetUnitsOfStressPrecision for the same row.
        /// </summary>
        private void cboStressFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboStressFormat.SelectedIndex != -1)
                {
                DataRowView drvu = cboStressFormat.Items[cboStressFormat.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                nStressType = astBase.GetUnitsBasisType(du);
                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsOfStressPrecision(du, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboStressPrecision.ItemsSource = dt.DefaultView;
                    cboStressPrecision.DisplayMemberPath = sDispl;
                    cboStressPrecision.SelectedValuePath = sValue;
                    }
                }
            else
                cboStressPrecision.SelectedIndex = -1;
            }

        /// <summary>
        /// Density uses the same precision call as stress, GetUnitsOfStressPrecision, with the
        /// selected density row, and nDensityType takes the row's basis type.
        /// </summary>
        private void cboDensityFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboDensityFormat.SelectedIndex != -1)
                {
                DataRowView drvu = cboDensityFormat.Items[cboDensityFormat.SelectedIndex] as DataRowView;
                DataRow du = drvu.Row;
                nDensityType = astBase.GetUnitsBasisType(du);
                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsOfStressPrecision(du, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboDensityPrecision.ItemsSource = dt.DefaultView;
                    cboDensityPrecision.DisplayMemberPath = sDispl;
                    cboDensityPrecision.SelectedValuePath = sValue;
                    }
                }
            else
                cboDensityPrecision.SelectedIndex = -1;
            }

        /// <summary>
        /// Like the length and area formats: the volume precision list is chosen by the int in the
        /// selected format's value column, and clearing the format clears only the precision
        /// selection.
        /// </summary>
        private void cboVolumeFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (cboVolumeFormat.SelectedIndex != -1)
                {
                DataRowView drvu = cboVolumeFormat.Items[cboVolumeFormat.SelectedIndex] as DataRowView;
                int nVal = Convert.ToInt32(drvu[cboVolumeFormat.SelectedValuePath]);
                string sValue;
                string sDispl;
                DataTable dt = astBase.GetUnitsPrecision(nVal, out sDispl, out sValue);
                if (dt != null)
                    {
                    cboVolumePrecision.ItemsSource = dt.DefaultView;
                    cboVolumePrecision.DisplayMemberPath = sDispl;
                    cboVolumePrecision.SelectedValuePath = sValue;
                    }
                }
            else
                cboVolumePrecision.SelectedIndex = -1;
            }
        }
    }
