/*
 * Turns one BomHeader plus the totals stored here into three outputs: a header XML element, a set
 * of named attributes, and the numbered header records of a DSTV text. setValues has to run before
 * any output, since the weight, paint and amount totals stay 0 until it is called. writeDstv
 * builds its values by calling fillAttributes, so the attribute names added there are the tokens
 * the DSTV header tags are evaluated against. When BomUtils.AutomaticTests is set, writeXml leaves
 * out Extract and the date and time fields, which change between runs.
 */
using System.Xml;

namespace TorviTo
{
public class BomLogicHeader 
{
	//**********************************************
	// Constructor
	//**********************************************
	public BomLogicHeader(BomHeader header)
	{
		// setValues later writes AmountBolts into this header object, and writeXml reads it back
		// from there.
		m_myHeader = header;
	}

	/// <summary>
	/// The long amount and mainAmount are widened into double fields, so writeXml and
	/// fillAttributes format them as doubles.
	/// </summary>
	public void	setValues(double weight, double exactWeight, long amount, double paint, long mainAmount, long amountBolts)
	{
		m_amount = amount;
		m_exactWeight = exactWeight;
		m_weight = weight;
		m_paint = paint;
		m_mainAmount = mainAmount;
		// AmountBolts is stored on the BomHeader, not in a field of this class, so anything else
		// that reads that header also sees the new count.
		m_myHeader.AmountBolts = amountBolts;
	}
	//**********************************************
	// write a header as xml
	//**********************************************
	public virtual void writeXml(ref System.Xml.XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
	{
		// Every value below is written as a child of one header element, which is closed by the
		// WriteEndElement at the end of this method.
		writer.WriteStartElement("header");

		writer.WriteElementString("MainAmount", XmlConvert.ToString(m_mainAmount));
		writer.WriteElementString("File", m_myHeader.ModelFilename);
		writer.WriteElementString("TemplateName", m_myHeader.Template);
		writer.WriteElementString("TemplateType", XmlConvert.ToString(m_myHeader.TemplateType));
		// XML takes Update from the header's Update, while fillAttributes takes the "Update"
		// attribute from UpdateIndexId.
		writer.WriteElementString("Update", m_myHeader.Update);
		writer.WriteElementString("AmountBolts", XmlConvert.ToString(m_myHeader.AmountBolts));
        // this output is from show report page, generates different output each time, we can not use it for automatic tests
        if (!BomUtils.AutomaticTests)
        {
            writer.WriteElementString("Extract", m_myHeader.Extract);
        }
		writer.WriteElementString("ExtractID", m_myHeader.ExtractId);
		writer.WriteElementString("Name", m_myHeader.Name);
		writer.WriteElementString("Number", m_myHeader.Number);
		writer.WriteElementString("Client", m_myHeader.Client);
		writer.WriteElementString("Building", m_myHeader.Building);
		writer.WriteElementString("BuildingLocation", m_myHeader.BuildingLocation);
		writer.WriteElementString("Contractor", m_myHeader.Contractor);

		writer.WriteElementString("UserProjAttr1", m_myHeader.UserProjAttr1);
		writer.WriteElementString("UserProjAttr2", m_myHeader.UserProjAttr2);
		writer.WriteElementString("UserProjAttr3", m_myHeader.UserProjAttr3);
		writer.WriteElementString("UserProjAttr4", m_myHeader.UserProjAttr4);
		writer.WriteElementString("UserProjAttr5", m_myHeader.UserProjAttr5);

		writer.WriteElementString("OrderDate", m_myHeader.DateOrder);
		writer.WriteElementString("Designer", m_myHeader.Designer);
		writer.WriteElementString("ConstructionDate", m_myHeader.DateConstruction);
		writer.WriteElementString("Detailer", m_myHeader.Detailer);

        // the date changes each time, it is left out for automatic tests
        if (!BomUtils.AutomaticTests)
        {
            // This Date uses the current culture's short date format; fillAttributes writes its
            // Date in the fixed form dd-MMM-yyyy.
            writer.WriteElementString("Date", System.DateTime.Today.ToShortDateString());
        }

        // The year offset gives two digits for years 2000 to 2099, because the d02 format below
        // only pads and never cuts.
        int year = System.DateTime.Today.Year - 2000;

        // Like Date, Time and ShortDate are left out for automatic tests, since they change
        // between runs.
        if (!BomUtils.AutomaticTests)
        {
            writer.WriteElementString("Time", System.DateTime.Now.ToShortTimeString());
            // Each of the three parts is zero-padded to at least two digits, so day 5, month 3 and
            // offset 7 give "050307".
            writer.WriteElementString("ShortDate", string.Format("{0:d02}{1:d02}{2:d02}",	System.DateTime.Today.Day, 
				System.DateTime.Today.Month, year));
        }
		// XML always writes the literal "??" here, while fillAttributes takes DrawingNo from
		// BomDbAccess.DSTVDrawingNo.
		writer.WriteElementString("DrawingNo", "??");
        writer.WriteElementString("Price", XmlConvert.ToString(m_myHeader.Price));
        writer.WriteElementString("NumberOfDrawings", XmlConvert.ToString(m_myHeader.NumberOfDrawings));
        writer.WriteElementString("NumberOfDetails", XmlConvert.ToString(m_myHeader.NumberOfDetails));
        writer.WriteElementString("NumberOfMPs", XmlConvert.ToString(m_myHeader.NumberOfMPs));
        writer.WriteElementString("NumberOfSPs", XmlConvert.ToString(m_myHeader.NumberOfSPs));
        writer.WriteElementString("NumberOfOverviews", XmlConvert.ToString(m_myHeader.NumberOfOverviews));

		// The totals go out as raw doubles through XmlConvert, which is culture-invariant;
		// fillAttributes formats them in the report's units instead.
		writer.WriteElementString("Weight", XmlConvert.ToString(m_weight));	
		writer.WriteElementString("ExactWeight", XmlConvert.ToString(m_exactWeight));	
		writer.WriteElementString("Paint", XmlConvert.ToString(m_paint) );
		writer.WriteElementString("Amount", XmlConvert.ToString(m_amount) );
		
		writer.WriteEndElement();

	}
	//**********************************************
	// fills a logic attribute set 
	//**********************************************
	public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
	{
		// Unlike writeXml, this method adds Extract, Date, Time and ShortDate whether or not
		// automatic tests are running.
		attrSet.AddAttr("File", m_myHeader.ModelFilename);
		attrSet.AddAttr("Extract", m_myHeader.Extract);
		attrSet.AddAttr("Update", m_myHeader.UpdateIndexId);
		attrSet.AddAttr("Name", m_myHeader.Name);
		attrSet.AddAttr("Number", m_myHeader.Number);
		attrSet.AddAttr("Client", m_myHeader.Client);
		attrSet.AddAttr("Building", m_myHeader.Building);
		attrSet.AddAttr("LocationBuilding", m_myHeader.BuildingLocation);
		attrSet.AddAttr("Contractor", m_myHeader.Contractor);
		attrSet.AddAttr("OrderDate", m_myHeader.DateOrder);
		attrSet.AddAttr("Designer", m_myHeader.Designer);
		attrSet.AddAttr("ConstructionDate", m_myHeader.DateConstruction);
		attrSet.AddAttr("Detailer", m_myHeader.Detailer);

		attrSet.AddAttr("Date", System.DateTime.Today.ToString("dd-MMM-yyyy")); 

		attrSet.AddAttr("Time", System.DateTime.Now.ToShortTimeString());

		attrSet.AddAttr("ShortDate", string.Format("{0:d02}{1:d02}{2:d02}",	System.DateTime.Today.Day, 
			System.DateTime.Today.Month, System.DateTime.Today.Year - 2000));
		attrSet.AddAttr("DrawingNo", BomDbAccess.DSTVDrawingNo);
		// Weight and Paint are converted to display strings in the configured weight and area
		// units, with trailing zeros trimmed when TrimLastZeros is set.
		attrSet.AddAttr("Weight", bomUnits.astUnitOfWeight.getDisplayString(m_weight,	bomUnits.TrimLastZeros));
		attrSet.AddAttr("Paint", bomUnits.astUnitOfArea.getDisplayString(m_paint, bomUnits.TrimLastZeros ));
		attrSet.AddAttr("Amount", m_amount.ToString());
		attrSet.AddAttr("MainAmount", m_mainAmount.ToString());

		attrSet.AddAttr("UserProjAttr1", m_myHeader.UserProjAttr1);
		attrSet.AddAttr("UserProjAttr2", m_myHeader.UserProjAttr2);
		attrSet.AddAttr("UserProjAttr3", m_myHeader.UserProjAttr3);
		attrSet.AddAttr("UserProjAttr4", m_myHeader.UserProjAttr4);
		attrSet.AddAttr("UserProjAttr5", m_myHeader.UserProjAttr5);

		
		// here we fill other tokens which may be defined as empty
		BomDbAccess.FillEmptyTokens(ref attrSet, true);
	}

	//**********************************************
	// writes a header as dstv
	//**********************************************
	  public virtual void writeDstv(ref string writer, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
	{
		// we need a attribute set here
		BomLogicAttributeSet attrSet = new BomLogicAttributeSet();
		// The call is virtual, so a subclass's fillAttributes decides the attributes, and it must
		// run before FillTokens builds the token set from them.
		fillAttributes(ref attrSet, ref bomUnits);

		DSCROOTSCOMLib.GenericString tokenSet;
		attrSet.FillTokens(out tokenSet);

		// The header tags are consumed strictly in order: tags[0] to tags[2] for records 0 to 2,
		// tags[3] to tags[7] for record 3, tags[8] and tags[9] for record 4, tags[10] for record 5
		// and tags[11] to tags[21] for record 9, so the template needs at least 22 header tags.
		DstvTag[] tags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTag_Header);
		int i = 0; 
		string evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i++],
			_dstvTemplate.PutSpaceForEmptyValues);

