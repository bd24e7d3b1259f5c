using AstSTEELAUTOMATIONLib;
using DSCODBCCOMLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LantaVia
{

    public class GeneralHelpers
    {
        #region "Method"


        /// <summary> Select multiple object from customization UI environment.
        ///  pAstUI is Customization environment ASTUI object 
        ///  SelectClassType represent ASD object type for selected object filter.
        ///  SelectObject return selected multiple object, function error code return through OutErrCode. </summary>
        public static eUIErrorCodes SelectMultipleObjects(ref AstUI pAstUI, ref eClassType SelectClassType, ref AstObjectsArr SelectObject, int PromptNo, bool ThrowException = true)
        {
            eUIErrorCodes OutErrCode = default(eUIErrorCodes);
            // The filter is cleared first so accepted classes from an earlier selection on the
            // same AstUI do not carry over.
            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType);
            SelectObject = pAstUI.AcquireMultipleObjects(PromptNo, ref OutErrCode);
            // With ThrowException false, the caller must check the returned code, since
            // SelectObject may not be usable.
            if (ThrowException)
            {
                ThrowExceptionAppropriate(OutErrCode);
            }
            return OutErrCode;
        }

        /// <summary> Select single object from customization UI environment.
        ///  pAstUI is Customization environment ASTUI object 
        ///  SelectClassType represent ASD object type for selected object filter.
        ///  SelectObject return selected single object, function error code return through OutErrCode. </summary>
        public static eUIErrorCodes SelectSingleObject(ref AstUI pAstUI, ref eClassType SelectClassType, ref IAstObject SelectObject, int PromptNo, bool ThrowException = true)
        {

            eUIErrorCodes OutErrCode = default(eUIErrorCodes);
            // Clearing the filter before appending limits the pick to SelectClassType alone.
            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType);
            SelectObject = pAstUI.AcquireSingleObject(PromptNo, ref OutErrCode);
            if (ThrowException)
            {
                ThrowExceptionAppropriate(OutErrCode);
            }
            return OutErrCode;
        }

        /// <summary> Select single Beam with specific End from customization UI environment.
        ///  pAstUI is Customization environment ASTUI object 
        ///  SelectClassType represent ASD object type for selected beam object filter.
        ///  SelectObject return selected single Beam object, function error code return through OutErrCode. </summary>
        public static eUIErrorCodes SelectSingleBeamWihtEnd(ref AstUI pAstUI, ref eClassType SelectClassType, ref IAstObject SelectObject, ref eBeamEnd beamEnd, int PromptNo, bool ThrowException = true)
        {
            eUIErrorCodes OutErrCode = default(eUIErrorCodes);
            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType);
            // beamEnd is passed by ref and receives the beam end that was picked.
            SelectObject = pAstUI.AcquireBeamWithEnd(PromptNo, ref OutErrCode, ref beamEnd);
            if (ThrowException)
            {
                ThrowExceptionAppropriate(OutErrCode);
            }
            return OutErrCode;
        }
        /// <summary> Select single object from customization UI environment.
        ///  pAstUI is Customization environment ASTUI object 
        ///  SelectClassType represent one ASD object type for selected object filter.
        ///  SelectClassType one represent another ASD object type for selected object filter.
        ///  SelectObject return selected single object, function error code return through OutErrCode. </summary>
        public static eUIErrorCodes SelectSingleObjectWithTwoFilter(ref AstUI pAstUI, ref eClassType SelectClassType1, ref eClassType SelectClassType2, ref IAstObject SelectObject, int PromptNo, bool ThrowException = true)
        {
            eUIErrorCodes OutErrCode = default(eUIErrorCodes);
            pAstUI.ClearClassFilter();
            // Both classes are appended to the same filter, so an object of either type is
            // accepted.
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType1);
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType2);
            SelectObject = pAstUI.AcquireSingleObject(PromptNo, ref OutErrCode);
            if (ThrowException)
            {
                ThrowExceptionAppropriate(OutErrCode);
            }
            return OutErrCode;
        }

        /// <summary> Select single object from customization UI environment.
        ///  pAstUI is Customization environment ASTUI object 
        ///  SelectClassType represent one ASD object type for selected object filter.
        ///  SelectClassType one represent another ASD object type for selected object filter.
        ///  SelectClassType two represent another ASD object type for selected object filter.
        ///  SelectObject return selected single object, function error code return through OutErrCode. </summary>
        public static eUIErrorCodes SelectSingleObjectWithThreeFilter(ref AstUI pAstUI, ref eClassType SelectClassType1, ref eClassType SelectClassType2, ref eClassType SelectClassType3, ref IAstObject SelectObject, int PromptNo, bool ThrowException = true)
        {
            eUIErrorCodes OutErrCode = default(eUIErrorCodes);
            // The three appended classes together form the accepted set for this one pick.
            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType1);
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType2);
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType3);
            SelectObject = pAstUI.AcquireSingleObject(PromptNo, ref OutErrCode);
            if (ThrowException)
            {
                ThrowExceptionAppropriate(OutErrCode);
            }
            return OutErrCode;
        }

        /// <summary> Thorw Exception message appropriate to providede error code.</summary>
        public static void ThrowExceptionAppropriate(eUIErrorCodes OutErrCode)
        {
            // A new OdbcUtilsClass is created on every call, even when no exception is thrown.
            var DBAdvice = new OdbcUtilsClass();
            switch (OutErrCode)
            {
                // Each mapped code gets a message from the GUI string table and its own error
                // number, so callers can tell cancel, no input, timeout, bad keyword and bad
                // object apart.
                case eUIErrorCodes.eUIErrorEsc:
                    {
                        throw new COMException(DBAdvice.GetGUIString(83301), 909999);
                    }
                case eUIErrorCodes.eUIErrorNone:
                    {
                        throw new COMException(DBAdvice.GetGUIString(83302), 909998);
                    }
                case eUIErrorCodes.eUIErrorTimeout:
                    {
                        throw new COMException(DBAdvice.GetGUIString(83303), 909997);
                    }
                case eUIErrorCodes.eUIErrorBadKeyWord:
                    {
                        throw new COMException(DBAdvice.GetGUIString(83305), 909995);
                    }
                case eUIErrorCodes.eUIErrorBadObject:
                    {
                        throw new COMException(DBAdvice.GetGUIString(83306), 909994);
                    }
            }
        }

        /// <summary> Object of Database tools box.</summary>
        public static OdbcUtils DatabaseUtilities
        {
            get
            {
                // Each get returns a new OdbcUtilsClass, so callers do not share one instance.
                return new OdbcUtilsClass();
            }
        }

        /// <summary> Get Reference number for ASD object property default from Database.
        ///  DefaultClass represent ASD object type of selected object property.
        ///  DefaultName represent selected object property name. </summary>
        public static double GetDefaultDouble(eClassType DefaultClass, string DefaultName)
        {
            return DatabaseUtilities.GetDefaultDouble((int)DefaultClass, DefaultName);
        }

        /// <summary> Get Reference number for ASD object property default from Database, 
        ///  String collection 'ColumnKey' represent source or column name and Data type. </summary>
        public static double GetDefaultDouble(string ColumnKey)
        {
            double GetDefaultDouble;

            int DefaultClass = 0;
            string DefaultName = null;
            try
            {
                // A malformed ColumnKey throws here before the database is queried.
                GetClassAndNameFromString(ColumnKey, ref DefaultClass, ref DefaultName);
                GetDefaultDouble = DatabaseUtilities.GetDefaultDouble(DefaultClass, DefaultName);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // throw ex resets the stack trace to this method.
                throw ex;
            }

            return GetDefaultDouble;
        }


        /// <summary> Get Reference number for ASD object property default from Database.
        ///  DefaultClass represent ASD object type of selected object property.
        ///  DefaultName represent selected object property name. </summary>
        public static int GetDefaultInteger(eClassType DefaultClass, string DefaultName)
        {
            return DatabaseUtilities.GetDefaultInt((int)DefaultClass, DefaultName);
        }


        /// <summary> Get Reference number for ASD object property default from Database, 
        ///  String collection 'ColumnKey' represent source or column name and Data type. </summary>
        public static int GetDefaultInteger(string ColumnKey)
        {
            int GetDefaultInteger;
            int DefaultClass = 0;
            string DefaultName = null;
            try
            {
                GetClassAndNameFromString(ColumnKey, ref DefaultClass, ref DefaultName);
                GetDefaultInteger = DatabaseUtilities.GetDefaultInt(DefaultClass, DefaultName);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw ex;
            }

            return GetDefaultInteger;
        }


        public static string GetDefaultString(eClassType DefaultClass, string DefaultName)
        {
            return DatabaseUtilities.GetDefaultString((int)DefaultClass, DefaultName);
        }

        /// <summary> Get Reference number for ASD object property default from Database, 
        ///  String collection 'ColumnKey' represent source or column name and Data type. </summary>
        public static string GetDefaultString(string ColumnKey)
        {
            string GetDefaultString;
            int DefaultClass = 0;
            string DefaultName = null;
            try
            {
                GetClassAndNameFromString(ColumnKey, ref DefaultClass, ref DefaultName);
                GetDefaultString = DatabaseUtilities.GetDefaultString(DefaultClass, DefaultName);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw ex;
            }

            return GetDefaultString;
        }


        /// <summary> Get ASD Class type value and ASD object type property name from string parameter value.
        ///  FromString contain ASD source class type and default name.
        ///  DefaultClass represent ASD object type of selected ASD object property.
        ///  DefaultName represent selected ASD object property name. </summary>
        private static void GetClassAndNameFromString(string FromString, ref int DefaultClass, ref string DefaultName)
        {
            try
            {

                // ColumnKey must start with an uppercase "C"; the comparison is case-sensitive.
                if (Operators.CompareString(Strings.Left(FromString, 1), "C", false) != 0)
                {
                    throw new Exception("Invalid format of ColumnKey");
                }

                // InStr is 1-based and returns 0 when there is no underscore.
                int Ind = Strings.InStr(FromString, "_", CompareMethod.Binary);
                // Rejects a key with no underscore or one ending in it, so the name part is never
                // empty.
                if (Ind < 1 | Ind == Strings.Len(FromString))
                {
                    throw new Exception("Invalid format of ColumnKey");
                }

                // For "C12_Width", Ind is 4: Mid from position 2 for 2 characters gives class 12,
                // and Right takes the last 5 characters, "Width". "C_Width" gives an empty class
                // part, which makes ToInteger throw.
                DefaultClass = Conversions.ToInteger(Strings.Mid(FromString, 2, checked(Ind - 2)));
                DefaultName = Strings.Right(FromString, checked(Strings.Len(FromString) - Ind));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw ex;
            }
        }

        /// <summary> Display string "Prompt"  in AutoCAD console.Long GUIPromptNumber specify GUI prompt number.</summary>
        public static void AsBaseAcadCommandPrompt(long GUIPromptNumber)
        {
            // GetActiveObject throws if no AutoCAD instance is registered as running, so the null
            // check below does not cover that case.
            object ThisDoc = RuntimeHelpers.GetObjectValue(Marshal.GetActiveObject("AutoCAD.Application"));
            if (ThisDoc != null)
            {

                // The checked cast throws OverflowException when GUIPromptNumber does not fit in
                // an int.
                string strPrompt = "\r\n" + DatabaseUtilities.GetGUIString(checked((int)GUIPromptNumber)) + "\r\n";
                // Late-bound call to ActiveDocument.Utility.Prompt; another newline is added in
                // front, so the text has a blank line before it.
                NewLateBinding.LateCall(NewLateBinding.LateGet(NewLateBinding.LateGet(ThisDoc, null, "ActiveDocument", new object[0], null, null, null), null,
                     "Utility", new object[0], null, null, null), null,
                    "Prompt", new object[] { "\r\n" + strPrompt }, null, null, null, true);
            }
        }

        /// <summary> Display string "Prompt"  in AutoCAD console.
        ///  Prompt is single data of prompt string.</summary>
        public static void AsBaseAcadCommandPrompt(string Prompt)
        {
            object ThisDoc = RuntimeHelpers.GetObjectValue(Marshal.GetActiveObject("AutoCAD.Application"));
            if (ThisDoc != null)
            {

                // The text is printed as given, wrapped in newlines, with no lookup in the string
                // table.
                string strPrompt = "\r\n" + Prompt + "\r\n";
                NewLateBinding.LateCall(NewLateBinding.LateGet(NewLateBinding.LateGet(ThisDoc, null, "ActiveDocument", new object[0], null, null, null), null,
                    "Utility", new object[0], null, null, null), null,
                    "Prompt", new object[] { "\r\n" + strPrompt }, null, null, null, true);
            }
        }

        #endregion

    }
}
