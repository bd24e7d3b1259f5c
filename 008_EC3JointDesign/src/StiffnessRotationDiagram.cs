/*
 * Renders a two-part JPEG chart from a joint's design moment, two rotations and stiffness values.
 * The upper half is a moment–rotation plot; below it, on a bitmap twice the plot height, is a
 * stepped stiffness–rotation plot. The constructor only stores inputs and fixed layout sizes.
 * DrawDiagram does all the work in one pass: it measures the localized labels on a throwaway
 * graphics context to size the margins, then draws on the real bitmap and saves it to the output
 * path. noDigits and eFormat rewrite formatted label text. Drawing overwrites the margin, size and
 * stiffness fields, so a second call on one instance starts from the enlarged sizes.
 */
using AstSTEELAUTOMATIONLib;
using System;
using System.Drawing;
using System.IO;

namespace EC3JointDesign
{
    internal class StiffnessRotationDiagram
    {
        /// <summary>
        /// Moment plotted as the top of the curve; two thirds of it marks the end of the first,
        /// steeper segment.
        /// </summary>
        private double m_dMjRd;

        /// <summary>
        /// Rotation at which the curve reaches two thirds of m_dMjRd; m_dPhi2 is the rotation where
        /// it reaches m_dMjRd itself.
        /// </summary>
        private double m_dPhi1;

        private double m_dPhi2;

        private double m_dSj;

        private double m_dSjIni;

        /// <summary>
        /// The drawing replaces both stiffness fields and leaves them holding the truncated,
        /// decade-scaled ruler heights rather than the constructor arguments.
        /// </summary>
        private double m_dK1;

        private double m_dK2;

        private string m_sOutputPath;

        /// <summary>
        /// Width and height of the plotting area alone; DiagramDrawing adds the margins to them in
        /// place.
        /// </summary>
        private int m_nDimX;

        private int m_nDimY;

        private int m_nLineThickness;

        /// <summary>
        /// Top and bottom margin; the left and right margins are recomputed from label widths
        /// before drawing.
        /// </summary>
        private int m_nMargins;

        private int m_nMargins_Left;

        private int m_nMargins_Right;

        private UnitFormattableString m_UnitFormattableString;

        private INodeStressAppModule m_pCurSMRule;

        /// <summary>
        /// _dK1 and _dK2 are stored, but DiagramDrawing overwrites both before reading them. K1
        /// becomes _dSjIni, and K2 is derived from the moment and the two rotations.
        /// </summary>
        public StiffnessRotationDiagram(INodeStressAppModule _pCurSMRule, UnitsManager UM,
            string _sOutputPath, double _dMjRd, double _dPhi1, double _dPhi2, double _dSjIni, double _dSj, double _dK1, double _dK2)
        {
            m_sOutputPath = _sOutputPath;
            m_dMjRd = _dMjRd;
            m_dPhi1 = _dPhi1;
            m_dPhi2 = _dPhi2;
            m_dSj = _dSj;
            m_dSjIni = _dSjIni;
            m_dK1 = _dK1;
            m_dK2 = _dK2;

            // A 300 px area at 3 px per unit holds scaled values up to about 100, which is what
            // the decade scaling in the drawing aims for.
            m_nDimX = 300;
            m_nDimY = 300;
            m_nMargins = 40;
            m_nMargins_Left = 40;
            m_nMargins_Right = 40;
            m_nLineThickness = 2;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_pCurSMRule = _pCurSMRule;
        }

        /// <summary>
        /// Either writes the complete image to m_sOutputPath or, if any step throws, returns
        /// silently without reporting anything.
        /// </summary>
        public void DrawDiagram()
        {            
            DiagramDrawing();
        }

        #region private accessors

        /// <summary>
        /// Returns the same formatter instance each time, so uff, uff2 and the later locals all
        /// share one object.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }
        #endregion private accessors

        #region private functions

