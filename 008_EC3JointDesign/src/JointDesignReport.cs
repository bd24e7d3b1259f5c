using System;
using DotNetRoots.DatabaseAccess;
using AstDocReport;



namespace EC3JointDesign
{
    // ==============================================================
    /// <summary>
    /// This class provides a high-level functionality in order to create a textual
    /// report for meeting with the tutorial, examples, etc.
    /// The produced report, is a rtf formatted file.
    /// Tables, Pictures and Mathematic calculations can be explored with the
    /// update of the current code.
    /// </summary>
    public class JointDesignReport
    {
        // A reference.
        private DocumentReport                        m_Report;
        /// <summary>
        /// The capacity calculator collects every comparison made through this report, so one
        /// instance must serve a whole run.
        /// </summary>
        private ConnectionCapacityCalculator          m_ConnectionCapacity;

        // private member variables.
        private UnitFormattableString                 m_UnitFormattableString;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public JointDesignReport(UnitsManager UM)
        {
            m_ConnectionCapacity    = new ConnectionCapacityCalculator();
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_Report                = new DocumentReport();
        }

        private UnitFormattableString GenericString    { get { return m_UnitFormattableString; } }
        public  ConnectionCapacityCalculator  ConnectionCapacity    { get { return m_ConnectionCapacity; } }

        /// <summary>
        /// This function aims at analyze if the left value is less
        /// than or greater equal to the right value given to the function.
        /// As well as, it produces the correspondng text in the report.
        /// </summary>
        public CheckState Inequality(string sInequality, double dfVal1, double dfVal2)
        {
            // The state starts as passed and only turns to failed; callers OR the results
            // together, so one failure marks the whole check.
            CheckState cRes = CheckState.kOK;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2), ParagraphStatus.HL_ITALIC);

            // Only these four keys get a utilisation line; any other key passes the comparison
            // without a ratio in the report.
            if (sInequality == "Inequality_Force" || sInequality == "Inequality_Moment" || sInequality == "Inequality_AxialForce" || sInequality == "Inequality_Stress")
            {
                string sRatio;

                // A zero resistance would make the ratio divide by zero, so the report prints a
                // "not calculated" note instead of a number.
                if (Utils.Equals(dfVal2, 0.0))
                    sRatio = GenericString.Format(Prompts.Instance["VerificationRatio_NotCalculated"]);
                else
                {
                    // The ratio is a percentage of load over resistance, with its sign dropped: a
                    // load of -45 against a resistance of 60 prints 75.
                    double  dRatio = System.Math.Abs(100 * dfVal1 / dfVal2);
                    sRatio = GenericString.Format(Prompts.Instance["Verification_Ratio"], dRatio);
                }

                AddParagraph(sRatio, ParagraphStatus.HL_UNDERLINE);
            }

            // The tolerant equality lets a load equal to its resistance pass even when
            // floating-point rounding puts it a hair above.
            bool bInequality = dfVal1 < dfVal2 || Utils.Equals(dfVal1, dfVal2);

