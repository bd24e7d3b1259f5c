/*
 * Shows a grid of maximum moment (M), axial force (N) and shear (V) for a steel joint design, with
 * one data row per secondary member (one, two or three rows) under a header row, plus a checkbox
 * for automatic values. A setJoint overload stores the design, restores or initialises its
 * AutomaticValues flag and picks which columns are editable. It then calls callSetJoint, which
 * rebuilds the grid and fills each row through setSimpleMaxTorsorsValues, and finally
 * setAutomaticValues settles each row's cells. Row values come either from a fresh scan of the
 * joint's effort sets and loading cases, keeping the largest magnitude per component, or from the
 * stored loading cases named SimpleMaxTorsor, SimpleMaxTorsor2 and SimpleMaxTorsor3. Each row
 * shown or edited is written back to its named case on every non-null design field, so those
 * fields, the enable flags and the maxima are state shared across all these calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>
    /// setJoint must run before the grid has data rows. Cell edits and checkbox clicks act on every
    /// design field that is non-null, so if several overloads are called on one instance, those
    /// handlers write to all of those designs.
    /// </summary>
    public class SimpleTorsorsDlg : UserControl
    {
        /// <summary>
        /// One slot per supported design type. setJoint fills only the slot for its argument type
        /// and nothing clears a slot, so each fan-out method (callSetJointSimpleMaxTorsorValues,
        /// getInputBeams, the checkbox handler) visits the slots in this order and acts on every
        /// one that is set.
        /// </summary>
        private ShearPlateDesign m_pCurSMRule_ShearPlate;
        private ClipAngleDesign m_pCurSMRule_ClipAngle;
        private MomentEndPlateDesign m_pCurSMRule_MomentEndPlate;
        private SingleSideEndPlateDesign m_pCurSMRule_SingleSideEndPlate;
        private ClipAngleSkewedDesign m_pCurSMRule_ClipAngleSkewed;
        private FlangeHaunchDesign m_pCurSMRule_FlangeHaunch;
        private SingleGussetDesign m_pCurSMRule_SingleGusset;
        private DoubleGussetDesign m_pCurSMRule_DoubleGusset;
        private TripleGussetDesign m_pCurSMRule_TripleGusset;
        private BasePlateCutDesign m_pCurSMRule_BasePlateCut;
        private ApexSingleHaunchDesign m_pCurSMRule_ApexSingleHaunch;
        private DoubleSideClipAngle m_pCurSMRule_DoubleSideClipAngle;
        private BasePlateDesign m_pCurSMRule_BasePlate;
        private TubeBasePlateDesign m_pCurSMRule_TubeBasePlate;
        private CornerBasePlateDesign m_pCurSMRule_CornerBasePlate;
        private HSSBracingComplexDesign m_pCurSMRule_HSSBracingComplex;
        private SpliceJointDesign m_pCurSMRule_SpliceJoint;

        /// <summary>
        /// Position of the loading case that supplied the current maximum for M, N and V. It is -1
        /// when the maximum came from effort sets or nothing was found, and only
        /// setSimpleMaxTorsorsValues writes these fields.
        /// </summary>
        private int m_nIdxMaxM;
        private int m_nIdxMaxN;
        private int m_nIdxMaxV;
        /// <summary>
        /// Signed values of the largest-magnitude M, N and V for the row being filled.
        /// setSimpleMaxTorsorsValues writes them and then copies them into the grid, so between
        /// calls they hold the last row processed.
        /// </summary>
        private double m_dMaxM;
        private double m_dMaxN;
        private double m_dMaxV;

        /// <summary>
        /// 1 when automatic values are on, 0 otherwise. The value is persisted on the joint as
        /// module data under the key AutomaticValues and mirrored in the checkbox.
        /// </summary>
        private int m_nAutomaticValues;
        /// <summary>
        /// Values placed in a row when automatic mode is on. computeAutomaticValues and the
        /// constructors set them to zero.
        /// </summary>
        private double m_dfAutomaticValM;
        private double m_dfAutomaticValN;
        private double m_dfAutomaticValV;

        /// <summary>
        /// Grid columns left editable when not all cells are enabled: 0 is M, 1 is N, 2 is V, and
        /// -1 means no column. setJoint sets the second index to 1 (N) and this one to 2 (V) or -1,
        /// so gusset-style joints expose only N.
        /// </summary>
        private int m_nEnabledColIndex;
        private int m_nEnabledColIndex2;
                
        /// <summary>
        /// When true, every cell in a data row is editable and the two column indices are ignored.
        /// Several setJoint overloads set it, and nothing resets it after construction.
        /// </summary>
        private bool m_bEnableAllCells;
        /// <summary>
        /// Constructor flags. The overloads that check them enable all cells only when both are
        /// true.
        /// </summary>
        private bool m_bJointSupportsMoments;
        private bool m_bJointSupportsShearForce;

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// ActiveX grid with row 0 as a fixed header and columns 0, 1 and 2 holding M, N and V.
        /// </summary>
        private AxASTCONTROLSLib.AxAstOCXGrid axSimpleTorsors;
        /// <summary>
        /// Each setJoint overload hides this checkbox.
        /// </summary>
        private AxASTCONTROLSLib.AxAstCheckBoxControl axCheckAutomaticValues;

        /// <summary>
        /// Starts hidden, with automatic values at zero and not all cells enabled. This constructor
        /// assumes the joint carries shear force.
        /// </summary>
        public SimpleTorsorsDlg(bool bJointSupportsMoments)
        {
            InitializeComponent();
            // Nothing in this class shows the control, so visibility is left to the host.
            this.Visible = false;
            m_dfAutomaticValM = 0;
            m_dfAutomaticValN = 0;
            m_dfAutomaticValV = 0;
            m_bEnableAllCells = false;
            m_bJointSupportsMoments = bJointSupportsMoments;
            m_bJointSupportsShearForce = true;
        }

        /// <summary>
        /// Same setup as the single-flag constructor, but the shear-force flag comes from the
        /// caller.
        /// </summary>
        public SimpleTorsorsDlg(bool bJointSupportsMoments, bool bJointSupportsShearForce)
        {
            InitializeComponent();
            this.Visible = false;
            m_dfAutomaticValM = 0;
            m_dfAutomaticValN = 0;
            m_dfAutomaticValV = 0;
            m_bEnableAllCells = false;
            m_bJointSupportsMoments = bJointSupportsMoments;
            m_bJointSupportsShearForce = bJointSupportsShearForce;
        }

        /// <summary>
        /// Has an empty body; component cleanup goes through Dispose.
        /// </summary>
        ~SimpleTorsorsDlg() { }

        /// <summary>
        /// Loads a shear plate design as a single grid row. Unlike most overloads, it checks
        /// neither UseDetailedTorsors nor the constructor flags. It also resets m_nAutomaticValues
        /// to 0 after computing automatic values, so in simple mode row 1 ends with N and V
        /// editable unless an earlier call on this control enabled all cells.
        /// </summary>
        public void setJoint(ShearPlateDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_ShearPlate = pVal;
            // Any exception from reading the flag or casting it to int lands in the catch. The
            // catch falls back to 0 and writes that back, so the key exists for later reads.
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_ShearPlate.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_ShearPlate, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_ShearPlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ShearPlate, m_nAutomaticValues, "AutomaticValues");
            }
            // Passes the first two input objects cast to straight beams; the cast throws if either
            // object isn't one.
            computeAutomaticValues(m_pCurSMRule_ShearPlate, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_ShearPlate.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_ShearPlate.Joint.InputObjects[1]);
            // Overrides whatever flag was read, so automatic mode is off for shear plates each
            // time this runs. The stored flag is not rewritten here.
            m_nAutomaticValues = 0;
            // Because of the reset above, this always clears the checkbox for shear plates.
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            // Column 1 (N) and column 2 (V) stay editable in simple mode when not all cells are
            // enabled.
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            // Copies the design's recalculation flag so callSetJoint can update it by reference,
            // then writes the result back to the design. It comes back as 0 whenever a
            // recomputation ran and is unchanged otherwise.
            int nRS = m_pCurSMRule_ShearPlate.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            // Builds one data row, which is read from or stored to SimpleMaxTorsor.
            callSetJoint(m_pCurSMRule_ShearPlate, 1, ref nRS2);
            m_pCurSMRule_ShearPlate.RecalculateSimpleMaxTorsor = nRS2;
            // Runs after callSetJoint, so the cell enabling it applies is the final state for row
            // 1.
            setAutomaticValues(1, m_pCurSMRule_ShearPlate);
        }

        /// <summary>
        /// Loads a clip angle design as one row using the common sequence. It restores the
        /// automatic flag, forces it off and locks the checkbox in detailed-torsor mode, fills the
        /// grid, then settles row 1. It leaves m_bEnableAllCells untouched, so only N and V become
        /// editable unless an earlier call on this control enabled all cells.
        /// </summary>
        public void setJoint(ClipAngleDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_ClipAngle = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_ClipAngle.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_ClipAngle, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_ClipAngle.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ClipAngle, m_nAutomaticValues, "AutomaticValues");
            }
            
            // Detailed torsors exclude automatic values, so the flag is persisted as 0 and the
            // checkbox disabled. Nothing in this class re-enables the checkbox, so the lock lasts
            // for the control's lifetime.
            if (m_pCurSMRule_ClipAngle.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_ClipAngle.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ClipAngle, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }
            
            // Only zeroes the automatic values and leaves the flag alone, so the checkbox below
            // reflects the restored or forced flag.
            computeAutomaticValues(m_pCurSMRule_ClipAngle, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_ClipAngle.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_ClipAngle.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_ClipAngle.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_ClipAngle, 1, ref nRS2);
            m_pCurSMRule_ClipAngle.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_ClipAngle);
        }


        /// <summary>
        /// Same sequence as the clip angle overload, applied to a skewed clip angle design, again
        /// without enabling all cells.
        /// </summary>
        public void setJoint(ClipAngleSkewedDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_ClipAngleSkewed = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_ClipAngleSkewed.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_ClipAngleSkewed, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_ClipAngleSkewed.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ClipAngleSkewed, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_ClipAngleSkewed.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_ClipAngleSkewed.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ClipAngleSkewed, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }
            
            computeAutomaticValues(m_pCurSMRule_ClipAngleSkewed, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_ClipAngleSkewed.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_ClipAngleSkewed.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_ClipAngleSkewed.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_ClipAngleSkewed, 1, ref nRS2);
            m_pCurSMRule_ClipAngleSkewed.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_ClipAngleSkewed);
        }
        
        /// <summary>
        /// One-row load for a moment end plate. When the control was built with both moment and
        /// shear support, every cell of the row becomes editable; otherwise only N and V are.
        /// </summary>
        public void setJoint(MomentEndPlateDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_MomentEndPlate = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_MomentEndPlate.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_MomentEndPlate, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_MomentEndPlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_MomentEndPlate, m_nAutomaticValues, "AutomaticValues");
            }

            if (m_pCurSMRule_MomentEndPlate.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_MomentEndPlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_MomentEndPlate, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            // Only ever sets the flag to true; a false result leaves any earlier true value in
            // place.
            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }

            computeAutomaticValues(m_pCurSMRule_MomentEndPlate, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_MomentEndPlate.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_MomentEndPlate.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_MomentEndPlate.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_MomentEndPlate, 1, ref nRS2);
            m_pCurSMRule_MomentEndPlate.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_MomentEndPlate);
        }
        
        /// <summary>
        /// One-row load using the common sequence with no all-cells check, leaving N and V editable
        /// in simple mode.
        /// </summary>
        public void setJoint(SingleSideEndPlateDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_SingleSideEndPlate = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_SingleSideEndPlate.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_SingleSideEndPlate, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_SingleSideEndPlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SingleSideEndPlate, m_nAutomaticValues, "AutomaticValues");
            }

            if (m_pCurSMRule_SingleSideEndPlate.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_SingleSideEndPlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SingleSideEndPlate, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            computeAutomaticValues(m_pCurSMRule_SingleSideEndPlate, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_SingleSideEndPlate.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_SingleSideEndPlate.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_SingleSideEndPlate.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_SingleSideEndPlate, 1, ref nRS2);
            m_pCurSMRule_SingleSideEndPlate.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_SingleSideEndPlate);
        }
        
        /// <summary>
        /// One-row load for a flange haunch, following the same flow as the moment end plate
        /// overload, including the all-cells rule.
        /// </summary>
        public void setJoint(FlangeHaunchDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_FlangeHaunch = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_FlangeHaunch.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_FlangeHaunch, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_FlangeHaunch.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_FlangeHaunch, m_nAutomaticValues, "AutomaticValues");
            }

            if (m_pCurSMRule_FlangeHaunch.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_FlangeHaunch.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_FlangeHaunch, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }

            computeAutomaticValues(m_pCurSMRule_FlangeHaunch, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_FlangeHaunch.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_FlangeHaunch.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_FlangeHaunch.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_FlangeHaunch, 1, ref nRS2);
            m_pCurSMRule_FlangeHaunch.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_FlangeHaunch);
        }
             
        /// <summary>
        /// One-row load for a cut base plate. Input object 0 is passed as both beams here, and
        /// getInputBeams likewise uses it for both the main and secondary member.
        /// </summary>
        public void setJoint(BasePlateCutDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_BasePlateCut = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_BasePlateCut.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_BasePlateCut, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_BasePlateCut.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_BasePlateCut, m_nAutomaticValues, "AutomaticValues");
            }

            if (m_pCurSMRule_BasePlateCut.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_BasePlateCut.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_BasePlateCut, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }

            computeAutomaticValues(m_pCurSMRule_BasePlateCut, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_BasePlateCut.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_BasePlateCut.Joint.InputObjects[0]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_BasePlateCut.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_BasePlateCut, 1, ref nRS2);
            m_pCurSMRule_BasePlateCut.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_BasePlateCut);
        }
        
        /// <summary>
        /// One-row load for a single gusset. m_nEnabledColIndex is -1, so outside all-cells mode
        /// only the N column is editable.
        /// </summary>
        public void setJoint(SingleGussetDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_SingleGusset = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_SingleGusset.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_SingleGusset, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_SingleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SingleGusset, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_SingleGusset.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_SingleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SingleGusset, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }

            computeAutomaticValues(m_pCurSMRule_SingleGusset, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_SingleGusset.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_SingleGusset.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = -1;
            int nRS = m_pCurSMRule_SingleGusset.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_SingleGusset, 1, ref nRS2);
            m_pCurSMRule_SingleGusset.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_SingleGusset);
        }
        
        /// <summary>
        /// Two-row load for a double gusset. callSetJoint builds rows 1 and 2, tied to the cases
        /// SimpleMaxTorsor and SimpleMaxTorsor2, and getInputBeams uses the row number to pick
        /// input object 1 or 2 as the secondary beam.
        /// </summary>
        public void setJoint(DoubleGussetDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_DoubleGusset = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_DoubleGusset.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_DoubleGusset, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_DoubleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_DoubleGusset, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_DoubleGusset.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_DoubleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_DoubleGusset, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }
            
            // Setting the column indices before computeAutomaticValues makes no difference,
            // because only callSetJoint and setAutomaticValues read them.
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = -1;
                
            computeAutomaticValues(m_pCurSMRule_DoubleGusset, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_DoubleGusset.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_DoubleGusset.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            int nRS = m_pCurSMRule_DoubleGusset.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_DoubleGusset, 2, ref nRS2);
            m_pCurSMRule_DoubleGusset.RecalculateSimpleMaxTorsor = nRS2;
            // Called once per row so each row gets the same automatic or editable state.
            setAutomaticValues(1, m_pCurSMRule_DoubleGusset);
            setAutomaticValues(2, m_pCurSMRule_DoubleGusset);
        }
        
        /// <summary>
        /// Three-row load. Rows 1 to 3 map to SimpleMaxTorsor, SimpleMaxTorsor2 and
        /// SimpleMaxTorsor3, and row n reads input object n as its secondary beam.
        /// </summary>
        public void setJoint(TripleGussetDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_TripleGusset = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_TripleGusset.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_TripleGusset, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_TripleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_TripleGusset, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_TripleGusset.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_TripleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_TripleGusset, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }
            
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = -1;

            computeAutomaticValues(m_pCurSMRule_TripleGusset, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_TripleGusset.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_TripleGusset.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            int nRS = m_pCurSMRule_TripleGusset.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_TripleGusset, 3, ref nRS2);
            m_pCurSMRule_TripleGusset.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_TripleGusset);
            setAutomaticValues(2, m_pCurSMRule_TripleGusset);
            setAutomaticValues(3, m_pCurSMRule_TripleGusset);
        }
        
        /// <summary>
        /// One-row load for an apex haunch, with the all-cells rule and N and V editable otherwise.
        /// </summary>
        public void setJoint(ApexSingleHaunchDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_ApexSingleHaunch = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_ApexSingleHaunch.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_ApexSingleHaunch, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_ApexSingleHaunch.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ApexSingleHaunch, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_ApexSingleHaunch.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_ApexSingleHaunch.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ApexSingleHaunch, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }
            
            computeAutomaticValues(m_pCurSMRule_ApexSingleHaunch, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_ApexSingleHaunch.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_ApexSingleHaunch.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_ApexSingleHaunch.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_ApexSingleHaunch, 1, ref nRS2);
            m_pCurSMRule_ApexSingleHaunch.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_ApexSingleHaunch);
        }
        
        /// <summary>
        /// Two-row load with one row per side. Only N is editable outside all-cells mode, and
        /// getInputBeams takes input object n as the secondary beam for row n.
        /// </summary>
        public void setJoint(DoubleSideClipAngle pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_DoubleSideClipAngle = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_DoubleSideClipAngle.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_DoubleSideClipAngle, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_DoubleSideClipAngle.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_DoubleSideClipAngle, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_DoubleSideClipAngle.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_DoubleSideClipAngle.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_DoubleSideClipAngle, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }
            
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = -1;
            
            computeAutomaticValues(m_pCurSMRule_DoubleSideClipAngle, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_DoubleSideClipAngle.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_DoubleSideClipAngle.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            int nRS = m_pCurSMRule_DoubleSideClipAngle.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_DoubleSideClipAngle, 2, ref nRS2);
            m_pCurSMRule_DoubleSideClipAngle.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_DoubleSideClipAngle);
            setAutomaticValues(2, m_pCurSMRule_DoubleSideClipAngle);
        }

        /// <summary>
        /// One-row load for a base plate, built around input object 0 alone, like the cut base
        /// plate overload.
        /// </summary>
        public void setJoint(BasePlateDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_BasePlate = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_BasePlate.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_BasePlate, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_BasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_BasePlate, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_BasePlate.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_BasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_BasePlate, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }

            computeAutomaticValues(m_pCurSMRule_BasePlate, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_BasePlate.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_BasePlate.Joint.InputObjects[0]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_BasePlate.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_BasePlate, 1, ref nRS2);
            m_pCurSMRule_BasePlate.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_BasePlate);
        }
        
        /// <summary>
        /// One-row load for a tube base plate, using input object 0 for both members.
        /// </summary>
        public void setJoint(TubeBasePlateDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_TubeBasePlate = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_TubeBasePlate.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_TubeBasePlate, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_TubeBasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_TubeBasePlate, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_TubeBasePlate.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_TubeBasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_TubeBasePlate, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }
            
            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }

            computeAutomaticValues(m_pCurSMRule_TubeBasePlate, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_TubeBasePlate.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_TubeBasePlate.Joint.InputObjects[0]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_TubeBasePlate.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_TubeBasePlate, 1, ref nRS2);
            m_pCurSMRule_TubeBasePlate.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_TubeBasePlate);
        }
        
        /// <summary>
        /// One-row load for a corner base plate, using input object 0 for both members.
        /// </summary>
        public void setJoint(CornerBasePlateDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_CornerBasePlate = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_CornerBasePlate.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_CornerBasePlate, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_CornerBasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_CornerBasePlate, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_CornerBasePlate.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_CornerBasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_CornerBasePlate, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }
            
            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }

            computeAutomaticValues(m_pCurSMRule_CornerBasePlate, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_CornerBasePlate.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_CornerBasePlate.Joint.InputObjects[0]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_CornerBasePlate.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_CornerBasePlate, 1, ref nRS2);
            m_pCurSMRule_CornerBasePlate.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_CornerBasePlate);
        }
        
        /// <summary>
        /// One-row load for an HSS bracing design. Only row 1 is built, and outside all-cells mode
        /// N alone is editable.
        /// </summary>
        public void setJoint(HSSBracingComplexDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_pCurSMRule_HSSBracingComplex = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_HSSBracingComplex.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_HSSBracingComplex, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_HSSBracingComplex.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_HSSBracingComplex, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_HSSBracingComplex.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_HSSBracingComplex.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_HSSBracingComplex, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }
            
            if (m_bJointSupportsMoments == true && m_bJointSupportsShearForce == true)
            {
                m_bEnableAllCells = true;
            }

            computeAutomaticValues(m_pCurSMRule_HSSBracingComplex, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_HSSBracingComplex.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_HSSBracingComplex.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = -1;
            int nRS = m_pCurSMRule_HSSBracingComplex.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_HSSBracingComplex, 1, ref nRS2);
            m_pCurSMRule_HSSBracingComplex.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_HSSBracingComplex);
        }
                
        /// <summary>
        /// One-row load for a splice joint. All cells are enabled before anything else, regardless
        /// of the constructor flags, so in simple mode with automatic values off the whole row is
        /// editable.
        /// </summary>
        public void setJoint(SpliceJointDesign pVal)
        {
            axCheckAutomaticValues.Visible = false;
            m_bEnableAllCells = true;
            m_pCurSMRule_SpliceJoint = pVal;
            try
            {
                m_nAutomaticValues = (int)m_pCurSMRule_SpliceJoint.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule_SpliceJoint, "AutomaticValues");
            }
            catch (Exception)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_SpliceJoint.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SpliceJoint, m_nAutomaticValues, "AutomaticValues");
            }
            
            if (m_pCurSMRule_SpliceJoint.Joint.UseDetailedTorsors)
            {
                m_nAutomaticValues = 0;
                m_pCurSMRule_SpliceJoint.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SpliceJoint, m_nAutomaticValues, "AutomaticValues");
                axCheckAutomaticValues.Enabled = false;
            }

            computeAutomaticValues(m_pCurSMRule_SpliceJoint, (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_SpliceJoint.Joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IStraightBeam)m_pCurSMRule_SpliceJoint.Joint.InputObjects[1]);
            axCheckAutomaticValues.Value = ((m_nAutomaticValues == 1) ? true : false);
            m_nEnabledColIndex2 = 1;
            m_nEnabledColIndex = 2;
            int nRS = m_pCurSMRule_SpliceJoint.RecalculateSimpleMaxTorsor, nRS2;
            nRS2 = nRS;
            callSetJoint(m_pCurSMRule_SpliceJoint, 1, ref nRS2);
            m_pCurSMRule_SpliceJoint.RecalculateSimpleMaxTorsor = nRS2;
            setAutomaticValues(1, m_pCurSMRule_SpliceJoint);
        }

        /// <summary>
        /// Takes the whole focused row, not only the edited cell, and stores its three values under
        /// that row's case name on every loaded design. Row 0 is the header, so edits there write
        /// nothing. Example: setting N in row 2 to 15 while M is 40 and V is 8 writes (40, 15, 8)
        /// to SimpleMaxTorsor2.
        /// </summary>
        private void axSimpleTorsors_OnGridCellEdited(object sender, AxASTCONTROLSLib._DAstOCXGridEvents_OnGridCellEditedEvent e)
        {
            double dfM = 0, dfN = 0, dfV = 0;
            // The row comes from the grid's focus, not from the event arguments.
            int nRow = axSimpleTorsors.GetFocusCellRow();
            dfM = axSimpleTorsors.get_ItemDoubleValue(nRow, 0);
            dfN = axSimpleTorsors.get_ItemDoubleValue(nRow, 1);
            dfV = axSimpleTorsors.get_ItemDoubleValue(nRow, 2);

            if (1 == nRow)
            {
                callSetJointSimpleMaxTorsorValues(dfM, dfN, dfV, "SimpleMaxTorsor");
            }

            if (2 == nRow)
            {
                callSetJointSimpleMaxTorsorValues(dfM, dfN, dfV, "SimpleMaxTorsor2");
            }

            if (3 == nRow)
            {
                callSetJointSimpleMaxTorsorValues(dfM, dfN, dfV, "SimpleMaxTorsor3");
            }
        }

        /// <summary>
        /// Inserts or updates a loading case by name, holding three efforts in the order M, N,
        /// shear. Every existing case with that name and exactly three efforts is overwritten. When
        /// none qualifies, a new case is built and appended, so a same-named case with a different
        /// effort count gains a second case beside it. When the joint returns no collection,
        /// nothing is written.
        /// </summary>
        private void setJointSimpleMaxTorsorValues(AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule, double dMaxM, double dMaxN, double dMaxT, string sLoadingCaseName)
        {
            AstSTEELAUTOMATIONLib.IStressModuleJoint pJnt = m_pCurSMRule.Joint;
            bool bSimpleMaxTorsorExists = false;

            AstSTEELAUTOMATIONLib.JointLoadingCases rLdCases = pJnt.GetJointNSAModuleLoadingCases(m_pCurSMRule);
            if (rLdCases != null)
            {
                for (int i = 0; i < rLdCases.Count; i++)
                {
                    AstSTEELAUTOMATIONLib.IJointLoadingCase rLdCase1 = rLdCases[i];
                    AstSTEELAUTOMATIONLib.IJointEfforts pEfforts = rLdCase1.JointEfforts;
                    if ((pEfforts != null) && (rLdCase1.Name == sLoadingCaseName) && (3 == pEfforts.Count))
                    {
                        AstSTEELAUTOMATIONLib.IJointEffort mEffort = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[0];
                        AstSTEELAUTOMATIONLib.IJointEffort nEffort = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[1];
                        AstSTEELAUTOMATIONLib.IJointEffort tEffort = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[2];

                        mEffort.value = dMaxM;
                        nEffort.value = dMaxN;
                        tEffort.value = dMaxT;

                        bSimpleMaxTorsorExists = true;
                    }
                }
                // Writes the collection back after the loop whether or not any case matched; the
                // append below then writes it a second time.
                pJnt.SetJointNSAModuleLoadingCases(m_pCurSMRule, rLdCases);
            }

            // With no collection there is nothing to append to, so no case is created.
            if (bSimpleMaxTorsorExists == false && rLdCases != null)
            {
                // The joint acts as the factory for the case, the effort list and each effort.
                AstSTEELAUTOMATIONLib.JointLoadingCase rLdCase = pJnt.CreateJointLoadingCase();
                AstSTEELAUTOMATIONLib.JointEfforts rEfforts = pJnt.CreateJointEfforts();
                AstSTEELAUTOMATIONLib.JointEffort mEffort = pJnt.CreateJointEffort();
                AstSTEELAUTOMATIONLib.JointEffort nEffort = pJnt.CreateJointEffort();
                AstSTEELAUTOMATIONLib.JointEffort tEffort = pJnt.CreateJointEffort();

                mEffort.value = dMaxM;
                nEffort.value = dMaxN;
                tEffort.value = dMaxT;

                // Insertion order defines meaning: readers take position 0 as M, 1 as N and 2 as
                // shear.
                rEfforts.Add(mEffort);
                rEfforts.Add(nEffort);
                rEfforts.Add(tEffort);

                rLdCase.JointEfforts = rEfforts;
                rLdCase.Name = sLoadingCaseName;

                rLdCases.Add(rLdCase);
                pJnt.SetJointNSAModuleLoadingCases(m_pCurSMRule, rLdCases);
            }
        }

        /// <summary>
        /// Sends one set of values to every non-null design slot, in slot order, each through
        /// setJointSimpleMaxTorsorValues. With no design loaded it does nothing.
        /// </summary>
        private void callSetJointSimpleMaxTorsorValues(double dMaxM, double dMaxN, double dMaxT, string sLoadingCaseName)
        {
            if (m_pCurSMRule_ShearPlate != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_ShearPlate, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_ClipAngle != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_ClipAngle, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_MomentEndPlate != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_MomentEndPlate, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_SingleSideEndPlate != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_SingleSideEndPlate, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_ClipAngleSkewed != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_ClipAngleSkewed, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_FlangeHaunch != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_FlangeHaunch, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_SingleGusset != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_SingleGusset, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_DoubleGusset != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_DoubleGusset, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_TripleGusset != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_TripleGusset, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_BasePlateCut != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_BasePlateCut, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_ApexSingleHaunch != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_ApexSingleHaunch, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_DoubleSideClipAngle != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_DoubleSideClipAngle, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_BasePlate != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_BasePlate, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_TubeBasePlate != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_TubeBasePlate, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_CornerBasePlate != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_CornerBasePlate, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_HSSBracingComplex != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_HSSBracingComplex, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }

            if (m_pCurSMRule_SpliceJoint != null)
            {
                setJointSimpleMaxTorsorValues(m_pCurSMRule_SpliceJoint, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
            }
        }

        /// <summary>
        /// Rebuilds the grid for a design with nNoRows data rows (1 to 3) and fills each row. A
        /// reference flag of 1 makes rows recompute from analysis data, while any other value makes
        /// them read from the stored named cases; detailed-torsor joints always recompute. On
        /// return the flag holds what the last row's fill left, which is 0 after a recomputation.
        /// </summary>
        private void callSetJoint(AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule, int nNoRows, ref int nRecalculateSimpleMaxTorsor)
        {
            AstSTEELAUTOMATIONLib.IStressModuleJoint pCurSMJoint;
            pCurSMJoint = m_pCurSMRule.Joint;

            // The moment and force unit symbols come from the joint's own units manager, so the
            // headers follow the joint's units.
            AstSTEELAUTOMATIONLib.IUnitsManager rUnits = pCurSMJoint.Units;
            // The unit objects are created empty and filled by the units manager calls below.
            AstSTEELAUTOMATIONLib.IUnit rUnitOfMoment = (AstSTEELAUTOMATIONLib.IUnit)new DSCROOTSCOMLib.Unit();
            AstSTEELAUTOMATIONLib.IUnit rUnitOfForce = (AstSTEELAUTOMATIONLib.IUnit)new DSCROOTSCOMLib.Unit();
            rUnits.getUnitOfMoment(rUnitOfMoment);
            rUnits.getUnitOfForce(rUnitOfForce);
            string sOld = "???";
            string sUnit = "???";
            sOld = rUnitOfMoment.getSymbol();
            sUnit = rUnitOfForce.getSymbol();
            // Column titles are strings looked up by numeric id from the database singleton. Each
            // header becomes the title followed by the unit symbol in parentheses.
            string sMaxM = AstCrtlDb.Instance.readUPS_PRP(41200);
            string sMaxN = AstCrtlDb.Instance.readUPS_PRP(41201);
            string sMaxV = AstCrtlDb.Instance.readUPS_PRP(41202);
            string sMaxMUnit = sMaxM + " (" + sOld + ")";
            string sMaxNUnit = sMaxN + " (" + sUnit + ")";
            string sMaxVUnit = sMaxV + " (" + sUnit + ")";

            // Clears the grid before resizing. Row 0 is a fixed header, so a two-row design gets a
            // RowCount of 3.
            axSimpleTorsors.DeleteAllItems();
            axSimpleTorsors.FixedRowCount = 1;
            axSimpleTorsors.ColumnCount = 3;
            axSimpleTorsors.RowCount = nNoRows + 1;

            // Allows 20 pixels per row including the header: one data row gives 40, two give 60,
            // three give 80.
            axSimpleTorsors.Height = 20 + 20 * nNoRows;

            axSimpleTorsors.ExpandToFit();
            axSimpleTorsors.set_ItemTextValue(0, 0, sMaxMUnit);
            axSimpleTorsors.set_ItemTextValue(0, 1, sMaxNUnit);
            axSimpleTorsors.set_ItemTextValue(0, 2, sMaxVUnit);
            // All three columns take double values; column 0 is formatted as a moment and columns
            // 1 and 2 as forces.
            axSimpleTorsors.set_ColumnType(0, ASTCONTROLSLib.eColumnType.ftNumeric);
            axSimpleTorsors.set_DataTypeForColumn(0, ASTCONTROLSLib.eColumnDataType.tDoubleNumber);
            axSimpleTorsors.set_ColumnUnits(0, ASTCONTROLSLib.eColumnUnitType.utMoment);
            axSimpleTorsors.set_ColumnType(1, ASTCONTROLSLib.eColumnType.ftNumeric);
            axSimpleTorsors.set_DataTypeForColumn(1, ASTCONTROLSLib.eColumnDataType.tDoubleNumber);
            axSimpleTorsors.set_ColumnUnits(1, ASTCONTROLSLib.eColumnUnitType.utForce);
            axSimpleTorsors.set_ColumnType(2, ASTCONTROLSLib.eColumnType.ftNumeric);
            axSimpleTorsors.set_DataTypeForColumn(2, ASTCONTROLSLib.eColumnDataType.tDoubleNumber);
            axSimpleTorsors.set_ColumnUnits(2, ASTCONTROLSLib.eColumnUnitType.utForce);

            int nR;
            // Detailed torsors make every data cell read-only and force a recomputation from
            // analysis data, regardless of the flag passed in.
            if (true == pCurSMJoint.UseDetailedTorsors)
            {
                for (nR = 1; nR <= nNoRows; nR++)
                {
                    axSimpleTorsors.EnableCell(nR, 0, 0);
                    axSimpleTorsors.EnableCell(nR, 1, 0);
                    axSimpleTorsors.EnableCell(nR, 2, 0);
                }
                nRecalculateSimpleMaxTorsor = 1; //recalculate...
            }
            else
            {
                // In simple mode each row is either fully editable or locked except for the one or
                // two configured columns.
                for (nR = 1; nR <= nNoRows; nR++)
                {
                    // m_bEnableAllCells takes precedence over the column indices.
                    if (true == m_bEnableAllCells)
                    {
                        axSimpleTorsors.EnableCell(nR, 0, 1);
                        axSimpleTorsors.EnableCell(nR, 1, 1);
                        axSimpleTorsors.EnableCell(nR, 2, 1);
                    }
                    else
                    {
                        axSimpleTorsors.EnableCell(nR, 0, 0);
                        axSimpleTorsors.EnableCell(nR, 1, 0);
                        axSimpleTorsors.EnableCell(nR, 2, 0);
                        // A value of -1 in either index leaves that slot unused.
                        if (-1 != m_nEnabledColIndex)
                        {
                            axSimpleTorsors.EnableCell(nR, m_nEnabledColIndex, 1);
                        }
                        if (-1 != m_nEnabledColIndex2)
                        {
                            axSimpleTorsors.EnableCell(nR, m_nEnabledColIndex2, 1);
                        }
                    }
                }
            }

            // setSimpleMaxTorsorsValues clears the flag after recomputing row 1, so the original
            // value is restored before rows 2 and 3. Without this, only row 1 would be recomputed
            // and the other rows would be read from stored cases.
            int ntempRecalcMaxTorsor = nRecalculateSimpleMaxTorsor;

            setSimpleMaxTorsorsValues(m_pCurSMRule, ref nRecalculateSimpleMaxTorsor, 1, "SimpleMaxTorsor");

            if (nNoRows >= 2)
            {
                nRecalculateSimpleMaxTorsor = ntempRecalcMaxTorsor;
                setSimpleMaxTorsorsValues(m_pCurSMRule, ref nRecalculateSimpleMaxTorsor, 2, "SimpleMaxTorsor2");
            }

            if (nNoRows >= 3)
            {
                nRecalculateSimpleMaxTorsor = ntempRecalcMaxTorsor;
                setSimpleMaxTorsorsValues(m_pCurSMRule, ref nRecalculateSimpleMaxTorsor, 3, "SimpleMaxTorsor3");
            }
        }

        /// <summary>
        /// Fills one grid row with M, N and V and stores them under sLoadingCaseName. With the flag
        /// at 1 it scans the effort sets of the row's secondary beam and the row's own analysis
        /// loading cases, keeps the signed value with the largest magnitude for each component,
        /// then clears the flag. Otherwise it reads the stored case back. Either way, the values go
        /// to the grid and then to the named case on each loaded design.
        /// </summary>
        private void setSimpleMaxTorsorsValues(AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule, ref int nRecalculateSimpleMaxTorsor, int nRowIndex, string sLoadingCaseName)
        {
            AstSTEELAUTOMATIONLib.IStressModuleJoint pCurSMJoint;
            pCurSMJoint = m_pCurSMRule.Joint;
            if (1 == nRecalculateSimpleMaxTorsor)
            {
                bool bHasSomeValues = false;
                // Starts from zero with no source index, so a row without any data shows and
                // stores zeros.
                m_nIdxMaxM = -1;
                m_nIdxMaxN = -1;
                m_nIdxMaxV = -1;
                m_dMaxM = 0;
                m_dMaxN = 0;
                m_dMaxV = 0;

                AstSTEELAUTOMATIONLib.IBeam mainBeam = null, secBeam = null;

                // The row number selects the secondary beam for multi-member joints. When no beam
                // pair is found, the effort-set scan is skipped and only loading cases count.
                if (getInputBeams(nRowIndex, ref mainBeam, ref secBeam))
                {
                    string s2 = "", s3 = "";
                    long j = 0;

                    // Any exception during the effort-set scan is swallowed, keeping whatever
                    // maxima were gathered before it.
                    try
                    {
                        // A count of at least one means the joint knows the beam, and s2 receives
                        // the id under which its effort sets are looked up.
                        j = pCurSMJoint.GetNodeInputObjectIds((AstSTEELAUTOMATIONLib.IAstObject)secBeam, ref s2, ref s3);
                        if (j >= 1)
                        {
                            long nNoOfEffortSets = 0;
                            double dVal = 0, dX = 0, dZ = 0;

                            // Effort sets are counted and fetched by the id obtained above; j is
                            // reused as the loop counter.
                            nNoOfEffortSets = (long)pCurSMJoint.GetNodeEffortSetsLengthAtId(s2);
                            for (j = 0; j < nNoOfEffortSets; j++)
                            {
                                AstSTEELAUTOMATIONLib.IEffortSet rEffSet = pCurSMJoint.GetNodeEffortSetAtId(s2, (int)j);
                                // Fx feeds N, Fz feeds V and My feeds M.
                                dVal = rEffSet.Fx;
                                dX = dVal;
                                dVal = rEffSet.Fz;
                                dZ = dVal;
                                dVal = rEffSet.My;

                                // The first set seeds all three maxima. Later sets replace a
                                // component only if it is strictly larger in magnitude, keeping
                                // its sign. Example with My values -5, 3, -7: M goes -5, stays -5,
                                // then becomes -7.
                                if (j == 0)
                                {
                                    bHasSomeValues = true;
                                    m_dMaxM = dVal;
                                    m_dMaxN = dX;
                                    m_dMaxV = dZ;
                                }
                                else
                                {
                                    if (System.Math.Abs(dVal) > System.Math.Abs(m_dMaxM))
                                    {
                                        m_dMaxM = dVal;
                                    }
                                    if (System.Math.Abs(dX) > System.Math.Abs(m_dMaxN))
                                    {
                                        m_dMaxN = dX;
                                    }
                                    if (System.Math.Abs(dZ) > System.Math.Abs(m_dMaxV))
                                    {
                                        m_dMaxV = dZ;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

                // Loading cases are merged on top of the effort-set maxima using the same
                // magnitude rule, so a case wins only if it is strictly larger than what the scan
                // found.
                AstSTEELAUTOMATIONLib.IJointLoadingCases rLdCases = pCurSMJoint.GetJointNSAModuleLoadingCases(m_pCurSMRule);
                // A missing or empty collection leaves the effort-set result as it is.
                if ((rLdCases != null) && ((int)rLdCases.Count > 0))
                {
                    int nNoLoadingCases = rLdCases.Count;
                    for (int i = 0; i < nNoLoadingCases; i++)
                    {
                        AstSTEELAUTOMATIONLib.IJointLoadingCase rLdCase1 = (AstSTEELAUTOMATIONLib.IJointLoadingCase)rLdCases[i];
                        AstSTEELAUTOMATIONLib.IJointEfforts pEfforts = rLdCase1.JointEfforts;
                        // Utils.getSecBeamIndex maps a case name to the secondary member it
                        // belongs to, and only cases for this row's member take part.
                        int nSummrySectionBeamIndex = Utils.getSecBeamIndex(rLdCase1.Name);
                        string sToSimpleMaxTorsor1 = "SimpleMaxTorsor";
                        string sToSimpleMaxTorsor2 = "SimpleMaxTorsor2";
                        string sToSimpleMaxTorsor3 = "SimpleMaxTorsor3";
                        string sRowEffortsToMaxTorsor = "RowEfforts";

                        // The three summary cases and the RowEfforts case are excluded, so a row's
                        // own stored results never feed back into its recomputation.
                        if ((nRowIndex == nSummrySectionBeamIndex) && (null != pEfforts) && (sToSimpleMaxTorsor1 != rLdCase1.Name)
                        && (sToSimpleMaxTorsor2 != rLdCase1.Name) && (sToSimpleMaxTorsor3 != rLdCase1.Name)
                        && (sRowEffortsToMaxTorsor != rLdCase1.Name))
                        {
                            // Only cases with exactly three efforts count, read by position as M,
                            // N, V.
                            if ((int)3 == pEfforts.Count)
                            {
                                AstSTEELAUTOMATIONLib.IJointEffort rEffort = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[0];
                                AstSTEELAUTOMATIONLib.IJointEffort rEffort1 = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[1];
                                AstSTEELAUTOMATIONLib.IJointEffort rEffort2 = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[2];

                                double dfM = (double)rEffort.value;
                                double dfN = (double)rEffort1.value;
                                double dfV = (double)rEffort2.value;

                                // If the effort scan found nothing, the first qualifying case
                                // seeds all three maxima and their indices.
                                if (false == bHasSomeValues)
                                {
                                    bHasSomeValues = true;
                                    m_dMaxM = dfM;
                                    m_dMaxN = dfN;
                                    m_dMaxV = dfV;
                                    // The indices record the loading case position, never an
                                    // effort-set position.
                                    m_nIdxMaxM = i;
                                    m_nIdxMaxN = i;
                                    m_nIdxMaxV = i;
                                }
                                else
                                {
                                    if (System.Math.Abs(dfM) > System.Math.Abs(m_dMaxM))
                                    {
                                        m_dMaxM = dfM;
                                        m_nIdxMaxM = i;
                                    }
                                    if (System.Math.Abs(dfN) > System.Math.Abs(m_dMaxN))
                                    {
                                        m_dMaxN = dfN;
                                        m_nIdxMaxN = i;
                                    }
                                    if (System.Math.Abs(dfV) > System.Math.Abs(m_dMaxV))
                                    {
                                        m_dMaxV = dfV;
                                        m_nIdxMaxV = i;
                                    }
                                }
                            }
                        }
                    }
                }
                // Cleared after a recomputation. callSetJoint relies on this when restoring the
                // flag for later rows, and the caller writes the result back to the design.
                nRecalculateSimpleMaxTorsor = 0;
            }
            else
            {
                // Reads the stored row. If several cases share the name, the last one with three
                // efforts wins, and if none qualifies the row shows zeros. When the joint returns
                // no collection, the maxima keep the values from the previous call.
                AstSTEELAUTOMATIONLib.IJointLoadingCases rLdCases = pCurSMJoint.GetJointNSAModuleLoadingCases(m_pCurSMRule);
                if (rLdCases != null)
                {
                    if ((int)(rLdCases.Count) > 0)
                    {
                        bool bSimpleMaxTorsorExists = false;
                        for (int i = 0; i < (int)rLdCases.Count; i++)
                        {
                            AstSTEELAUTOMATIONLib.IJointLoadingCase rLdCase1 = (AstSTEELAUTOMATIONLib.IJointLoadingCase)rLdCases[i];
                            AstSTEELAUTOMATIONLib.IJointEfforts pEfforts = rLdCase1.JointEfforts;

                            if ((pEfforts != null) && (rLdCase1.Name == sLoadingCaseName) && (3 == pEfforts.Count))
                            {
                                AstSTEELAUTOMATIONLib.IJointEffort mEffort = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[0];
                                AstSTEELAUTOMATIONLib.IJointEffort nEffort = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[1];
                                AstSTEELAUTOMATIONLib.IJointEffort vEffort = (AstSTEELAUTOMATIONLib.IJointEffort)pEfforts[2];

                                bSimpleMaxTorsorExists = true;
                                m_dMaxM = (double)mEffort.value;
                                m_dMaxN = (double)nEffort.value;
                                m_dMaxV = (double)vEffort.value;
                            }
                        }
                        if (false == bSimpleMaxTorsorExists)
                        {
                            m_dMaxM = 0;
                            m_dMaxN = 0;
                            m_dMaxV = 0;
                        }
                    }
                    else
                    {
                        m_dMaxM = 0;
                        m_dMaxN = 0;
                        m_dMaxV = 0;
                    }
                }
            }

            // Row indices start at 1 because row 0 is the header.
            axSimpleTorsors.set_ItemDoubleValue(nRowIndex, 0, m_dMaxM);
            axSimpleTorsors.set_ItemDoubleValue(nRowIndex, 1, m_dMaxN);
            axSimpleTorsors.set_ItemDoubleValue(nRowIndex, 2, m_dMaxV);

            // The write-back happens even when the values were only read back, and it creates the
            // named case with these values if it was missing.
            callSetJointSimpleMaxTorsorValues(m_dMaxM, m_dMaxN, m_dMaxV, sLoadingCaseName);
        }

        /// <summary>
        /// Returns the main member and the secondary member of the loaded design. Slots are checked
        /// in order and each non-null slot overwrites both outputs, so with several designs loaded
        /// the last one wins, while the return value stays true once any slot matched. Gusset and
        /// double-side types take input object nSecBeamIndex as the secondary member; base plate
        /// types return input object 0 for both and only require it to be non-null.
        /// </summary>
        private bool getInputBeams(int nSecBeamIndex, ref AstSTEELAUTOMATIONLib.IBeam mainBeam, ref AstSTEELAUTOMATIONLib.IBeam secBeam)
        {
            bool bToRet = false;
            if (m_pCurSMRule_ShearPlate != null)
            {
                // These casts throw if an input object does not implement IBeam.
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_ShearPlate.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_ShearPlate.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_ClipAngle != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_ClipAngle.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_ClipAngle.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_MomentEndPlate != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_MomentEndPlate.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_MomentEndPlate.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_SingleSideEndPlate != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_SingleSideEndPlate.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_SingleSideEndPlate.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_ClipAngleSkewed != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_ClipAngleSkewed.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_ClipAngleSkewed.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_FlangeHaunch != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_FlangeHaunch.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_FlangeHaunch.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_SingleGusset != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_SingleGusset.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_SingleGusset.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_DoubleGusset != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_DoubleGusset.Joint.InputObjects)[0];
                // Row 1 takes input object 1, row 2 takes object 2, and so on.
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_DoubleGusset.Joint.InputObjects)[nSecBeamIndex];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_TripleGusset != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_TripleGusset.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_TripleGusset.Joint.InputObjects)[nSecBeamIndex];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_BasePlateCut != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_BasePlateCut.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_BasePlateCut.Joint.InputObjects)[0];
                if (mainBeam != null)
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_ApexSingleHaunch != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_ApexSingleHaunch.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_ApexSingleHaunch.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_DoubleSideClipAngle != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_DoubleSideClipAngle.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_DoubleSideClipAngle.Joint.InputObjects)[nSecBeamIndex];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_BasePlate != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_BasePlate.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_BasePlate.Joint.InputObjects)[0];
                if (mainBeam != null)
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_TubeBasePlate != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_TubeBasePlate.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_TubeBasePlate.Joint.InputObjects)[0];
                if (mainBeam != null)
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_CornerBasePlate != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_CornerBasePlate.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_CornerBasePlate.Joint.InputObjects)[0];
                if (mainBeam != null)
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_HSSBracingComplex != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_HSSBracingComplex.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_HSSBracingComplex.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            if (m_pCurSMRule_SpliceJoint != null)
            {
                mainBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_SpliceJoint.Joint.InputObjects)[0];
                secBeam = (AstSTEELAUTOMATIONLib.IBeam)(m_pCurSMRule_SpliceJoint.Joint.InputObjects)[1];
                if ((mainBeam != null) && (secBeam != null))
                {
                    bToRet = true;
                }
            }

            return bToRet;
        }
        
        /// <summary>
        /// Wired in InitializeComponent to the user control's own Click event. It converts the
        /// checkbox state to 1 or 0, stores it on each loaded design's joint and reapplies row 1
        /// through setAutomaticValues; only row 1 is reapplied, even for multi-row designs.
        /// </summary>
        private void axCheckAutomaticValues_ClickEvent(object sender, System.EventArgs e)
        {
            m_nAutomaticValues = axCheckAutomaticValues.Value ? 1 : 0;

            if (m_pCurSMRule_ShearPlate != null)
            {
                m_pCurSMRule_ShearPlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ShearPlate, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_ShearPlate);
            }

            if (m_pCurSMRule_ClipAngle != null)
            {
                m_pCurSMRule_ClipAngle.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ClipAngle, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_ClipAngle);
            }

            if (m_pCurSMRule_MomentEndPlate != null)
            {
                m_pCurSMRule_MomentEndPlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_MomentEndPlate, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_MomentEndPlate);
            }

            if (m_pCurSMRule_SingleSideEndPlate != null)
            {
                m_pCurSMRule_SingleSideEndPlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SingleSideEndPlate, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_SingleSideEndPlate);
            }

            if (m_pCurSMRule_ClipAngleSkewed != null)
            {
                m_pCurSMRule_ClipAngleSkewed.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ClipAngleSkewed, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_ClipAngleSkewed);
            }

            if (m_pCurSMRule_FlangeHaunch != null)
            {
                m_pCurSMRule_FlangeHaunch.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_FlangeHaunch, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_FlangeHaunch);
            }

            if (m_pCurSMRule_SingleGusset != null)
            {
                m_pCurSMRule_SingleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SingleGusset, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_SingleGusset);
            }

            if (m_pCurSMRule_DoubleGusset != null)
            {
                m_pCurSMRule_DoubleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_DoubleGusset, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_DoubleGusset);
            }

            if (m_pCurSMRule_TripleGusset != null)
            {
                m_pCurSMRule_TripleGusset.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_TripleGusset, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_TripleGusset);
            }

            if (m_pCurSMRule_BasePlateCut != null)
            {
                m_pCurSMRule_BasePlateCut.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_BasePlateCut, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_BasePlateCut);
            }

            if (m_pCurSMRule_ApexSingleHaunch != null)
            {
                m_pCurSMRule_ApexSingleHaunch.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_ApexSingleHaunch, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_ApexSingleHaunch);
            }

            if (m_pCurSMRule_DoubleSideClipAngle != null)
            {
                m_pCurSMRule_DoubleSideClipAngle.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_DoubleSideClipAngle, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_DoubleSideClipAngle);
            }

            if (m_pCurSMRule_BasePlate != null)
            {
                m_pCurSMRule_BasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_BasePlate, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_BasePlate);
            }

            // Each block persists the flag on its design before reapplying the row, so a later
            // setJoint read finds the new value.
            if (m_pCurSMRule_TubeBasePlate != null)
            {
                m_pCurSMRule_TubeBasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_TubeBasePlate, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_TubeBasePlate);
            }

            if (m_pCurSMRule_CornerBasePlate != null)
            {
                m_pCurSMRule_CornerBasePlate.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_CornerBasePlate, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_CornerBasePlate);
            }

            if (m_pCurSMRule_HSSBracingComplex != null)
            {
                m_pCurSMRule_HSSBracingComplex.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_HSSBracingComplex, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_HSSBracingComplex);
            }

            if (m_pCurSMRule_SpliceJoint != null)
            {
                m_pCurSMRule_SpliceJoint.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule_SpliceJoint, m_nAutomaticValues, "AutomaticValues");
                setAutomaticValues(1, m_pCurSMRule_SpliceJoint);
            }
        }

        /// <summary>
        /// Settles one row after the grid is filled, and first locks all three cells. In automatic
        /// mode it fills the locked cells with the automatic values and stores them under the row's
        /// case name. Otherwise, in simple mode it unlocks the row per m_bEnableAllCells or the two
        /// column indices; in detailed-torsor mode the row stays locked with the values
        /// callSetJoint wrote.
        /// </summary>
        private void setAutomaticValues(int nRow, AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule)
        {
            axSimpleTorsors.EnableCell(nRow, 0, 0);
            axSimpleTorsors.EnableCell(nRow, 1, 0);
            axSimpleTorsors.EnableCell(nRow, 2, 0);
            AstSTEELAUTOMATIONLib.IStressModuleJoint pCurSMJoint;
            pCurSMJoint = (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint;
            if (1 == m_nAutomaticValues)
            {
                axSimpleTorsors.set_ItemDoubleValue(nRow, 0, m_dfAutomaticValM);
                axSimpleTorsors.set_ItemDoubleValue(nRow, 1, m_dfAutomaticValN);
                axSimpleTorsors.set_ItemDoubleValue(nRow, 2, m_dfAutomaticValV);

                // The row number picks the case name the same way as the cell-edit handler: 1, 2
                // and 3 map to SimpleMaxTorsor, SimpleMaxTorsor2 and SimpleMaxTorsor3.
                if (1 == nRow)
                {
                    callSetJointSimpleMaxTorsorValues(m_dfAutomaticValM, m_dfAutomaticValN, m_dfAutomaticValV, "SimpleMaxTorsor");
                }

                if (2 == nRow)
                {
                    callSetJointSimpleMaxTorsorValues(m_dfAutomaticValM, m_dfAutomaticValN, m_dfAutomaticValV, "SimpleMaxTorsor2");
                }

                if (3 == nRow)
                {
                    callSetJointSimpleMaxTorsorValues(m_dfAutomaticValM, m_dfAutomaticValN, m_dfAutomaticValV, "SimpleMaxTorsor3");
                }
            }
            else
            {
                if (false == pCurSMJoint.UseDetailedTorsors)
                {
                    if (true == m_bEnableAllCells)
                    {
                        axSimpleTorsors.EnableCell(nRow, 0, 1);
                        axSimpleTorsors.EnableCell(nRow, 1, 1);
                        axSimpleTorsors.EnableCell(nRow, 2, 1);
                    }
                    else
                    {
                        if (-1 != m_nEnabledColIndex)
                        {
                            axSimpleTorsors.EnableCell(nRow, m_nEnabledColIndex, 1);
                        }
                        if (-1 != m_nEnabledColIndex2)
                        {
                            axSimpleTorsors.EnableCell(nRow, m_nEnabledColIndex2, 1);
                        }
                    }
                }
            }
            // Redraws the grid so the new values and cell states show.
            axSimpleTorsors.Refresh();
        }
        
        /// <summary>
        /// Resets the automatic M, N and V to zero. The design and beam arguments don't change the
        /// result, so automatic mode always supplies zeros.
        /// </summary>
        private void computeAutomaticValues(AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule, AstSTEELAUTOMATIONLib.IStraightBeam mainBeam, AstSTEELAUTOMATIONLib.IStraightBeam secBeam)
        {
            m_dfAutomaticValM = 0;
            m_dfAutomaticValN = 0;
            m_dfAutomaticValV = 0;
        }

        /// <summary>
        /// Releases the designer components, then lets the base control release its handle and
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. It creates the grid and checkbox, applies their layout and ActiveX state
        /// from the resources, and attaches the cell-edit handler to the grid and the
        /// automatic-values handler to the control's Click event. It then adds both controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleTorsorsDlg));
            this.axSimpleTorsors = new AxASTCONTROLSLib.AxAstOCXGrid();
            this.axCheckAutomaticValues = new AxASTCONTROLSLib.AxAstCheckBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.axSimpleTorsors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCheckAutomaticValues)).BeginInit();
            this.SuspendLayout();
            // 
            // axSimpleTorsors
            // 
            resources.ApplyResources(this.axSimpleTorsors, "axSimpleTorsors");
            this.axSimpleTorsors.Name = "axSimpleTorsors";
            this.axSimpleTorsors.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSimpleTorsors.OcxState")));
            this.axSimpleTorsors.OnGridCellEdited += new AxASTCONTROLSLib._DAstOCXGridEvents_OnGridCellEditedEventHandler(this.axSimpleTorsors_OnGridCellEdited);
            // 
            // axCheckAutomaticValues
            // 
            resources.ApplyResources(this.axCheckAutomaticValues, "axCheckAutomaticValues");
            this.axCheckAutomaticValues.Name = "axCheckAutomaticValues";
            this.axCheckAutomaticValues.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCheckAutomaticValues.OcxState")));
            // 
            // SimpleTorsorsDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.axCheckAutomaticValues);
            this.Controls.Add(this.axSimpleTorsors);
            this.Name = "SimpleTorsorsDlg";
            this.Click += new System.EventHandler(this.axCheckAutomaticValues_ClickEvent);
            ((System.ComponentModel.ISupportInitialize)(this.axSimpleTorsors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCheckAutomaticValues)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