        private void DiagramDrawing()
        {
            try
            {
                Font drawFont = new Font("Arial", 8);
                Font drawFontBold = new Font("Arial", 9, System.Drawing.FontStyle.Bold);
                // A 1×1 bitmap is enough to get a Graphics for MeasureString; the real bitmap can
                // only be sized once the label widths are known.
                Bitmap bmp = new Bitmap(1, 1);
                Graphics g = Graphics.FromImage(bmp);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;

                int dx = m_nDimX;
                int dy = m_nDimY;

                IStressModuleJoint pCurSMRule_Joint = m_pCurSMRule.Joint;
                IUnitsManager unitsManager = pCurSMRule_Joint.Units;
                IUnit pUnitMoment = new DSCROOTSCOMLib.Unit();                
                // The moment unit symbol goes into the vertical axis title and is stripped from
                // the tick labels below.
                unitsManager.getUnitOfMoment(pUnitMoment);
                //
                UnitFormattableString genericString = GenericString;
                string labelMpl = Prompts.Instance["JStiffnessRotationDiagram_Mj"];
                string labelMjRd = genericString.Format(labelMpl, pUnitMoment.getSymbol());

                UnitFormattableString uff = GenericString;
                string labelMjRd_ruler1 = Prompts.Instance["JStiffnessRotationDiagram_MjRD"];
                labelMjRd_ruler1 = uff.Format(labelMjRd_ruler1, m_dMjRd);
                // Removes the unit symbol so the tick shows only the number; the axis title
                // already carries the unit.
                labelMjRd_ruler1 = labelMjRd_ruler1.Replace(pUnitMoment.getSymbol(), "");

                UnitFormattableString uff2 = GenericString;
                string labelMjRd_ruler2 = Prompts.Instance["JStiffnessRotationDiagram_MjRD2"];
                labelMjRd_ruler2 = uff2.Format(labelMjRd_ruler2, (2.0 / 3) * m_dMjRd);
                labelMjRd_ruler2 = labelMjRd_ruler2.Replace(pUnitMoment.getSymbol(), "");

                string labelPhiRd_ruler1 = Prompts.Instance["JMomentRotationDiagram_PHI"];
                labelPhiRd_ruler1 = labelPhiRd_ruler1.Replace("PHI", "Φ");

                UnitFormattableString uff4 = GenericString;
                string labelPhiRd_jEl = Prompts.Instance["JMomentRotationDiagram_PHI_jEl"];
                labelPhiRd_jEl = uff4.Format(labelPhiRd_jEl, m_dPhi1);
                labelPhiRd_jEl = labelPhiRd_jEl.Replace("PHI", "Φ");
                // Only the text before the first '=' survives here; the value is replaced by
                // scientific notation, e.g. 0.0012 becomes "1.20e-3".
                eFormat(labelPhiRd_jEl, m_dPhi1, out labelPhiRd_jEl);

                UnitFormattableString uff5 = GenericString;
                string labelPhiRd_jPl = Prompts.Instance["JMomentRotationDiagram_PHI_jPl"];
                labelPhiRd_jPl = uff5.Format(labelPhiRd_jPl, m_dPhi2);
                labelPhiRd_jPl = labelPhiRd_jPl.Replace("PHI", "Φ");
                eFormat(labelPhiRd_jPl, m_dPhi2, out labelPhiRd_jPl);

                UnitFormattableString uff6 = GenericString;
                string labelSjEta = Prompts.Instance["JStiffnessRotationDiagram_SjIniEta"];
                labelSjEta = uff6.Format(labelSjEta, m_dSj);
                labelSjEta = labelSjEta.Replace("ETA", "η");
                string labelSjEta2;
                // noDigits drops the digits after the decimal point, so the label shows a whole
                // number.
                noDigits(labelSjEta, out labelSjEta2);

                UnitFormattableString uff7 = GenericString;
                string labelSjIni = Prompts.Instance["JMomentRotationDiagram_SjIni"];
                labelSjIni = uff7.Format(labelSjIni, m_dSjIni);
                string labelSjIni2;
                noDigits(labelSjIni, out labelSjIni2);

                string labelPhiRd_axis = Prompts.Instance["JStiffnessRotationDiagram_PHI"];
                labelPhiRd_axis = labelPhiRd_axis.Replace("PHI", "Φ");

                string labelK = Prompts.Instance["JStiffnessRotationDiagram_K"];

                float labelMjRdMinWidth = g.MeasureString(labelMjRd, drawFontBold).Width;
                float labelMjRd_ruler1_width = g.MeasureString(labelMjRd_ruler1, drawFont).Width;
                float labelMjRd_ruler2_width = g.MeasureString(labelMjRd_ruler2, drawFont).Width;
                float labelPhiRd_ruler1_width = g.MeasureString(labelPhiRd_ruler1, drawFontBold).Width;
                float labelSj_ruler1_width = g.MeasureString(labelSjEta2, drawFont).Width;

                // The left margin fits the widest moment label plus 6 px. The right margin fits
                // the horizontal axis title and the stiffness label side by side.
                m_nMargins_Left = (int)Math.Max(labelMjRdMinWidth, Math.Max(labelMjRd_ruler1_width, labelMjRd_ruler2_width)) + 6;
                m_nMargins_Right = (int)labelPhiRd_ruler1_width + (int)labelSj_ruler1_width;

                m_nDimX += m_nMargins_Left + m_nMargins_Right;
                // With the 40 px margins, the default 300 height becomes 380; dx and dy keep the
                // unmargined 300.
                m_nDimY += 2 * m_nMargins;

                // The doubled height holds the lower stiffness plot, which starts a quarter of
                // m_nDimY below the upper origin.
                bmp = new Bitmap(m_nDimX, m_nDimY * 2);
                g = Graphics.FromImage(bmp);
                g.Clear(Color.White);

                // Origin of the upper plot, e.g. (left margin, 340) with the defaults. pX and pY
                // are the ends of its two axes.
                Point p1 = new Point(m_nMargins_Left, m_nDimY - m_nMargins);
                Point pX = new Point(m_nDimX - m_nMargins_Right, m_nDimY - m_nMargins);
                Point pY = new Point(m_nMargins_Left, m_nMargins);

                // Integer division gives 3 for the default 300, so a scaled value of 101 spans 303
                // px.
                double sizeX = dx / 100;//Max 101
                double sizeY = dy / 100;//Max 101

                // The moment and its two thirds are truncated and then scaled by the same power of
                // ten, so their ratio on the ruler is kept.
                int Mjdigits = (int)(m_dMjRd);
                int Mjdigits2 = (int)((2.0 / 3) * m_dMjRd);

                //Rulers for Mj,Rd and Mj,Rd*2/3
                if (Mjdigits > 9999)
                {
                    // For example, MjRd = 12000 gives 12 and 8000/1000 = 8.
                    Mjdigits /= 1000;
                    Mjdigits2 /= 1000;
                }
                else if (Mjdigits > 999)
                {
                    Mjdigits /= 100;
                    Mjdigits2 /= 100;
                }
                else if (Mjdigits > 99)
                {
                    // For example, MjRd = 150 gives 15 and 10; the tens digit is 1, so the factor
                    // is 10/2 = 5 and sizeY becomes 15, putting MjRd 225 px above the origin.
                    Mjdigits /= 10;
                    Mjdigits2 /= 10;
                    // The factor 10/(tens+1) stretches small three-digit values. It only equals 1
                    // when the tens digit is 9, and then the additive branch grows sizeY instead
                    // of leaving it unchanged.
                    if (10 / ((int)(Mjdigits / 10) + 1) == 1)
                    {
                        sizeY += (int)(Mjdigits / 10 + 1) / sizeY;
                    }
                    else
                    {
                        sizeY = sizeY * (int)(10 / ((int)(Mjdigits / 10 + 1)));
                    }
                }
                else if (Mjdigits >= 0 && Mjdigits < 10)
                {
                    // Single-digit values are enlarged tenfold, e.g. MjRd = 5 gives 50 and
                    // (int)3.33 = 3 gives 30.
                    Mjdigits *= 10;
                    Mjdigits2 *= 10;
                }

                // Math.Abs reflects a value whose height would exceed the origin's y back to a
                // positive pixel row.
                Point pYMjdigits = new Point(p1.X, (int)Math.Abs(p1.Y - ((Mjdigits) * sizeY)));
                Point pYMjdigits2 = new Point(p1.X, (int)Math.Abs(p1.Y - ((Mjdigits2) * sizeY)));

                SolidBrush tBrush = new SolidBrush(System.Drawing.Color.Black);

                // Tick labels are right-aligned 5 px left of the vertical axis and centred
                // vertically on their tick.
                g.DrawString(labelMjRd_ruler1, drawFont, tBrush, p1.X - (int)labelMjRd_ruler1_width - 5, Math.Abs(pYMjdigits.Y - (g.MeasureString(labelMjRd_ruler1, drawFont).Height / 2)));
                g.DrawString(labelMjRd_ruler2, drawFont, tBrush, p1.X - (int)labelMjRd_ruler2_width - 5, Math.Abs(pYMjdigits2.Y - (g.MeasureString(labelMjRd_ruler2, drawFont).Height / 2)));
                g.DrawString(labelMjRd, drawFontBold, tBrush, p1.X + 5, Math.Abs(m_nMargins - g.MeasureString(labelMjRd, drawFontBold).Height - 2));

                // Rotations are counted in units of 1e-4 and truncated. The decade rule is chosen
                // by phi2 and applied to both, keeping their ratio. For example, 0.0012 and 0.005
                // give 12 and 50, which stay unchanged and become x offsets 36 and 150.
                int phi1digits = (int)(m_dPhi1 * 10000);
                int phi2digits = (int)(m_dPhi2 * 10000);

                //rulers for Phi,Rd Jel and Phi,Rd Jpl
                if (phi2digits > 9999)
                {
                    phi2digits /= 1000;
                    phi1digits /= 1000;
                }
                else if (phi2digits > 999)
                {
                    phi2digits /= 100;
                    phi1digits /= 100;
                }
                else if (phi2digits > 99)
                {
                    phi2digits /= 10;
                    phi1digits /= 10;
                }
                else if (phi2digits >= 0 && phi2digits < 10)
                {
                    phi2digits *= 10;
                    phi1digits *= 10;
                }

                // This is how far the phi1 label's width exceeds the pixel gap to the phi2 tick. A
                // negative value means the label fits in the gap.
                int sPhiJel = (int)(g.MeasureString(labelPhiRd_jEl, drawFont).Width - (sizeX * phi2digits - sizeX * phi1digits));

                int sPhiJpl = 8;
                if (sPhiJel < 0)
                {
                    // A fitting label starts 8 px left of its tick. Otherwise it is pulled further
                    // left by the overlap, so it ends before the phi2 label begins.
                    sPhiJel = 8;
                }
                else
                {
                    sPhiJel = sPhiJel + 8;
                    sPhiJpl = 8;
                }

                Point pXphi1digits = new Point((int)Math.Abs(p1.X + (sizeX * phi1digits)), p1.Y);
                Point pXphi2digits = new Point((int)Math.Abs(p1.X + (sizeX * phi2digits)), p1.Y);
                SolidBrush bBrush = new SolidBrush(System.Drawing.Color.Blue);

                g.DrawString(labelPhiRd_jEl, drawFont, bBrush, pXphi1digits.X - sPhiJel, p1.Y + 4);
                g.DrawString(labelPhiRd_jPl, drawFont, bBrush, (pXphi2digits.X - sPhiJpl), p1.Y + 4);

                // The right edge of the rightmost rotation label. If it reaches the axis end, the
                // axis title drops one text line so the two don't collide.
                int xMax = Math.Max(pXphi1digits.X - sPhiJel + (int)g.MeasureString(labelPhiRd_jEl, drawFont).Width, pXphi2digits.X - sPhiJpl + (int)g.MeasureString(labelPhiRd_jPl, drawFont).Width);
                if (xMax < m_nDimX - m_nMargins_Right)
                {
                    g.DrawString(labelPhiRd_ruler1, drawFontBold, bBrush, m_nDimX - m_nMargins_Right, p1.Y + 4);
                }
                else
                {
                    g.DrawString(labelPhiRd_ruler1, drawFontBold, bBrush, m_nDimX - m_nMargins_Right, p1.Y + 4 + g.MeasureString(labelPhiRd_jPl, drawFont).Height);
                }

                // p2 is where the first segment ends (phi1, two thirds of MjRd); p3 is where the
                // moment reaches MjRd at phi2.
                Point p2 = new Point(pXphi1digits.X, pYMjdigits2.Y);
                Point p3 = new Point(pXphi2digits.X, pYMjdigits.Y);

                Pen dottedPen = new Pen(System.Drawing.Color.Black, (float)m_nLineThickness);
                dottedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                // Dashed lines project p2 and p3 back onto both axes.
                g.DrawLine(dottedPen, pYMjdigits, p3);
                g.DrawLine(dottedPen, pYMjdigits2, p2);
                g.DrawLine(dottedPen, pXphi2digits, p3);
                g.DrawLine(dottedPen, pXphi1digits, p2);

                Pen redPen = new Pen(System.Drawing.Color.Red, (float)m_nLineThickness);
                // The red polyline is the curve: it rises to p2, then to p3, then runs flat at
                // MjRd to the end of the axis.
                g.DrawLine(redPen, p1, p2);
                g.DrawLine(redPen, p2, p3);
                g.DrawLine(redPen, p3, new Point(pX.X, pYMjdigits.Y));

                Pen blackPen = new Pen(System.Drawing.Color.Black, (float)m_nLineThickness);
                // The black straight line from the origin to p3 is the secant through the
                // full-moment point.
                g.DrawLine(blackPen, p1, p3);

                System.Drawing.Drawing2D.AdjustableArrowCap bigArrow = new System.Drawing.Drawing2D.AdjustableArrowCap(5, 5, false);//Arrow from Mj,rd axis.

                double slope2, tg2, angleInDegrees2, tmpY, tmpX2, tmpX3;
                // The arc radius is the pixel distance from the origin to the phi1 tick; slope2 is
                // the first segment's rise over that run.
                tmpX3 = Math.Abs(p1.X - pXphi1digits.X);
                slope2 = Math.Abs(p1.Y - pYMjdigits2.Y) / tmpX3;
                tg2 = Math.Atan(slope2);
                angleInDegrees2 = tg2 * 180 / Math.PI;
                tmpX2 = angleInDegrees2;
                // GDI+ measures angles clockwise from +x with y pointing down. Starting at 360−θ
                // and sweeping θ draws from the segment down to the horizontal, e.g. a slope of 1
                // gives start 315 and sweep 45.
                tmpY = 360 - tmpX2;
                double pX2Phi, pY2Phi, tmp2Phi, tmp1Phi;
                // The arc's bounding square is centred on the origin with side twice the radius.
                pX2Phi = p1.X - tmpX3;
                pY2Phi = p1.Y - tmpX3;
                tmp1Phi = 2 * tmpX3;
                tmp2Phi = 2 * tmpX3;

                Pen nPen = new Pen(System.Drawing.Color.Black, (float)m_nLineThickness);
                nPen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                System.Drawing.Drawing2D.AdjustableArrowCap anotherArrow = new System.Drawing.Drawing2D.AdjustableArrowCap(2, 2, false);//Arrow from Mj,rd axis.

                nPen.CustomEndCap = anotherArrow;
                nPen.CustomStartCap = anotherArrow;

                // Skipped when the phi1 tick coincides with the origin, since the square would
                // have zero size and the slope would be undefined.
                if (tmpX3 != 0)
                    g.DrawArc(nPen, (float)pX2Phi, (float)pY2Phi, (float)tmp1Phi, (float)tmp2Phi, (float)tmpY, (float)tmpX2);

                double slope3, tg3, angleInDegrees3, tmpXPlast, tmpYPlast;
                slope3 = Math.Abs((double)(p1.Y - pYMjdigits.Y) / (double)(Math.Abs(p1.X - pXphi2digits.X)));
                tg3 = Math.Atan(slope3);
                angleInDegrees3 = tg3 * 180 / Math.PI;

                // Half the secant's length, split into x and y components, places pSj at the
                // secant's midpoint.
                double c3 = Math.Sqrt(Math.Pow((p1.Y - pYMjdigits.Y), 2) + Math.Pow((p1.X - pXphi2digits.X), 2));
                tmpYPlast = Math.Sin(tg3) * c3 / 2;//SinA=a/c->a=SinA*c
                tmpXPlast = Math.Cos(tg3) * c3 / 2;//CosA=b/c->b=CosA*c

                Point pSj = new Point(p1.X + (int)(tmpXPlast), p1.Y - (int)(tmpYPlast));

                // A horizontal reference line from the midpoint, as long as the gap between the
                // two rotation ticks, serves as the base of the second angle arc.
                g.DrawLine(blackPen, pSj, new Point(pSj.X + (Math.Abs(pXphi2digits.X - pXphi1digits.X)), pSj.Y));

                // Uses the same radius as the first arc and marks the secant's angle against the
                // horizontal.
                if (tmpX3 != 0)
                    g.DrawArc(nPen, (float)(pSj.X - tmpX3), (float)(pSj.Y - tmpX3), (float)tmp1Phi, (float)tmp2Phi, (float)(360 - angleInDegrees3), (float)angleInDegrees3);

                // Each stiffness label sits just right of its arc and above it.
                g.DrawString(labelSjEta2, drawFont, tBrush, (float)(pSj.X + tmpX3) + 1, (float)(pSj.Y - (tmpX3 / 2 + g.MeasureString(labelSjEta2, drawFont).Height)));
                g.DrawString(labelSjIni2, drawFont, tBrush, (float)(p1.X + tmpX3) + 1, (float)(p1.Y - (tmpX3 / 2 + g.MeasureString(labelSjIni2, drawFont).Height)));

                Pen limePen = new Pen(System.Drawing.Color.Lime, (float)(m_nLineThickness / 2));
                // With the defaults the lower plot spans rows 435 to 680, and its baseline p2limeR
                // sits at 640.
                int linex_Phie2 = p1.Y + (int)(m_nDimY / 4);
                int liney_Phie = p1.Y + (m_nDimY - m_nMargins);
                int linex_End = p1.X + (m_nDimX - m_nMargins_Right);

                g.DrawLine(limePen, new Point(p1.X, linex_Phie2), new Point(p1.X, liney_Phie));
                // Vertical guides drop from the origin and the two rotation ticks into the lower
                // plot, so the stiffness steps align with the upper curve.
                g.DrawLine(limePen, new Point(pXphi1digits.X, linex_Phie2), new Point(pXphi1digits.X, liney_Phie));
                g.DrawLine(limePen, new Point(pXphi2digits.X, linex_Phie2), new Point(pXphi2digits.X, liney_Phie));

                Point p2limeR = new Point(p1.X, liney_Phie - m_nMargins);
                g.DrawLine(limePen, p2limeR, new Point(linex_End, p2limeR.Y));

                m_dK1 = m_dSjIni;
                if (m_dPhi2 != m_dPhi1)
                    m_dK2 = m_dMjRd * (1.0 / 3) / (m_dPhi2 - m_dPhi1);
                else
                    m_dK2 = 0.0;

                // The unscaled stiffnesses are kept for the label text; the fields are scaled down
                // only to place the steps.
                double curSjIni = m_dK1;
                double curSjEta = m_dK2;
                double tmpSizeY = dy / 100;

                // Very large stiffnesses are first divided by 10000 and then also pass through the
                // chain below, e.g. 250000 becomes 25 and stays there.
                if (m_dK1 > 99999)
                {
                    m_dK1 = (int)(m_dK1 / 10000);
                    m_dK2 = (int)(m_dK2 / 10000);
                }

                //Sj,ini and Sj,eta rulers
                if (m_dK1 > 9999)
                {
                    // For example, 30000 becomes 30. K2 always gets the same divisor, so the two
                    // step heights keep their ratio.
                    m_dK1 = (int)(m_dK1 / 1000);
                    m_dK2 = (int)(m_dK2 / 1000);
                }
                else if (m_dK1 > 999)
                {
                    m_dK1 = (int)(m_dK1 / 100);
                    m_dK2 = (int)(m_dK2 / 100);
                }
                else if (m_dK1 > 99)
                {
                    m_dK1 = (int)(m_dK1 / 10);
                    m_dK2 = (int)(m_dK2 / 10);
                    // Same stretch rule as the moment ruler, but with floating division on the
                    // scaled K1.
                    if ((int)(10.0 / (m_dK1 / 10 + 1)) == 1)
                    {
                        tmpSizeY = tmpSizeY + (m_dK1 / 10 + 1) / tmpSizeY;
                    }
                    else
                        tmpSizeY = tmpSizeY * (10.0 / (m_dK1 / 10 + 1));
                }
                else if (m_dK1 >= 0 && m_dK1 < 10)
                {
                    m_dK1 *= 10.0;
                    m_dK2 *= 10.0;
                }

                m_dK1 = (int)(m_dK1);
                m_dK2 = (int)(m_dK2);

                UnitFormattableString genericStringEy = GenericString;
                string labelSjIni_phi0K1 = Prompts.Instance["JStiffnessRotationDiagram_K1"];
                labelSjIni_phi0K1 = genericStringEy.Format(labelSjIni_phi0K1, curSjIni);
                string labelSjIni_phi0K1_2;
                noDigits(labelSjIni_phi0K1, out labelSjIni_phi0K1_2);

                // Scale the ruler when the two stiffness levels are too close, to avoid overlapping labels
                if (m_dK1 - m_dK2 < g.MeasureString(labelSjIni_phi0K1_2, drawFont).Height - 1) tmpSizeY *= 2;

                // The first step is drawn at the K1 height above the baseline, from the origin to
                // the phi1 guide.
                Point p0YKsIni = new Point(p2limeR.X, (int)Math.Abs(p2limeR.Y - m_dK1 * tmpSizeY));
                Point p0YKsIniFinal = new Point(p0YKsIni.X + Math.Abs(p1.X - pXphi1digits.X), p0YKsIni.Y);
                g.DrawLine(redPen, p0YKsIni, p0YKsIniFinal);
                g.DrawString(labelSjIni_phi0K1_2, drawFont, bBrush, p0YKsIni.X + Math.Abs(p0YKsIniFinal.X - p0YKsIni.X) / 2 - g.MeasureString(labelSjIni_phi0K1_2, drawFont).Width / 2, p0YKsIni.Y - g.MeasureString(labelSjIni_phi0K1_2, drawFont).Height - 1);


                // The second step is drawn at the K2 height and spans the phi1 to phi2 guides.
                Point p0YKsEta = new Point(p0YKsIniFinal.X, (int)Math.Abs(p2limeR.Y - m_dK2 * tmpSizeY));
                Point p0YKsEtaFinal = new Point(p0YKsIniFinal.X + Math.Abs(pXphi2digits.X - pXphi1digits.X), p0YKsEta.Y);
                g.DrawLine(redPen, p0YKsEta, p0YKsEtaFinal);

                UnitFormattableString uff8 = GenericString;
                string labelSjIni_phi0Sjeta = Prompts.Instance["JStiffnessRotationDiagram_K2"];
                labelSjIni_phi0Sjeta = uff8.Format(labelSjIni_phi0Sjeta, curSjEta);
                string labelSjIni_phi0Sjeta2;
                noDigits(labelSjIni_phi0Sjeta, out labelSjIni_phi0Sjeta2);

                // With both stiffnesses zero, both steps lie on the baseline, so this label is
                // raised one extra text line to avoid landing on the first one.
                if (curSjEta == 0 && curSjIni == 0)
                {
                    g.DrawString(labelSjIni_phi0Sjeta2, drawFont, bBrush, p0YKsEta.X + Math.Abs(p0YKsEtaFinal.X - p0YKsEta.X) / 2 - g.MeasureString(labelSjIni_phi0Sjeta2, drawFont).Width / 2, p0YKsEta.Y - 2 * g.MeasureString(labelSjIni_phi0Sjeta2, drawFont).Height - 1);
                }
                else
                {
                    g.DrawString(labelSjIni_phi0Sjeta2, drawFont, bBrush, p0YKsEta.X + Math.Abs(p0YKsEtaFinal.X - p0YKsEta.X) / 2 - g.MeasureString(labelSjIni_phi0Sjeta2, drawFont).Width / 2, p0YKsEta.Y - g.MeasureString(labelSjIni_phi0Sjeta2, drawFont).Height - 1);
                }

                // After the steps the red line returns to the baseline. When both ticks lie right
                // of the origin and phi2's is not left of phi1's, this x reduces to the origin
                // plus the unmargined 300 px, matching the upper axis end.
                Point pXk = new Point(p0YKsEtaFinal.X + m_nDimX - Math.Abs(p1.X - pXphi2digits.X) - m_nMargins_Left - m_nMargins_Right, p2limeR.Y);
                g.DrawLine(redPen, new Point(p0YKsEtaFinal.X, p2limeR.Y), pXk);

                Pen finalPen = new Pen(System.Drawing.Color.Black, (float)m_nLineThickness);
                finalPen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                finalPen.CustomEndCap = bigArrow;

                Point pLabelPhi0 = new Point(p2limeR.X, linex_Phie2);
                // Short arrows mark the lower plot's vertical stiffness axis and its horizontal
                // rotation axis, each 20 px long.
                g.DrawLine(finalPen, pLabelPhi0, new Point(pLabelPhi0.X, pLabelPhi0.Y - 20));
                g.DrawString(labelK, drawFontBold, bBrush, pLabelPhi0.X - g.MeasureString(labelK, drawFont).Width, pLabelPhi0.Y - 20 - g.MeasureString(labelK, drawFont).Height);
                g.DrawLine(finalPen, new Point(linex_End - 20, pXk.Y), new Point(linex_End, pXk.Y));
                g.DrawString(labelPhiRd_axis, drawFontBold, bBrush, linex_End + 1, pXk.Y - g.MeasureString(labelPhiRd_axis, drawFont).Height / 2);

                // The upper plot's axes are drawn last, so the arrows sit on top of the curves.
                g.DrawLine(finalPen, p1, pX);
                g.DrawLine(finalPen, p1, pY);

                //get file to save
                FileStream tempFile = File.Create(m_sOutputPath);
                // File.Create replaces any existing file at the path; the image is always written
                // as JPEG.
                bmp.Save(tempFile, System.Drawing.Imaging.ImageFormat.Jpeg);

                finalPen.Dispose();
                bigArrow.Dispose();
                g.Dispose();
                bmp.Dispose();
                tempFile.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the digits right after the first '.', e.g. "S = 12.34 kNm" becomes "S = 12 kNm".
        /// If no non-digit follows the dot, the whole remainder is kept, and text after a second
        /// '.' is not carried over.
        /// </summary>
        private void noDigits(string toFormat, out string resultedString)
        {
            if (toFormat.Contains("."))
            {
                string[] tmpSplit = toFormat.Split(new char[] { '.' });
                string toScan = tmpSplit[1];
                int pos = 0;
                bool eDigit;
                for (int et = 0; et < toScan.Length; et++)
                {
                    eDigit = false;
                    if (toScan[et] >= '0' && toScan[et] <= '9')
                    { eDigit = true; }
                    if (!eDigit)
                    {
                        pos = et;
                        break;
                    }
                }

                string toEnd = toScan.Substring(pos, toScan.Length - pos);
                resultedString = tmpSplit[0] + toEnd;
            }
            else
                resultedString = toFormat;
        }

        /// <summary>
        /// Keeps the text before the first '=' and appends "=" with the value in 0.00e0 notation,
        /// dropping anything after the old value. If there is no '=', the whole input is kept and
        /// the value is appended.
        /// </summary>
        private void eFormat(string toFormat, double m_dValue, out string resultedString)
        {
            string[] tmpSplit = toFormat.Split(new char[] { '=' });//This is the string split
            string newValue = String.Format("{0:0.00e0}", m_dValue);
            resultedString = tmpSplit[0] + "=" + newValue;//Adds the new string format to the string
        }

        #endregion private functions
    }
}
