/*
 * Draws a moment-rotation diagram for a joint and saves it as a JPEG file. The constructor only
 * stores the joint's moment, rotation, stiffness and design-moment values and sets the canvas
 * sizes. DrawDiagram then does everything in one pass: it formats the labels, measures them to
 * size the margins, draws the positive branch and its mirrored negative branch on a large canvas,
 * scales that canvas down and writes it to the output path. The pass adds to the dimension and
 * margin fields in place, so each call starts from the sizes the previous call left. Any exception
 * inside the pass is caught and discarded, so the caller gets no sign of a failure.
 */
using System;
using System.Drawing;
using System.IO;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;


namespace EC3JointDesign
{
  /// <summary>
  /// Moment-rotation diagram class
  /// </summary>
  internal class MomentRotationDiagram
  {
	  #region Thread Data Members

    /// <summary>
    /// Stress module for the joint. The drawing code reads it only to get the unit of moment, whose
    /// symbol appears in the vertical-axis title.
    /// </summary>
    private AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule;

    #endregion




    #region Data

    /// <summary>
    /// Peak moment on the vertical axis. Two-thirds of it gives the second, lower moment level
    /// where the elastic corner sits.
    /// </summary>
    private double m_dMjRd;
    /// <summary>
    /// Rotation at the elastic corner, which is the point at two-thirds of the peak moment.
    /// </summary>
    private double m_dPhiEl;
    /// <summary>
    /// Rotation at the plastic corner, which is the point at the full peak moment.
    /// </summary>
    private double m_dPhiPl;

    /// <summary>
    /// The two stiffness values appear only as label text. The slopes actually drawn come from the
    /// rotation and moment corner points.
    /// </summary>
    private double m_dSj;
    private double m_dSjIni;

    /// <summary>
    /// Design moment, drawn as a green horizontal line whose height is scaled by the same
    /// pixels-per-unit as the peak moment.
    /// </summary>
    private double m_dMEd;
    private double m_dInvMEd;

    /// <summary>
    /// Target file. File.Create overwrites any existing file at this path.
    /// </summary>
    private string m_sOutputPath;

    /// <summary>
    /// Size of the plot area before margins are added. The drawing pass enlarges these in place.
    /// </summary>
    private int m_nDimX;
    private int m_nDimY;

    /// <summary>
    /// Pen width in pixels for every line the diagram draws.
    /// </summary>
    private int m_nLineThickness;
    /// <summary>
    /// Top and bottom margin. Unlike the side margins, it keeps its fixed value.
    /// </summary>
    private int m_nMargins;
    /// <summary>
    /// The drawing pass replaces these side margins with values derived from measured label widths,
    /// so the 40 set here is only a starting value.
    /// </summary>
    private int m_nMargins_Left;
    private int m_nMargins_Right;

    // Private & protected members
    private UnitFormattableString		m_UnitFormattableString;

    #endregion




    #region Constructors

    /// <summary>
    /// Constructor for working & design mode
    /// </summary>
        public MomentRotationDiagram(AstSTEELAUTOMATIONLib.INodeStressAppModule _pCurSMRule, UnitsManager UM, string _sOutputPath, double _dMjRd, double _dPhiEl, double _dPhiPl, double _dSj, double _dSjIni, double _dMEd, double _dInvMEd)
    {
      // The constructor just stores values; nothing is computed or drawn until DrawDiagram is
      // called.
      m_sOutputPath = _sOutputPath;
      m_dMjRd = _dMjRd;
      m_dPhiEl = _dPhiEl;
      m_dPhiPl = _dPhiPl;
      m_dSj = _dSj;
      m_dSjIni = _dSjIni;
      m_dMEd = _dMEd;
      m_dInvMEd = _dInvMEd;

      // Fixed 600 by 600 plot area. The final image is scaled to a 400-pixel plot area at the end.
      m_nDimX = 600;
      m_nDimY = 600;
      m_nMargins = 40;

      m_nMargins_Left = 40;
      m_nMargins_Right = 40;

      m_nLineThickness = 2;
      

      // The formatter fills prompt templates with values. It is reached through GenericString.
      m_UnitFormattableString = new UnitFormattableString( UM );
      m_pCurSMRule = _pCurSMRule;
    }

    #endregion


    
    #region Methods

    /// <summary>
    /// Public method to compute & draw output diagram
    /// </summary>
    public void DrawDiagram()
    {
      // All work happens in DiagramDrawing; this is the only public entry point.
      DiagramDrawing();
    }




    /// <summary>
    /// UnitFormattableString property
    /// </summary>
    private UnitFormattableString GenericString
    {
      get { return m_UnitFormattableString; }
    }