		// Each record line starts with its record number and the template separator, followed by
		// the evaluated value.
		writer += "0" + 
			_dstvTemplate.Separator + evalItem + '\n';
	
		evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i], 
			_dstvTemplate.PutSpaceForEmptyValues);

		writer += "1" + _dstvTemplate.Separator + evalItem + '\n';
		i++;


		evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i],
			_dstvTemplate.PutSpaceForEmptyValues);
		writer += "2" + _dstvTemplate.Separator + evalItem + '\n';

		// Record 3 puts five values on one line, each preceded by the separator.
		writer += "3";
		for(int count = 0; count < 5; count++)
		{
			i++;
			evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i],
				_dstvTemplate.PutSpaceForEmptyValues);
			writer += _dstvTemplate.Separator + evalItem;
		}
		writer += "\n";
		
		writer += "4";
		for(int count = 0; count < 2; count++)
		{
			i++;
			evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i],
				_dstvTemplate.PutSpaceForEmptyValues);
			writer += _dstvTemplate.Separator + evalItem;
		}
		writer += "\n";
		// This step moves i to 10, the single tag used for record 5.
		i++;

		evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i],
			_dstvTemplate.PutSpaceForEmptyValues);

		writer += "5" + _dstvTemplate.Separator + evalItem + '\n';

		// Record 9 takes eleven values and, unlike the other records, ends without a newline.
		writer += "9";
		for(int count = 0; count < 11; count++)
		{
			i++;
			evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i],
				_dstvTemplate.PutSpaceForEmptyValues);
			writer += _dstvTemplate.Separator + evalItem;
		}

		// we have to save the deps of the header
		BomUpdReqUsedObjDataTracker.m_UsedHeaderTokens = attrSet.EvaluatedDstvTokens;
	}
	
	public double m_amount;
	public double m_weight;
	public double m_exactWeight;
	public double m_paint;
	public double m_mainAmount;
	private BomHeader m_myHeader;
}
}