            if (bInequality)
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.HL_OK);
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.HL_FAILED);
                cRes = CheckState.kNotOK;
            }

            // The result is recorded under the chapter and section that are current at the moment
            // of the call, so the caller must have opened them first.
            m_ConnectionCapacity.setCapacity(sInequality, dfVal1, dfVal2, m_Report.CurrentChapter.Name, m_Report.CurrentSection.Name);

            return (cRes);
        }

        /// <summary>
        /// This function aims at analyze if the left value is strictly less
        /// than the right value given to the function.
        /// As well as, it produces the correspondng text in the report.
        /// </summary>
        public CheckState StrictInequality(string sInequality, double dfVal1, double dfVal2)
        {
            CheckState cRes = CheckState.kOK;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2), ParagraphStatus.HL_ITALIC);

            // No tolerance is applied here: a load exactly equal to the limit fails.
            if (dfVal1 < dfVal2)
                AddParagraph(Prompts.Instance["Verification_OK"], 	    ParagraphStatus.HL_OK);
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], 	ParagraphStatus.HL_FAILED);
                cRes = CheckState.kNotOK;
            }

            // As with the non-strict comparison, the capacity is recorded against the current
            // chapter and section.
            m_ConnectionCapacity.setCapacity(sInequality, dfVal1, dfVal2, m_Report.CurrentChapter.Name, m_Report.CurrentSection.Name);

            return (cRes);
        }

        /// <summary>
        /// This function aims at analyze if the first value is less than or equal to the second
        /// and the second is less than or equal to the third value given to the function.
        /// As well as, it produces the correspondng text in the report.
        /// </summary>
        public CheckState Inequality(string sInequality, double dfVal1, double dfVal2, double dfVal3)
        {
            // This form is a chained bound, first <= second <= third, each side with the same
            // tolerant equality.
            CheckState cRes = CheckState.kOK;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2, dfVal3), ParagraphStatus.HL_ITALIC);

            if (dfVal1 < dfVal2 || Utils.Equals(dfVal1, dfVal2))
            {
                if (dfVal2 < dfVal3 || Utils.Equals(dfVal2, dfVal3))
                    AddParagraph(Prompts.Instance["Verification_OK"], 		ParagraphStatus.HL_OK);
                else
                {
                    AddParagraph(Prompts.Instance["Verification_Failed"],	ParagraphStatus.HL_FAILED);
                    cRes = CheckState.kNotOK;
                }
            }
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"],	ParagraphStatus.HL_FAILED);
                cRes = CheckState.kNotOK;
            }

            // The chained bound writes no ratio and records no capacity, so it never appears in
            // the capacity summary.
            return (cRes);
        }

        /// <summary>
        /// This function aims at analyze if the left value is less
        /// than or greater equal to the right value given to the function.
        /// As well as, it produces the correspondng text in the report. The warning colors display
        /// the element as a warning instead of having the 'Not Passed' display even though it would fail the check.
        /// </summary>
        public CheckState WarningInequality(string sInequality, double dVal1, double dVal2)
        {
            CheckState cRes = CheckState.kOK;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dVal1, dVal2), ParagraphStatus.HL_ITALIC);

            // Both outcomes are drawn in warning style; only the text tells a pass from a fail,
            // yet the returned state still reports the failure.
            if (dVal1 < dVal2 || Utils.Equals(dVal1, dVal2))
                AddParagraph(Prompts.Instance["Verification_OK"], 	    ParagraphStatus.HL_WARNING);
            else
            {
                AddParagraph(Prompts.Instance["WarningVerification_Failed"], ParagraphStatus.HL_WARNING);
                cRes = CheckState.kNotOK;
            }

            return (cRes);
        }

        /// <summary>
        /// This function aims at analyze if the left value is less than the right value given to the function.
        /// As well as, it produces the correspondng text in the report.The warning colors display
        /// the element as a warning instead of having the 'Not Passed' display even though it would fail the check.
        /// </summary>
        public CheckState WarningStrictInequality(string sInequality, double dVal1, double dVal2)
        {
            CheckState cRes = CheckState.kOK;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dVal1, dVal2), ParagraphStatus.HL_ITALIC);

            // Strict form of the warning check: equality counts as a fail.
            if (dVal1 < dVal2)
                AddParagraph(Prompts.Instance["Verification_OK"], 	    ParagraphStatus.HL_WARNING);
            else
            {
                AddParagraph(Prompts.Instance["WarningVerification_Failed"], ParagraphStatus.HL_WARNING);
                cRes = CheckState.kNotOK;
            }

            return (cRes);
        }

        /// <summary>
        /// This function aims at analyze if the left value is less
        /// than or greater equal to the right value given to the function.
        /// As well as, it produces the correspondng text in the report. The warning colors display
        /// the element as a warning instead of having the 'Not Passed' display even though it would fail the check.
        /// </summary>
        public CheckState InequalityWarningColors(string sInequality, double dVal1, double dVal2)
        {
            CheckState cRes = CheckState.kOK;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dVal1, dVal2), ParagraphStatus.HL_ITALIC);

            // A pass is drawn as a normal pass; only a fail is drawn as a warning instead of a
            // hard failure.
            if (dVal1 < dVal2 || Utils.Equals(dVal1, dVal2))
                AddParagraph(Prompts.Instance["Verification_OK"], 	    ParagraphStatus.HL_OK);
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], 	    ParagraphStatus.HL_WARNING);
                cRes = CheckState.kNotOK;
            }

            return (cRes);
        }

        /// <summary>
        /// The wrappers below forward straight to the report, which keeps the order of chapters,
        /// sections and paragraphs as they are added.
        /// </summary>
        internal void AddSection(string sSectionName)
        {
            m_Report.AddSection(sSectionName);
        }

        internal void AddSubSection(string sSectionName)
        {
            m_Report.AddSubSection(sSectionName);
        }

        internal void AddParagraph(string sParagraphName)
        {
            m_Report.AddParagraph(sParagraphName);
        }

        internal void AddParagraphBold(string sParagraphName)
        {
            m_Report.AddParagraph(sParagraphName, ParagraphStatus.HL_BOLD);
        }

        internal void AddPicture(string sParagraphName)
        {
            m_Report.AddParagraph(sParagraphName, ParagraphStatus.HL_PICTURE);
        }

        internal void AddParagraph(string sParagraphName, ParagraphStatus status)
        {
            m_Report.AddParagraph(sParagraphName, status);
        }

        internal void AddDescription(string sDescriptionName)
        {
            m_Report.AddDescription(sDescriptionName);
        }

        internal void AddLoadCase(string sCaseName)
        {
            m_Report.AddLoadCase(sCaseName);
        }

        internal void AddChapter(string sChapterName)
        {
            m_Report.AddChapter(sChapterName);
        }

        internal void GenerateConclusionReport(string sReportPath)
        {
            m_Report.GenerateConclusionReport(sReportPath);
        }

        internal void GenerateShortReport(string sReportPath)
        {
            m_Report.GenerateShortReport(sReportPath);
        }

        internal void GenerateDetailedReport(string sReportPath)
        {
            m_Report.GenerateDetailedReport(sReportPath);
        }

        internal void GenerateDetailedRTFReport(string sReportPath)
        {
            m_Report.GenerateDetailedRTFReport(sReportPath);
        }

        // Set/Get Functions.
        internal string Name
        {
            get { return m_Report.Name; }
            set { m_Report.Name = value; }
        }

        internal string SubTitle
        {
            get { return m_Report.SubTitle; }
            set { m_Report.SubTitle = value; }
        }

        internal DocumentDescription[] Description
        {
            get { return m_Report.Description; }
            set { m_Report.Description = value; }
        }

        /// <summary>
        /// These switches write directly into the report's fields, so they take effect on whatever
        /// is generated after the call.
        /// </summary>
        public void SetSupportMathMl(bool bSupportMathMl)
        {
            m_Report.m_bSupportMathMl = bSupportMathMl;
        }

        public void SetSupportGreekLetters(bool bSupportGreekLetters)
        {
            m_Report.m_bMakeGreekSubstitutions = bSupportGreekLetters;
        }

        public void SetDisplayFormula(eDisplayOptions formula)
        {
            m_Report.DisplayOptions = formula;
        }
    }
}