    private void DiagramDrawing()
    {
      try
      {
        Font fontText          = new Font("Arial", 8);
        Font fontTitle         = new Font("Arial", 9, FontStyle.Bold);
        // This 1 by 1 bitmap only provides a Graphics for MeasureString, because the final canvas
        // size depends on the measured label widths.
        Bitmap img             = new Bitmap(1, 1);
        Graphics gfx           = Graphics.FromImage(img);

        // Instruct the graphics object to use high-quality algorithms

        gfx.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
        gfx.SmoothingMode      = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        gfx.TextRenderingHint  = System.Drawing.Text.TextRenderingHint.AntiAlias;

        double dRatioX, dRatioY;

        int nMaxValueY, nMaxValueY2;

        int nDimX = m_nDimX, nDimY = m_nDimY;


        AstSTEELAUTOMATIONLib.IStressModuleJoint pocRoot;
        pocRoot                   = m_pCurSMRule.Joint;
        AstSTEELAUTOMATIONLib.IUnitsManager pUnitsManager;
        pUnitsManager             = pocRoot.Units;
        AstSTEELAUTOMATIONLib.IUnit pUnit;
        // Creates a unit object that getUnitOfMoment fills. Its symbol goes into the axis title
        // and is stripped from the tick labels.
        pUnit                     = (AstSTEELAUTOMATIONLib.IUnit)new DSCROOTSCOMLib.UnitClass();
        pUnitsManager.getUnitOfMoment(pUnit);

        //Titles
        string sMomentDiagram = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_M"],pUnit.getSymbol() );
        string sMjRd   = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_MjRD"], m_dMjRd );
        string sMjRdInv   = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_MjIniInv"], -m_dMjRd );
        string sMEd   = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEd );
        string sMEdInv   = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_Med_Inv"], -m_dMEd );
        // Tick labels show bare numbers, because the axis title already carries the unit.
        sMjRd = sMjRd.Replace(pUnit.getSymbol(), "");
        sMjRdInv = sMjRdInv.Replace(pUnit.getSymbol(), "");
        // Label for the second moment level, two-thirds of the peak, and for its negative mirror.
        string sMjRd2    = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_MjRD2"],0.66666666666666666666666666666666666666666666666666666666666666666666*m_dMjRd);
        string sMjRdInv2 = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_MjIniInv2"],-0.66666666666666666666666666666666666666666666666666666666666666666666*m_dMjRd);
        sMjRd2 = sMjRd2.Replace(pUnit.getSymbol(), "");
        sMjRdInv2 = sMjRdInv2.Replace(pUnit.getSymbol(), "");
        string cFi = Prompts.Instance["JMomentRotationDiagram_PHI"];
        // Replaces the placeholder text PHI with the Greek letter Φ for display.
        cFi = cFi.Replace("PHI", "Φ");

		string sPhiPl    = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_PHI_jPl"],m_dPhiPl);
        string sPhiPlInv = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_PHI_jPl_Inv"],-m_dPhiPl);
        sPhiPl = sPhiPl.Replace("PHI", "Φ");
        sPhiPlInv = sPhiPlInv.Replace("PHI", "Φ");

        // Rotations are small numbers, so eFormat rewrites the value part in scientific notation;
        // for example, 0.0012 becomes 1.20e-3.
        eFormat(sPhiPl, m_dPhiPl, out sPhiPl);
        eFormat(sPhiPlInv, -m_dPhiPl, out sPhiPlInv);


		string sPhiEl    = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_PHI_jEl"],m_dPhiEl);
		string sPhiElInv = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_PHI_jEl_Inv"],-m_dPhiEl);
        sPhiEl = sPhiEl.Replace("PHI", "Φ");
        sPhiElInv = sPhiElInv.Replace("PHI", "Φ");

        eFormat(sPhiEl, m_dPhiEl, out sPhiEl);
        eFormat(sPhiElInv, -m_dPhiEl, out sPhiElInv);

		string sSj    = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_Sj"],m_dSj);
		// The stiffness labels keep the formatter's own number format.
		string sSjIni = GenericString.Format( Prompts.Instance["JMomentRotationDiagram_SjIni"],m_dSjIni);

        //Measure titles width and change the dimensions accordingly
        float nTitleMomentWidth       = gfx.MeasureString(sMomentDiagram, fontTitle).Width;
        float nMjRdWidth              = gfx.MeasureString(sMjRd, fontText).Width;
        float nMjRd_2Width            = gfx.MeasureString(sMjRd2, fontText).Width;
        float nTitleRotationWidth     = gfx.MeasureString(cFi, fontTitle).Width;
        float nSjWidth                = gfx.MeasureString(sSj, fontText).Width;
        float nPhiJelInv              = gfx.MeasureString(sPhiElInv, fontText).Width;
        float nPhiJplInv              = gfx.MeasureString(sPhiPlInv, fontText).Width;

        // The left margin fits one stiffness label; the right margin adds room for the
        // rotation-axis title. For example, with a label 60 wide and a title 20 wide, left is 60,
        // right is 80, and the canvas becomes 740 by 680.
        m_nMargins_Left = (int)nSjWidth;
        m_nMargins_Right = (int)nTitleRotationWidth + (int)nSjWidth;
        
        m_nDimX += m_nMargins_Left + m_nMargins_Right;
        m_nDimY += 2 * m_nMargins;

        img = new Bitmap(m_nDimX, m_nDimY);
        gfx = Graphics.FromImage(img);
        gfx.Clear(Color.White);

        // The origin is at the centre of the plot area. With the sizes above, X = 60 + (740-140)/2
        // = 360 and Y = (680-80)/2 + 40 = 340.
        Point pOrigPnt = new Point( m_nMargins_Left + (m_nDimX-m_nMargins_Left-m_nMargins_Right)/2 , (m_nDimY - 2 * m_nMargins) / 2 + m_nMargins);
        // End points of both axes, at the edges of the plot area inside the margins.
        Point pXmin    = new Point(m_nMargins_Left, (m_nDimY - 2 * m_nMargins) / 2 + m_nMargins);
        Point pYmax    = new Point(m_nMargins_Left + (m_nDimX-m_nMargins_Left-m_nMargins_Right)/2, m_nMargins);
        Point pXmax    = new Point(m_nDimX - m_nMargins_Right, (m_nDimY - 2 * m_nMargins) / 2 + m_nMargins);
        Point pYmin    = new Point( m_nMargins_Left + (m_nDimX-m_nMargins_Left-m_nMargins_Right)/2, m_nDimY - m_nMargins);

        // Integer division on the original 600 gives 600/2/100 = 3, so one scaled unit is 3 pixels
        // and 100 units fill the 300-pixel half axis.
        dRatioX = nDimX / 2/100;
        dRatioY = nDimY / 2/100;
        // The peak moment is brought into a two-digit range: above 9999 it is divided by 1000,
        // above 999 by 100, above 99 by 10, and below 10 it is multiplied by 10. Values from 10 to
        // 99 are used as they are. The two-thirds level uses the same divisor.
        nMaxValueY = (int)(m_dMjRd);
        nMaxValueY2 = (int)(0.66666666666666666666666666666666666666666666666666666666666666666666 * m_dMjRd);
        if ((int)(m_dMjRd) > 9999)
        {
          nMaxValueY = (int)(m_dMjRd) / 1000;
          nMaxValueY2 = (int)(0.66666666666666666666666666666666666666666666666666666666666666666666 * m_dMjRd) / 1000;
        }
        else if ((int)(m_dMjRd) > 999)
        {
          nMaxValueY = (int)(m_dMjRd) / 100;
          nMaxValueY2 = (int)(0.66666666666666666666666666666666666666666666666666666666666666666666 * m_dMjRd) / 100;
        }
        else if ((int)(m_dMjRd) > 99)
        {
          // work with int
          nMaxValueY = (int)(m_dMjRd) / 10;
          nMaxValueY2 = (int)(0.66666666666666666666666666666666666666666666666666666666666666666666 * m_dMjRd) / 10;
          
          // adjust the ratio to not overshoot after truncating

          if (10 / ((nMaxValueY) / 10 + 1) == 1)
          {
            dRatioY = dRatioY * 10.0 / ((nMaxValueY) / 10 + 1);
          }
          else
          {
            dRatioY = dRatioY * (10 / ((nMaxValueY) / 10 + 1));
          }
        }
        else if ((int)(m_dMjRd) >= 0 && ((int)(m_dMjRd) < 10))
        {
          nMaxValueY = (int)(m_dMjRd) * 10;
          nMaxValueY2 = (int)(0.66666666666666666666666666666666666666666666666666666666666666666666 * m_dMjRd) * 10;
        }


        // Screen Y grows downward, so positive moments are subtracted from the origin Y and
        // negative ones added.
        Point pValYmax  = new Point(pOrigPnt.X, (int)System.Math.Abs(pOrigPnt.Y - nMaxValueY * dRatioY));
        Point pValYmax2 = new Point(pOrigPnt.X, (int)System.Math.Abs(pOrigPnt.Y - nMaxValueY2 * dRatioY));
        Point pValYmin  = new Point(pOrigPnt.X, (int)System.Math.Abs(pOrigPnt.Y + nMaxValueY * dRatioY));
        Point pValYmin2 = new Point(pOrigPnt.X, (int)System.Math.Abs(pOrigPnt.Y + nMaxValueY2 * dRatioY));

        SolidBrush brush = new SolidBrush(Color.Black);
        // When a level falls on the origin (zero height), its label moves three text heights away
        // so it does not sit on the horizontal axis.
        if (pValYmax.Y != pOrigPnt.Y)
        {
          gfx.DrawString(sMjRd, fontText, brush, pOrigPnt.X -(int)nMjRdWidth - 5, System.Math.Abs(pValYmax.Y - gfx.MeasureString(sMjRd, fontText).Height / 2));
        }
        else
        {
          gfx.DrawString(sMjRd, fontText, brush, pOrigPnt.X - (int)nMjRdWidth - 5, System.Math.Abs(pValYmax.Y - gfx.MeasureString(sMjRd, fontText).Height * 3));
        }
        
        if (pValYmax2.Y != pOrigPnt.Y)
        {
          gfx.DrawString(sMjRd2, fontText, brush, pOrigPnt.X - (int)nMjRd_2Width - 5, System.Math.Abs(pValYmax2.Y - gfx.MeasureString(sMjRd2, fontText).Height / 2));
        }
        else
        {
          gfx.DrawString(sMjRd2, fontText, brush, pOrigPnt.X - (int)nMjRd_2Width - 5, System.Math.Abs(pValYmax2.Y + gfx.MeasureString(sMjRd2, fontText).Height * 3));
        }
        
        if (pValYmin.Y != pOrigPnt.Y)
        {
          gfx.DrawString(sMjRdInv, fontText, brush, pOrigPnt.X + 5, System.Math.Abs(pValYmin.Y - gfx.MeasureString(sMjRd, fontText).Height / 2));
        }
        else
        {
          gfx.DrawString(sMjRdInv, fontText, brush, pOrigPnt.X + 5, System.Math.Abs(pValYmin.Y - gfx.MeasureString(sMjRd, fontText).Height * 3));
        }

        if (pValYmin2.Y != pOrigPnt.Y)
        {
          gfx.DrawString(sMjRdInv2, fontText, brush, pOrigPnt.X + 5, System.Math.Abs(pValYmin2.Y - gfx.MeasureString(sMjRd2, fontText).Height / 2));
        }
        else
        {
          gfx.DrawString(sMjRdInv2, fontText, brush, pOrigPnt.X + 5, System.Math.Abs(pValYmin2.Y + gfx.MeasureString(sMjRd2, fontText).Height * 3));
        }

        // This compares the top of the higher moment label with the top margin. Depending on the
        // result, the axis title is either centred on the margin line or lifted a full line above
        // it.
        int nTitleY = System.Math.Max(pValYmax.Y - (int)gfx.MeasureString(sMjRd, fontText).Height / 2 , pValYmax2.Y - (int)gfx.MeasureString(sMjRd2, fontText).Height / 2);
        if (nTitleY < m_nMargins - gfx.MeasureString(sMomentDiagram, fontTitle).Height / 2)
        {
          gfx.DrawString(sMomentDiagram, fontTitle, brush, pOrigPnt.X - (int)nTitleMomentWidth - 5, System.Math.Abs(m_nMargins - gfx.MeasureString(sMomentDiagram, fontTitle).Height / 2));
        }
        else
        {
          gfx.DrawString(sMomentDiagram, fontTitle, brush, pOrigPnt.X - (int)nTitleMomentWidth - 5, System.Math.Abs(m_nMargins - gfx.MeasureString(sMomentDiagram, fontTitle).Height - 2));
        }




        //Text Modif PHI
        double dMaxValueX, dMaxValueX2;
        // Rotations are multiplied by 10000 and bucketed with the same thresholds as the moments.
        // Both use the divisor chosen from the plastic rotation, so their ratio is kept. For
        // example, 0.025 and 0.005 give 25 and 5, which are 75 and 15 px at 3 px per unit.
        dMaxValueX = (int)(m_dPhiPl * 10000);
        dMaxValueX2 = (int)(m_dPhiEl * 10000);
        if ((int)(m_dPhiPl*10000) > 9999)
        {
          dMaxValueX = (int)(m_dPhiPl * 10000) / 1000;
          dMaxValueX2 = (int)(m_dPhiEl * 10000) / 1000;
        }
        else if ((int)(m_dPhiPl*10000) > 999)
        {
          dMaxValueX = (int)(m_dPhiPl * 10000) / 100;
          dMaxValueX2 = (int)(m_dPhiEl * 10000) / 100;
        }
        else if ((int)(m_dPhiPl*10000) > 99)
        {
          dMaxValueX = (int)(m_dPhiPl * 10000) / 10;
          dMaxValueX2 = (int)(m_dPhiEl * 10000) / 10;
        }
        else if ((int)(m_dPhiPl*10000) >= 0 && ((int)(m_dPhiPl*10000) < 10))
        {
          // Below 10 the two scaled values are multiplied by 10, as for the moments.
          dMaxValueX = (int)(m_dPhiPl * 10000) * 10;
          dMaxValueX2 = (int)(m_dPhiEl * 10000) * 10;
        }


        // If the elastic label is wider than the gap between the two rotation ticks, it moves left
        // by the overlap plus 8 px; otherwise it moves left by just 8 px.
        int nDelay = (int)(gfx.MeasureString(sPhiEl, fontText).Width - (dRatioX * dMaxValueX - dRatioX * dMaxValueX2));
        int nMinSomething = 8;
        if (nDelay < 0)
        {
          nDelay = 8;
        }
        else
        {
          nDelay += 8;
          nMinSomething = 8;
        }


        // Same overlap shift for the negative elastic label, which is drawn above the axis and
        // shifted right instead.
        int nDelayIni = (int)(gfx.MeasureString(sPhiElInv, fontText).Width - (dRatioX * dMaxValueX - dRatioX * dMaxValueX2));
        int nMinSomethingIni = 8;
        if (nDelayIni < 0)
        {
          nDelayIni = 8;
        }
        else
        {
          nDelayIni += 8;
          nMinSomethingIni = 8;
        }

        // The points named Xmin lie right of the origin (positive rotations); the points named
        // Xmax lie left of it.
        Point pValXmin  = new Point((int)System.Math.Abs(pOrigPnt.X + dRatioX * dMaxValueX2) , pOrigPnt.Y);
        Point pValXmin2 = new Point((int)System.Math.Abs(pOrigPnt.X + dRatioX * dMaxValueX ), pOrigPnt.Y);
        Point pValXmax  = new Point((int)System.Math.Abs(pOrigPnt.X - dRatioX * dMaxValueX2), pOrigPnt.Y);
        Point pValXmax2 = new Point((int)System.Math.Abs(pOrigPnt.X - dRatioX * dMaxValueX ), pOrigPnt.Y);

        gfx.DrawString(sPhiEl, fontText, brush, pValXmin.X - nDelay, pOrigPnt.Y + 4);
        gfx.DrawString(sPhiPl, fontText, brush, pValXmin2.X - nMinSomething, pOrigPnt.Y + 4);
        // Negative rotation labels go above the axis and positive ones below, so the two sets
        // never collide.
        gfx.DrawString(sPhiElInv, fontText, brush, pValXmax.X - (int)nPhiJelInv + nDelayIni, pOrigPnt.Y - (int)gfx.MeasureString(sPhiElInv, fontText).Height - 4);
        gfx.DrawString(sPhiPlInv, fontText, brush, pValXmax2.X - (int)nPhiJplInv + nMinSomethingIni, pOrigPnt.Y - (int)gfx.MeasureString(sPhiPlInv, fontText).Height - 4);
        
        // This takes the right end of the positive rotation labels. If they reach the right
        // margin, the Φ axis title drops one text line.
        int nPhiIniPl = System.Math.Max(pValXmin.X - nDelay + (int)gfx.MeasureString(sPhiEl, fontText).Width, pValXmin2.X - nMinSomething + (int)gfx.MeasureString(sPhiPl, fontText).Width);
        if (nPhiIniPl < m_nDimX - m_nMargins_Right)
        {
          gfx.DrawString(cFi , fontTitle, brush, m_nDimX - m_nMargins_Right, pOrigPnt.Y + 4);
        }
        else
        {
          gfx.DrawString(cFi, fontTitle, brush, m_nDimX - m_nMargins_Right, pOrigPnt.Y + 4 + gfx.MeasureString(sPhiPl, fontText).Height);
        }


        // créer les pointillés
        Point pPtXmin = new Point(pValXmin.X, pValYmax2.Y);
        Point pPtXmin2 = new Point(pValXmin2.X, pValYmax.Y);
        Point pPtXmax = new Point(pValXmax.X, pValYmin2.Y);
        Point pPtXmax2 = new Point(pValXmax2.X, pValYmin.Y);

        Pen pen = new Pen(Color.Black, (float)m_nLineThickness);
        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;


        // Dashed projections join each corner to both axes.
        gfx.DrawLine(pen, pValXmin, pPtXmin);
        gfx.DrawLine(pen, pValYmax2, pPtXmin);

        gfx.DrawLine(pen, pValXmin2, pPtXmin2);
        gfx.DrawLine(pen, pValYmax, pPtXmin2);

        gfx.DrawLine(pen, pValXmax, pPtXmax);
        gfx.DrawLine(pen, pValYmin2, pPtXmax);

        gfx.DrawLine(pen, pValXmax2, pPtXmax2);
        gfx.DrawLine(pen, pValYmin, pPtXmax2);


        // Target height for extending the initial-stiffness line toward the top of the axis. It is
        // raised 10 px when it comes within 10 px of the peak level.
        int nXintorig = pYmax.Y;
        if (System.Math.Abs(nXintorig - pPtXmin2.Y) < 10)
        {
          nXintorig -= 10;
        }
        int nXintorigVertex;
        if (pPtXmin.Y != pOrigPnt.Y)
        {
          // Extends the line through the origin and the elastic corner by similar triangles, using
          // integer math. For example, with origin (360,340), corner (375,190) and target Y 40:
          // 360 + (-300)(15)/(-150) = 390.
          nXintorigVertex = pOrigPnt.X + (nXintorig - pOrigPnt.Y) * (pPtXmin.X - pOrigPnt.X) / (pPtXmin.Y - pOrigPnt.Y);
        }
        else
        {
          // A horizontal line would divide by zero here, so the origin X is used instead.
          nXintorigVertex = pOrigPnt.X;
        }


        // Mirror of the above for the negative branch, toward the bottom of the axis.
        int nYintmax = pYmin.Y;
        if (System.Math.Abs(nYintmax - pPtXmax2.Y) < 10)
        {
          nYintmax += 10;
        }
        int nYintmaxVertex;
        if (pPtXmax.Y != pOrigPnt.Y)
        {
          nYintmaxVertex = pOrigPnt.X + (nYintmax - pOrigPnt.Y) * (pPtXmax.X - pOrigPnt.X) / (pPtXmax.Y - pOrigPnt.Y);
        }
        else
        {
          nYintmaxVertex = pOrigPnt.X;
        }

        
        // The secant extension ends two text heights below the top of the axis. If the peak level
        // lies higher than that, the end moves two heights above the top instead.
        int nPtXmin = pYmax.Y + (int)(2 * gfx.MeasureString(sSj, fontText).Height);
        int nPtXmin2Vertex;
        if (pPtXmin2.Y != pOrigPnt.Y)
        {
          nPtXmin2Vertex = pOrigPnt.X + (nPtXmin - pOrigPnt.Y) * (pPtXmin2.X - pOrigPnt.X) / (pPtXmin2.Y - pOrigPnt.Y);
        }
        else
        {
          nPtXmin2Vertex = pOrigPnt.X;
        }

        if (pValYmax.Y < nPtXmin)
        {
          nPtXmin = pYmax.Y - (int)(2 * gfx.MeasureString(sSj, fontText).Height);

          if (pPtXmin2.Y != pOrigPnt.Y)
          {
            nPtXmin2Vertex = pOrigPnt.X + (nPtXmin - pOrigPnt.Y) * (pPtXmin2.X - pOrigPnt.X) / (pPtXmin2.Y - pOrigPnt.Y);
          }
          else
          {
            nPtXmin2Vertex = pOrigPnt.X;
          }
        }

        // If an extension passes the right plot edge (left margin + 600), it is clipped to where
        // the line meets the right axis end, but only if that Y is positive.
        if (nPtXmin2Vertex + 3 > m_nMargins_Left + nDimX)
        {
          int nPhiElX;
          if (pPtXmin2.X != pOrigPnt.X)
          {
            nPhiElX = pOrigPnt.Y + (pXmax.X - pOrigPnt.X) * (pPtXmin2.Y - pOrigPnt.Y) / (pPtXmin2.X - pOrigPnt.X);
          }
          else
          {
            nPhiElX = pOrigPnt.Y;
          }

          if (nPhiElX > 0)
          {
            nPtXmin2Vertex = pXmax.X;
            nPtXmin = nPhiElX;
          }
        }
        if (nXintorigVertex + 3 > m_nMargins_Left + nDimX)
        {
          int nPhiPlX;
          if (pPtXmin.X != pOrigPnt.X)
          {
            nPhiPlX = pOrigPnt.Y + (pXmax.X - pOrigPnt.X) * (pPtXmin.Y - pOrigPnt.Y) / (pPtXmin.X - pOrigPnt.X);
          }
          else
          {
            nPhiPlX = pOrigPnt.Y;
          }

          if (nPhiPlX > 0)
          {
            nXintorigVertex = pXmax.X;
            nXintorig = nPhiPlX;
          }
        }
        // Abs keeps the endpoint coordinates non-negative.
        nXintorigVertex = System.Math.Abs(nXintorigVertex);
        nPtXmin2Vertex = System.Math.Abs(nPtXmin2Vertex);



        // Mirror of the secant extension for the negative branch, measured from the bottom of the
        // axis.
        int nPtYmax = pYmin.Y - (int)(2 * gfx.MeasureString(sSj, fontText).Height);
        int nPtYmaxVertex;
        if (pPtXmax2.Y != pOrigPnt.Y)
        {
          nPtYmaxVertex = pOrigPnt.X - (nPtYmax - pOrigPnt.Y) * (pOrigPnt.X - pPtXmax2.X) / (pPtXmax2.Y - pOrigPnt.Y);
        }
        else
        {
          nPtYmaxVertex = pOrigPnt.X;
        }

        if (pValYmin.Y > nPtYmax)
        {
          nPtYmax = pYmin.Y + (int)(2 * gfx.MeasureString(sSj, fontText).Height);

          if (pPtXmax2.Y != pOrigPnt.Y)
          {
            nPtYmaxVertex = pOrigPnt.X - (nPtYmax - pOrigPnt.Y) * (pOrigPnt.X - pPtXmax2.X) / (pPtXmax2.Y - pOrigPnt.Y);
          }
          else
          {
            nPtYmaxVertex = pOrigPnt.X;
          }
        }

        // Left-edge clipping for the negative branch, mirroring the right-edge case.
        if (nPtYmaxVertex - 3 < m_nMargins_Left)
        {
          int nPhiElYX;
          if (pOrigPnt.X != pPtXmax2.X)
          {
            nPhiElYX = pOrigPnt.Y + (pOrigPnt.X - pXmin.X) * (pPtXmax2.Y - pOrigPnt.Y) / (pOrigPnt.X - pPtXmax2.X);
          }
          else
          {
            nPhiElYX = pOrigPnt.Y;
          }

          if (nPhiElYX > 0)
          {
            nPtYmaxVertex = pXmin.X;
            nPtYmax = nPhiElYX;
          }
        }

        if (nYintmaxVertex - 3 < m_nMargins_Left)
        {
          int nPhiJplYX;
          if (pOrigPnt.X != pPtXmax2.X)
          {
            nPhiJplYX = pOrigPnt.Y + (pOrigPnt.X - pXmin.X) * (pPtXmax.Y - pOrigPnt.Y) / (pOrigPnt.X - pPtXmax.X);
          }
          else
          {
            nPhiJplYX = pOrigPnt.Y;
          }

          if (nPhiJplYX > 0)
          {
            nYintmaxVertex = pXmin.X;
            nYintmax = nPhiJplYX;
          }
        }
        nYintmaxVertex = System.Math.Abs(nYintmaxVertex);
        nPtYmaxVertex = System.Math.Abs(nPtYmaxVertex);

        // End points of the four grey stiffness extensions.
        Point pXintorigPhiIni = new Point(nXintorigVertex, nXintorig);
        Point pPhIniMinPhiJel = new Point(nPtXmin2Vertex, nPtXmin);
        Point pPhIniInvmaxPhiJel = new Point(nYintmaxVertex, nYintmax);
        Point pPhIniInvmaxPhiJpl = new Point(nPtYmaxVertex, nPtYmax);


        // Each side gets two grey lines. One continues the origin-to-elastic segment (labelled
        // with the initial stiffness). The other runs from the origin through the plastic corner
        // (labelled with the secant stiffness). Negative-side labels are right-aligned to their
        // endpoints.
        Pen penphi = new Pen(Color.DarkGray, (float)m_nLineThickness);
        {
          gfx.DrawLine(penphi, pPtXmin, pXintorigPhiIni);
          gfx.DrawLine(penphi, pOrigPnt , pPtXmin2);
          gfx.DrawLine(penphi, pPtXmin2, pPhIniMinPhiJel);
          gfx.DrawString(sSjIni, fontText, brush, pXintorigPhiIni.X + 1, (int)System.Math.Abs(pXintorigPhiIni.Y - (int)(gfx.MeasureString(sSjIni, fontText).Height / 2)));
          gfx.DrawString(sSj, fontText, brush, pPhIniMinPhiJel.X + 1, (int)System.Math.Abs(pPhIniMinPhiJel.Y - (int)(gfx.MeasureString(sSj, fontText).Height / 2)));

          gfx.DrawLine(penphi, pPtXmax, pPhIniInvmaxPhiJel);
          gfx.DrawLine(penphi, pOrigPnt, pPtXmax2);
          gfx.DrawLine(penphi, pPtXmax2, pPhIniInvmaxPhiJpl);
          gfx.DrawString(sSjIni, fontText, brush, pPhIniInvmaxPhiJel.X - (int)gfx.MeasureString(sSjIni, fontText).Width - 1, (int)System.Math.Abs(pPhIniInvmaxPhiJel.Y - (int)(gfx.MeasureString(sSjIni, fontText).Height / 2)));
          gfx.DrawString(sSj, fontText, brush, pPhIniInvmaxPhiJpl.X - (int)gfx.MeasureString(sSj, fontText).Width - 1, (int)System.Math.Abs(pPhIniInvmaxPhiJpl.Y - (int)(gfx.MeasureString(sSj, fontText).Height / 2)));
        }

        // Red curve: origin to the elastic corner, to the plastic corner, then flat at the peak
        // moment to the edge of the plot.
        Pen penloading = new Pen(Color.Red, (float)m_nLineThickness);
        // créer la droite en rouge (du à l'effort)
        gfx.DrawLine(penloading, pOrigPnt, pPtXmin);
        gfx.DrawLine(penloading, pPtXmin, pPtXmin2);
        gfx.DrawLine(penloading, pPtXmin2, new Point(pXmax.X, pValYmax.Y));


        gfx.DrawLine(penloading, pOrigPnt, pPtXmax);
        gfx.DrawLine(penloading, pPtXmax, pPtXmax2);
        gfx.DrawLine(penloading, pPtXmax2, new Point(pXmin.X, pValYmin.Y));


        //Moment Ed
        int nMindelayHeight;
        // Pixels per unit of moment are the peak bar height divided by MjRd. For example, 225 px
        // for 250 with MEd 100 gives 90 px.
        if (m_dMjRd != 0)
        {
          nMindelayHeight = (int)(((pOrigPnt.Y - pValYmax.Y) / m_dMjRd) * m_dMEd);
        }
        else
        {
          // With a zero peak moment, the line is placed at the peak level.
          nMindelayHeight = (pOrigPnt.Y - pValYmax.Y);
        }
        Point pMEdOrigPnt = new Point(pOrigPnt.X, pOrigPnt.Y - nMindelayHeight);
        Point pMEd_X = new Point(pXmax.X, pOrigPnt.Y - nMindelayHeight);
        gfx.DrawString(sMEd, fontText, brush, pMEd_X.X + 2, System.Math.Abs(pMEd_X.Y - (int)(gfx.MeasureString(sMEd, fontText).Height / 2)));


        Point pMEd_X2 = new Point(pXmin.X, pOrigPnt.Y + nMindelayHeight);
        Point pMEdOrigPnt2 = new Point(pOrigPnt.X, pOrigPnt.Y + nMindelayHeight);
        gfx.DrawString(sMEdInv, fontText, brush, pMEd_X2.X - 2 - (int)gfx.MeasureString(sMEdInv, fontText).Width, System.Math.Abs(pMEd_X2.Y - (int)(gfx.MeasureString(sMEdInv, fontText).Height / 2)));


        // The design-moment lines run from the vertical axis to the right edge, and mirrored to
        // the left edge.
        Pen penMEd = new Pen(Color.Lime, (float)m_nLineThickness);
        gfx.DrawLine(penMEd, pMEdOrigPnt, pMEd_X);
        gfx.DrawLine(penMEd, pMEd_X2, pMEdOrigPnt2);




        // The axes are drawn last so they sit on top of the other strokes, with an arrow at their
        // positive ends.
        Pen penAxis = new Pen(Color.Black, (float)m_nLineThickness);
        System.Drawing.Drawing2D.AdjustableArrowCap bigArrow = new System.Drawing.Drawing2D.AdjustableArrowCap(5, 5, false);
        // Apply it to the pen. 
        penAxis.StartCap = System.Drawing.Drawing2D.LineCap.Square;
        penAxis.CustomEndCap = bigArrow;
        
        gfx.DrawLine(penAxis, pXmin, pXmax);
        gfx.DrawLine(penAxis, pYmin, pYmax);

        FileStream fs;
        fs = File.Create(m_sOutputPath);

        // The whole canvas, margins included, is stretched into a 400-pixel plot area plus the
        // same margins, so text and lines shrink as well.
        int newWidth = 400 + m_nMargins_Left + m_nMargins_Right;
        int newHeight = 400 + 2*m_nMargins;
        Bitmap resizedImg = new Bitmap(newWidth, newHeight);
        using (Graphics grph = Graphics.FromImage(resizedImg))
        {
          grph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
          grph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
          grph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
          grph.DrawImage(img, 0, 0, newWidth, newHeight);
        }

        // The scaled image is written as JPEG into the file opened above.
        resizedImg.Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);

        penAxis.Dispose();
        brush.Dispose();
        bigArrow.Dispose();
        pen.Dispose();
        penloading.Dispose();
        penphi.Dispose();
        gfx.Dispose();
        img.Dispose();
        fs.Close();
      }

      catch (System.Exception )
      {
      }

    }

    #endregion

        /// <summary>
        /// Keeps the text before the first '=' and appends "=" and the value in 0.00e0 format; for
        /// example, "a=0.0012" with 0.0012 becomes "a=1.20e-3". Without any '=', the whole input is
        /// kept.
        /// </summary>
        private void eFormat(string toFormat, double m_dValue, out string resultedString)
        {
            string[] worker = toFormat.Split(new Char[] { '=' });
            string scientificFormat = String.Format("{0:0.00e0}", m_dValue);
            resultedString = worker[0] + "=" + scientificFormat;
        }

    }

}
