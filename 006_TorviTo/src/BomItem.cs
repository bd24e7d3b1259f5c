/*
 * Holds one bill-of-materials entry. It is filled from an XML node or copied from another entry,
 * and later used for sorting, merging and XML output. The XML constructor reads attributes of the
 * first "part" child and of the node itself, then part/ child elements. From these it derives
 * per-item totals and global values by multiplying unit values by Quantity. BuildLexSortingString
 * turns the item into one string per configured sort key, using the shared static SPSorting or
 * DSorting. It also writes sort types back into that shared object, so that object must be
 * assigned first. AddAllEqualParts folds items with the same Num into this one, and WriteXml emits
 * the fields as elements while scaling global values by the main part quantity and feeding numeric
 * values to a parent summary.
 */
using System.Collections;
using System.Xml;
namespace TorviTo
{
	/// <summary>
	/// Summary description for BomItem.
	/// </summary>
	public class BomItem
	{
		/// <summary>
		/// Sets only UpdReqUsedIds, so every other field keeps its initializer: Num is "-", m_nType
		/// is kLast, and External has four null slots.
		/// </summary>
		public BomItem()
		{
			UpdReqUsedIds = "";
		}
		/// <summary>
		/// Any attribute or element that is missing leaves the field at its initializer or zero.
		/// Numeric text goes through TryParse, which writes 0 into the field when parsing fails, so
		/// bad numbers read as zero rather than throwing.
		/// </summary>
		public BomItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
		{
			MainPart = _MainPart;
			m_mainPartQuantity = mainPartQuantity;
			XmlAttribute aTtr;
			// Attributes come only from the first "part" child; further part elements are ignored
			// for these attributes.
			XmlNodeList NodeList = XmlSrc.SelectNodes("part");
			if(NodeList.Count>0)
			{
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "id");
				if(aTtr!=null)
				{
					this.Id = aTtr.Value;
					// UpdReqUsedIds starts with this part's id, and the ids of equalpart elements
					// are appended to it later with commas. Example: id "A" with equal parts "B"
					// and "C" gives "A,B,C".
					UpdReqUsedIds = aTtr.Value;
				}

				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "CompoundId");
				if (aTtr != null )
				{
					this.CompoundId = aTtr.Value;
				}

				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "name");
				if(aTtr!=null)
				{
					this.Name = aTtr.Value;
				}
				
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "displayRestriction");
				if(aTtr!=null)
				{
					// Only the exact value "1" hides the item from output; any other value sets
					// the flag to false.
					bHideFromOutput = (aTtr.Value == "1");
				}
										
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "dstvName");
				if(aTtr!=null)
				{
					this.DStV = aTtr.Value;
				}
								
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "class");
				if(aTtr!=null)
				{
					ItemClass = aTtr.Value;
				}
					

				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "level");
				if(aTtr!=null)
				{
					LevelName = aTtr.Value;
				}
				
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "JointName");
				if(aTtr!=null)
				{
					this.JointName = aTtr.Value;
				}
			}
			
			aTtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "num");
			if(aTtr!=null)
			{
				this.Num = aTtr.Value;
			}
			// NumP mirrors Num at construction, so it is "-" when there is no num attribute.
			NumP = Num;
			
			aTtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "ncFile");
			if(aTtr!=null)
			{
				this.NCFile = aTtr.Value;
			}
			
			aTtr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "quantity");
			if(aTtr!=null)
			{
				// Quantity is an attribute of XmlSrc itself, not of the part element. When the
				// attribute is absent or not an integer, it stays or becomes 0.
				long.TryParse(aTtr.Value, out Quantity);
			}
			
			NodeList = XmlSrc.SelectNodes("explicitQuantity");
			if(NodeList.Count>0)
			{
				// A present but unparsable explicitQuantity becomes 0; it does not fall back to
				// Quantity.
				long.TryParse(NodeList.Item(0).InnerText,  out ExplicitQuantity);
			}
			else
			{
				// When there is no explicitQuantity element, ExplicitQuantity equals Quantity.
				ExplicitQuantity = Quantity;
			}
			
			// GlobalQuantity starts equal to Quantity, and AddAllEqualParts later adds the
			// quantities of merged duplicates to it.
			GlobalQuantity = Quantity;
			
			NodeList = XmlSrc.SelectNodes("part/denotation");
			if(NodeList.Count>0)
			{
				this.Denotation = NodeList.Item(0).InnerText;
			}
			
			NodeList = XmlSrc.SelectNodes("part/annotation");
			if(NodeList.Count>0)
			{
				this.Annotation = NodeList.Item(0).InnerText;
			}

			NodeList = XmlSrc.SelectNodes("part/commodity");
			if(NodeList.Count>0)
			{
				this.Commodity = NodeList.Item(0).InnerText;
			}

			NodeList = XmlSrc.SelectNodes("part/numberOfBolts");
			if(NodeList.Count>0)
			{
				long.TryParse(NodeList.Item(0).InnerText, out unitNumberOfBolts);
			}
			// Bolt total is the per-item count times Quantity. Example: 4 bolts per item and
			// quantity 3 gives 12. It is 0 when either value is missing.
			totalNumberOfBolts = (long)unitNumberOfBolts * Quantity;

			NodeList = XmlSrc.SelectNodes("part/ConnectorQuantity");
			if(NodeList.Count>0)
            {
				long.TryParse(NodeList.Item(0).InnerText, out unitNumberOfGratingConnectors);
			}
			// Computed the same way as the bolt total: connectors per item times Quantity.
			totalNumberOfGratingConnectors = (long)unitNumberOfGratingConnectors * Quantity;

			NodeList = XmlSrc.SelectNodes("part/coatingInside");
			if(NodeList.Count>0)
			{
				coatingInside = NodeList.Item(0).InnerText;
			}

			NodeList = XmlSrc.SelectNodes("part/coatingOutside");
			if(NodeList.Count>0)
			{
				coatingOutside = NodeList.Item(0).InnerText;
			}

			NodeList = XmlSrc.SelectNodes("part/length");
			if(NodeList.Count>0)
			{
				// double.TryParse uses the current culture's number format, so the decimal
				// separator in the XML must match it; otherwise Length ends up wrong or 0.
				double.TryParse(NodeList.Item(0).InnerXml,  out Length);
			}

			NodeList = XmlSrc.SelectNodes("part/paintArea");
			if(NodeList.Count>0)
			{
				double.TryParse(NodeList.Item(0).InnerXml,  out UnitPaint);
			}
			// TotalPaint is the paint area of one item; the quantity-scaled value is GlobalPaint
			// below.
			TotalPaint = UnitPaint;

			NodeList = XmlSrc.SelectNodes("part/externalName");
			if(NodeList.Count>0)
			{
				// External has four slots, so at most the first four externalName elements are
				// read. An element without a name attribute leaves its slot null.
				int iMaxForEach = 4;
				if (NodeList.Count < iMaxForEach)
				{
					iMaxForEach = NodeList.Count;
				}

				for (int i = 0 ; i< iMaxForEach; i++)
				{
					aTtr = BomUtils.FindAttributeByName(NodeList.Item(i).Attributes, "name");
					if(aTtr!=null)
					{
						External[i] = aTtr.Value;
					}
				}
			}
			else if(BomModelExtractRepr.IsDstvTemplate())
			{
				// Used only when there are no externalName elements and the DStV template is
				// active. The first external slot then gets the DStV name, or Name when the DStV
				// name is null or empty.
				if(!string.IsNullOrEmpty(DStV))
				{
					External[0] = DStV;
				}
				else
				{
					External[0] = Name;
				}
			}
			
			NodeList = XmlSrc.SelectNodes("part/weight");
			if(NodeList.Count>0)
			{
				double.TryParse(NodeList.Item(0).InnerText,  out UnitWeight);
			}

			NodeList = XmlSrc.SelectNodes("part/exactWeight");
			if(NodeList.Count>0)
			{
				double.TryParse(NodeList.Item(0).InnerText,  out UnitExactWeight);
			}
			else 
			{
				// Without an exactWeight element, the exact weight equals the normal unit weight.
				UnitExactWeight = UnitWeight;
			}

			// Total values are per single item and equal the unit values. Global values are
			// multiplied by Quantity. Example: UnitWeight 12.5 and Quantity 4 give GlobalWeight
			// 50. WriteXml later multiplies the global values again by the main part quantity.
			TotalWeight = UnitWeight;
			TotalExactWeight = UnitExactWeight;
			GlobalWeight = TotalWeight * Quantity;
			GlobalExactWeight = TotalExactWeight * Quantity;
			GlobalPaint = TotalPaint * Quantity;

			NodeList = XmlSrc.SelectNodes("part/material");
			if(NodeList.Count>0)
			{
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "key");
				if(aTtr!=null)
				{
					this.MaterialKey = aTtr.Value;
				}
				
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "name");
				if(aTtr!=null)
				{
					this.MaterialName = aTtr.Value;
				}
			}
			
			NodeList = XmlSrc.SelectNodes("part/coating");
			if(NodeList.Count>0)
			{
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "key");
				if(aTtr!=null)
				{
					this.CoatingKey = aTtr.Value;
				}
				
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "name");
				if(aTtr!=null)
				{
					this.CoatingName = aTtr.Value;
				}
			}
			
			NodeList = XmlSrc.SelectNodes("part/role");
			if(NodeList.Count>0)
			{
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "key");
				if(aTtr!=null)
				{
					this.RoleKey = aTtr.Value;
				}
				
				aTtr = BomUtils.FindAttributeByName(NodeList.Item(0).Attributes, "name");
				if(aTtr!=null)
				{
					this.RoleName = aTtr.Value;
				}
			}
			NodeList = XmlSrc.SelectNodes("part/ElementID");
			if(NodeList.Count>0)
			{
				// Sized to the number of ElementID elements; stays null when there are none.
				m_ElementID = new string[NodeList.Count];
				for(int i=0; i<NodeList.Count; i++)
				{
					this.m_ElementID[i] = NodeList.Item(i).InnerText;
				}
			}
			NodeList = XmlSrc.SelectNodes("part/preliminaryNum");
			if(NodeList.Count>0)
			{
				// Like m_ElementID, this stays null when no preliminaryNum element exists.
				m_PreliminaryNum = new string[NodeList.Count];
				for(int i=0; i<NodeList.Count; i++)
				{
					this.m_PreliminaryNum[i] = NodeList.Item(i).InnerText;
				}
			}

			// Runs for UserAttribute1 through UserAttribute10 and always adds exactly ten entries,
			// so index k-1 holds UserAttributek. An entry is a string array of all matching
			// values, or null when there is none.
			for (int iCurAttr = 1; iCurAttr < 11; iCurAttr++)
			{
				string[] userAttribute = null;
				string sXpath = "part/UserAttribute";
				sXpath += iCurAttr.ToString();
				NodeList = XmlSrc.SelectNodes(sXpath);
				if (NodeList.Count > 0)
				{
					userAttribute = new string[NodeList.Count];
					for (int i = 0; i < NodeList.Count; i++)
					{
						userAttribute[i] = NodeList.Item(i).InnerText;
					}
				}
				this.m_userAttr.Add(userAttribute);
			}

			// equalpart elements are direct children of XmlSrc, not of part. Only those with an id
			// attribute add to UpdReqUsedIds.
			NodeList = XmlSrc.SelectNodes("equalpart");
			if(NodeList.Count>0)
			{
				for(int i=0; i<NodeList.Count; i++)
				{
					XmlAttribute Attr;
					Attr = BomUtils.FindAttributeByName(NodeList.Item(i).Attributes, "id");
					if(Attr!=null)
					{ 
						UpdReqUsedIds = UpdReqUsedIds + ","+ Attr.Value;
					}
				}
			}
			NodeList = XmlSrc.SelectNodes("part/numHoles");
			if(NodeList.Count>0)
			{
				long.TryParse(NodeList.Item(0).InnerText,  out NumHoles);
			}
		}


		/// <summary>
		/// Copies every listed field. The arrays EqualParts, strLexSort, m_ElementID,
		/// m_PreliminaryNum and External get new arrays with the same strings, so resizing or
		/// replacing slots in the copy does not touch src.
		/// </summary>
		public BomItem(BomItem src)
		{
			MainPart = src.MainPart;
			UpdReqUsedIds = src.UpdReqUsedIds;
			m_nType = src.m_nType;
			m_mainPartQuantity = src.m_mainPartQuantity;
			ExplicitQuantity = src.ExplicitQuantity;
			NumHoles = src.NumHoles;
			DStVIndex = src.DStVIndex;

			Id = src.Id;
			CompoundId = src.CompoundId;
			Num = src.Num;
			ItemClass = src.ItemClass;
			NumP = src.NumP;
			NumS = src.NumS;
			NCFile = src.NCFile;
			
			Quantity = src.Quantity;
			XQuantity = src.XQuantity;
			
			MainPartId = src.MainPartId;
			MainPartNum = src.MainPartNum;
			Summary = src.Summary;
			Name = src.Name;
			DStV = src.DStV;
			PartId = src.PartId;
			
			Type = src.Type;
			MaterialKey = src.MaterialKey;
			MaterialName = src.MaterialName;
			RoleKey = src.RoleKey;
			LevelName = src.LevelName;
			RoleName = src.RoleName;
			DrawingName = src.DrawingName;
			CoatingKey = src.CoatingKey;
			CoatingName = src.CoatingName;
			Annotation = src.Annotation;
			Commodity = src.Commodity;
			Denotation = src.Denotation;
			Supplier = src.Supplier;

			strXslAssemblyName = src.strXslAssemblyName;
			
			bHideFromOutput = src.bHideFromOutput;
			bInVis = src.bInVis;
			
			Length = src.Length;
			TotalWeight = src.TotalWeight;
			TotalExactWeight = src.TotalExactWeight;
			TotalPaint = src.TotalPaint;
			UnitWeight = src.UnitWeight;
			UnitExactWeight = src.UnitExactWeight;
			UnitPaint = src.UnitPaint;
			GlobalWeight = src.GlobalWeight;
			GlobalExactWeight = src.GlobalExactWeight;
			GlobalPaint = src.GlobalPaint;
			GlobalQuantity = src.GlobalQuantity;
			Price = src.Price;
			GlobalPrice = src.GlobalPrice;
			coatingOutside = src.coatingOutside;
			coatingInside = src.coatingInside;
			unitNumberOfBolts       = src.unitNumberOfBolts;
			totalNumberOfBolts      = src.totalNumberOfBolts;
			unitNumberOfGratingConnectors = src.unitNumberOfGratingConnectors;
			totalNumberOfGratingConnectors = src.totalNumberOfGratingConnectors;
			JointName = src.JointName;
			
			m_userAttr = new ArrayList();
			// The new ArrayList holds the same string arrays as src, so changing an element inside
			// one user attribute array is visible in both items.
			m_userAttr.AddRange(src.m_userAttr.GetRange(0,src.m_userAttr.Count));

			External = new string[4];
			src.External.CopyTo(External, 0);
			
			// Arrays that are null in src stay null in the copy.
			if(src.EqualParts != null)
			{
				EqualParts = new string[src.EqualParts.Length];
				src.EqualParts.CopyTo(EqualParts, 0);
			}
			
			if(src.strLexSort != null)
			{
				strLexSort = new string[src.strLexSort.Length];
				src.strLexSort.CopyTo(strLexSort, 0);
			}
			if(src.m_ElementID != null)
			{
				m_ElementID = new string[src.m_ElementID.Length];
				src.m_ElementID.CopyTo(m_ElementID, 0);
			}
			if(src.m_PreliminaryNum != null)
			{
				m_PreliminaryNum = new string[src.m_PreliminaryNum.Length];
				src.m_PreliminaryNum.CopyTo(m_PreliminaryNum, 0);
			}

		}

		/// <summary>
		/// True when this item is its own main part. This holds when MainPartId equals Id, or when
		/// MainPartId starts with Id followed by "#Split", compared with the current culture.
		/// Example: Id "P1" and MainPartId "P1#Split2" give true. Two default empty ids also
		/// compare equal.
		/// </summary>
		public bool IsMainPart
		{
			get
			{
				bool retBool = this.MainPartId==this.Id;

				if ( ! retBool )
				{
					retBool = this.MainPartId.StartsWith(this.Id+"#Split", System.StringComparison.CurrentCulture );
				}

				return retBool;
			}
		}

		/// <summary>
		/// True for eight object kinds: bolt and anchor patterns including their on-site variants,
		/// single bolts and anchors, nuts and washers.
		/// </summary>
		public bool IsBolt
		{
      		get
			{
        		return m_nType == eSteelObjects.kBoltPattern ||
                   m_nType == eSteelObjects.kBoltPatternOnSite ||
					m_nType == eSteelObjects.kBolt ||
					m_nType == eSteelObjects.kAnchorPattern ||
					m_nType == eSteelObjects.kAnchorPatternOnSite ||
					m_nType == eSteelObjects.kAnchor ||
					m_nType == eSteelObjects.kNut ||
					m_nType == eSteelObjects.kWasher ;
        	}
		}

		public bool IsConnectorPattern
		{
			get
			{
				return m_nType == eSteelObjects.kConnectorPattern;
			}
		}

		public eSteelObjects getType()
		{
			return m_nType;
		}

		/// <summary>
		/// A stored main part quantity of 0 is reported as 1. Multiplying by the result then never
		/// zeroes a value, and the division in the IQuantityInMP sort key never divides by zero.
		/// </summary>
		public long GetMainpartQuantity()
		{
			if(m_mainPartQuantity == 0)
			{
				return (long)1;
			}
			else
			{
				return m_mainPartQuantity;
			}
		}

		/// <summary>
		/// Uses the static SPSorting when bUseSPSort is set, otherwise DSorting; that object must
		/// be non-null, and its SortType must be at least as long as Sort. strLexSort gets one slot
		/// per sort key, in the key order. Keys this method does not know, and keys skipped with
		/// continue, leave their slot null. Many cases also set SortType for that position in the
		/// shared object, which affects every item sorted with it.
		/// </summary>
		public virtual void BuildLexSortingString( bool bUseSPSort)
		{
			BomSorting sortinglocal = null;
			if(bUseSPSort)
			{
				sortinglocal = BomItem.SPSorting;
			}
			else
			{
				sortinglocal = BomItem.DSorting;
			}
			strLexSort = new string[sortinglocal.Sort.Length];
			for(int i=0; i<sortinglocal.Sort.Length; i++)
			{
				// Inside a case, continue moves to the next sort key and leaves the slot null. The
				// casts in the type-specific cases rely on m_nType matching the runtime subclass;
				// if they do not match, the cast throws InvalidCastException.
				switch(sortinglocal.Sort[i])
				{
					#region jointName
					case "IJointName":
                        strLexSort[i] = JointName;
						break;
                    #endregion
					#region Piece
					case "IPNum":
						strLexSort[i] = this.NumP;
						sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
						break;
					#endregion
					#region Number
					case "INum":
						strLexSort[i] = this.Num;
						sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
						break;
					#endregion
					#region MainPartNum
					case "IMainPartNum":
						strLexSort[i] = this.MainPartNum;
						sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
						break;
					#endregion
					#region Weight
					case "IWeight":
						// Numeric keys are written with ToString in the current culture and marked
						// kNumericOnly so the comparer treats them as numbers.
						strLexSort[i] = this.TotalWeight.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Quantity
					case "IQuantity":
						strLexSort[i] = this.Quantity.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Name
					case "IName":
						strLexSort[i] = this.Name;
						sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
						break;
					#endregion
					#region Laenge
					case "ILength":
						strLexSort[i] = this.Length.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Material
					// No sort type is set here, so this position keeps whatever type the shared
					// sorting object already has.
					case "IMaterial":
						strLexSort[i] = this.MaterialName;
						break;
					#endregion
					#region GlobalWeight
					case "IGlobalWeight":
						strLexSort[i] = this.GlobalWeight.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region DrawingName
					case "DDrawingName":
					case "../DDrawingName":
						// Drawing keys apply only to detail drawings; any other item leaves this
						// slot null.
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisDrawing = (BomDetailDrawing)this;
						strLexSort[i] = thisDrawing.FileName;
						break;
					#endregion
					#region DrawingPath
					case "DDrawingPath":
					case "../DDrawingPath":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisDrawingPath = (BomDetailDrawing)this;
						strLexSort[i] = thisDrawingPath.FileLocation;
						break;
					#endregion
					#region DrawingType
					case "DDrawingType":
					case "../DDrawingType":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisDrawingType = (BomDetailDrawing)this;
						strLexSort[i] = thisDrawingType.DrawingTypeName;
						break;
					#endregion
					#region DrawingNumber
					case "DDrawingNumber":
					case "../DDrawingNumber":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisDrawingNumber = (BomDetailDrawing)this;
						strLexSort[i] = thisDrawingNumber.DrawingNumber;
						sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
						break;
					#endregion
					#region DrawingPrototypName
					case "DPrototypeName":
					case "../DPrototypeName":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisDrawingPrototypName = (BomDetailDrawing)this;
						strLexSort[i] = thisDrawingPrototypName.PrototypeName;
						break;
					#endregion
					#region DrawingDate
					case "DDrawingDate":
					case "../DDrawingDate":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisDrawingDate = (BomDetailDrawing)this;
						strLexSort[i] = thisDrawingDate.FileDate;
						sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
						break;
					#endregion
					#region DrawingChakageStatus
					case "DDrawingUpdateStatus":
					case "../DDrawingUpdateStatus":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisChakageStatus = (BomDetailDrawing)this;
						strLexSort[i] = thisChakageStatus.UpdateStatus;
						break;
					#endregion
					#region RevisionMark
					case "DRevisionMark":
					case "../DRevisionMark":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisRevisionMark = (BomDetailDrawing)this;
						strLexSort[i] = thisRevisionMark.RevisionMark;
						break;
					#endregion
					#region RevisionDate
					case "DRevisionDate":
					case "../DRevisionDate":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisRevisionDate = (BomDetailDrawing)this;
						strLexSort[i] = thisRevisionDate.RevisionDate;
						sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
						break;
					#endregion
					#region RevisionAuthor
					case "DRevisionAuthor":
					case "../DRevisionAuthor":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisRevisionAuthor = (BomDetailDrawing)this;
						strLexSort[i] = thisRevisionAuthor.RevisionAuthor;
						break;
					#endregion
					#region RevisionDescription
					case "DRevisionDescription":
					case "../DRevisionDescription":
						if(this.m_nType != eSteelObjects.kDetailDrawing)
						{
							continue;
						}
						BomDetailDrawing thisRevisionDescription = (BomDetailDrawing)this;
						strLexSort[i] = thisRevisionDescription.RevisionDescription;
						break;
					#endregion
					#region DetailedObject
					case "DDetailedObject":
					case "../DDetailedObject":
						if(this.m_nType == eSteelObjects.kDetail)
						{
							BomDetailObject thisDetailedObject = (BomDetailObject)this;
							// Uses the single-part number and falls back to the main part number
							// when the single-part number is null.
							string strDetailedObject = thisDetailedObject.ObjectSPNum == null ? thisDetailedObject.ObjectMPNum : thisDetailedObject.ObjectSPNum;

							strLexSort[i] = strDetailedObject;
							sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
							break;
						}
						else if(this.m_nType == eSteelObjects.kDetailDrawing)
						{
							BomDetailDrawing thisDetailedObject = (BomDetailDrawing)this;
							// For a drawing, the detail at CurrentDetailIndex supplies the value.
							// An empty DetailObjects array leaves the slot null.
							if(thisDetailedObject.DetailObjects.Length > 0)
							{
								string strDetailedObject = thisDetailedObject.DetailObjects[thisDetailedObject.CurrentDetailIndex].ObjectSPNum != null ? thisDetailedObject.DetailObjects[thisDetailedObject.CurrentDetailIndex].ObjectSPNum : thisDetailedObject.DetailObjects[thisDetailedObject.CurrentDetailIndex].ObjectMPNum;
								strLexSort[i] = strDetailedObject;
								sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
								break;
							}
							else
							{
								continue;
							}
						}
						else
						{
							continue;
						}
					#endregion
					#region DetailChangedOn
					case "DDetailChangedOn":
					case "../DDetailChangedOn":
						if(this.m_nType == eSteelObjects.kDetail)
						{
							BomDetailObject thisChangedOn = (BomDetailObject)this;
							strLexSort[i] = thisChangedOn.ChangedOn;
							break;
						}
						else if(this.m_nType == eSteelObjects.kDetailDrawing)
						{
							BomDetailDrawing thisChangedOn = (BomDetailDrawing)this;
							if(thisChangedOn.DetailObjects.Length > 0)
							{
								// Same selection as for the detailed object: the detail at
								// CurrentDetailIndex, and a null slot when the drawing has no
								// details.
								strLexSort[i] = thisChangedOn.DetailObjects[thisChangedOn.CurrentDetailIndex].ChangedOn;
								break;
							}
							else
							{
								continue;
							}
						}
						else
						{
							continue;
						}
					#endregion
					#region DetailedObjectType
					case "DDetailedObjectType":
					case "../DDetailedObjectType":
						if(this.m_nType == eSteelObjects.kDetail)
						{
							BomDetailObject thisDetailedObjectType = (BomDetailObject)this;
							strLexSort[i] = thisDetailedObjectType.DrawingTypeName;
							break;
						}
						else if(this.m_nType == eSteelObjects.kDetailDrawing)
						{
							BomDetailDrawing thisDetailedObjectType = (BomDetailDrawing)this;
							if(thisDetailedObjectType.DetailObjects.Length > 0)
							{
								strLexSort[i] = thisDetailedObjectType.DetailObjects[thisDetailedObjectType.CurrentDetailIndex].DrawingTypeName;
								break;
							}
							else
							{
								continue;
							}
						}
						else
						{
							continue;
						}
					#endregion
					#region DetailTitle
					case "DDetailTitle":
					case "../DDetailTitle":
						if(this.m_nType == eSteelObjects.kDetail)
						{
							BomDetailObject thisDetailTitle = (BomDetailObject)this;
							strLexSort[i] = thisDetailTitle.Title;
							break;
						}
						else if(this.m_nType == eSteelObjects.kDetailDrawing)
						{
							BomDetailDrawing thisDetailTitle = (BomDetailDrawing)this;
							if(thisDetailTitle.DetailObjects.Length > 0)
							{
								strLexSort[i] = thisDetailTitle.DetailObjects[thisDetailTitle.CurrentDetailIndex].Title;
								break;
							}
							else
							{
								continue;
							}
						}
						else
						{
							continue;
						}
					#endregion
					#region DetailScale
					case "DDetailScale":
					case "../DDetailScale":
						if(this.m_nType == eSteelObjects.kDetail)
						{
							BomDetailObject thisDetailScale = (BomDetailObject)this;
							strLexSort[i] = thisDetailScale.DetailScale;
							break;
						}
						else if(this.m_nType == eSteelObjects.kDetailDrawing)
						{
							BomDetailDrawing thisDetailScale = (BomDetailDrawing)this;
							if(thisDetailScale.DetailObjects.Length > 0)
							{
								strLexSort[i] = thisDetailScale.DetailObjects[thisDetailScale.CurrentDetailIndex].DetailScale;
								break;
							}
							else
							{
								continue;
							}
						}
						else
						{
							continue;
						}
					#endregion
					#region Externals
					// External slots may be null when no externalName or DStV fallback filled
					// them.
					case "IExternal1":
						strLexSort[i] =  this.External[0];
						break;
					case "IExternal2":
						strLexSort[i] =  this.External[1];
						break;
					case "IExternal3":
						strLexSort[i] =  this.External[2];
						break;
					case "IExternal4":
						strLexSort[i] =  this.External[3];
						break;
					#endregion
					#region Standard
					case "IStandard":
						// Only bolt patterns carry a standard. Every other item gets an empty
						// string instead of null, so it still sorts as a value.
						if(m_nType != eSteelObjects.kBoltPattern)
						{
							this.strLexSort[i] = "";
						}
						else
						{
							BomBoltItem thisBolt = (BomBoltItem)this;
							strLexSort[i] = thisBolt.Standard;
						}
						break;
					#endregion
					#region ScrewName
					case "IScrewName":
						if(m_nType != eSteelObjects.kBoltPattern)
						{
							this.strLexSort[i] = "";
						}
						else
						{
							BomBoltItem thisBolt = (BomBoltItem)this;
							strLexSort[i] = thisBolt.NameBolt;
						}
						break;
					#endregion
					#region Summary
					case "ISummary":
						strLexSort[i] = this.Summary;
						break;
					#endregion
					#region Quantity in MainPart
					case "IQuantityInMP":
						// Uses integer division of the total quantity by the main part quantity.
						// Example: Quantity 10 and main part quantity 4 give "2". A main part
						// quantity of 0 counts as 1 and gives "10".
						strLexSort[i] = (this.Quantity / this.GetMainpartQuantity()).ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region MainPartNum
					case "IMNum":
						// The IM* keys are skipped when MainPart is null, as for single and
						// unnumbered parts, so the key stays null.
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.Num;
						sortinglocal.SortType[i] = eSortType.kAlphaNumeric;
						break;
					#endregion
					#region MainPartName
					case "IMName":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.BasePartName;
						break;
					#endregion
					#region MainPart assembly name
					case "IMAssembly":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.AssemblyName;
						break;
					#endregion
					#region MainPartQuantity
					case "IMQuantity":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.Quantity.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region MainPartUnitWeight
					case "IMUnitWeight":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.UnitWeight.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region MainPartUnitPaint
					case "IMUnitPaint":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.UnitPaint.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region MainPartTotalWeight
					case "IMTotalWeight":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.TotalWeight.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region MainPartTotalExactWeight
					case "IMTotalExactWeight":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.TotalExactWeight.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region MainPartTotalAmount
					case "IMTotalAmount":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.TotalAmount.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region MainPartTotalPaint
					case "IMTotalPaint":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.TotalPaint.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region MainPartUnitAmount
					case "IMUnitAmount":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.UnitAmount.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region X - collision
					case "IMX":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.xCollision.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Y - collision
					case "IMY":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.yCollision.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Z - collision
					case "IMZ":
						if (null == this.MainPart) { break; }
						strLexSort[i] = this.MainPart.zCollision.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Thick
					// Plate-like kinds read the thickness through BomPlateItem. Every other kind
					// gets "0", so numeric sorting places it with zero thickness.
					case "IThick":
						if(m_nType == eSteelObjects.kPlate || m_nType == eSteelObjects.kGrating || 
							m_nType == eSteelObjects.kWall || m_nType == eSteelObjects.kSlab || 
							m_nType == eSteelObjects.kFootingIsolated)
						{
							BomPlateItem thisPlate = (BomPlateItem)this;
							strLexSort[i] = thisPlate.Thickness.ToString();
						}
						else
						{
							strLexSort[i] = "0";
						}
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Width
					case "IWidth":
						// Uses the same kind check and the same "0" default as the thickness key
						// above.
						if(m_nType == eSteelObjects.kPlate || m_nType == eSteelObjects.kGrating ||
							m_nType == eSteelObjects.kWall || m_nType == eSteelObjects.kSlab ||
							m_nType == eSteelObjects.kFootingIsolated)
						{
							BomPlateItem thisPlate = (BomPlateItem)this;
							strLexSort[i] = thisPlate.Width.ToString();
						}
						else
						{
							strLexSort[i] = "0";
						}
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region GlobalPaint
					case "IGlobalPaint":
						strLexSort[i] = this.GlobalPaint.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Paint
					case "IPaint":
						strLexSort[i] = this.UnitPaint.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region Saw Length
					case "ISawLength":
						// Only beams have a saw length; other items leave this slot null.
						if(this.m_nType != eSteelObjects.kBeam)
						{
							continue;
						}
						BomBeamItem thisBeam = (BomBeamItem)this;
                        strLexSort[i] = thisBeam.SawLength.ToString();
						sortinglocal.SortType[i] = eSortType.kNumericOnly;
						break;
					#endregion
					#region SortId
					//This is needed to sort mainparts together with their parts.
					case "SortId":
						// Example: MainPartId "M1" and Id "P3" give "M1_P3", so a main part and
						// its parts share a common prefix.
						strLexSort[i] = MainPartId + "_" + Id;
						break;
					#endregion
				}; // end switch
			}; // end for
			// Stores the shared object back into the same static field it came from, together with
			// the sort types set above.
			if(bUseSPSort)
			{
				BomItem.SPSorting = sortinglocal;
			}
			else
			{
				BomItem.DSorting = sortinglocal;
			}
		} // end BuildLexSortingString();

		/// <summary>
		/// Lists the item unless displayRestriction was "1".
		/// </summary>
		public virtual bool usedForList()
		{
			return !bHideFromOutput;
		}

		/// <summary>
		/// Compares against every item in parts, skipping this one by reference. Each other item
		/// with the same Num string is marked invisible, and its quantities and global values are
		/// added here; unit and total per-item values stay as they are. Items still carrying the
		/// default Num "-" match each other too. Example: this item with Quantity 2 and
		/// GlobalWeight 20, plus a match with 3 and 30, ends with 5 and 50.
		/// </summary>
		public virtual void AddAllEqualParts(ref BomItem[] parts)
		{
			foreach(BomItem part in parts )
			{
				if( ((object)this != part) && (this.Num == part.Num))
				{
					part.bInVis = true;
					Quantity += part.Quantity;
					XQuantity += part.XQuantity;
					ExplicitQuantity += part.ExplicitQuantity;
					GlobalWeight += part.GlobalWeight;
					GlobalExactWeight += part.GlobalExactWeight;
					GlobalPaint += part.GlobalPaint;
					GlobalQuantity += part.GlobalQuantity;					
				}
			}
		}

/*..........................................................................
Subroutine to generate calculation xml string content for the Part objects
...........................................................................*/

		public virtual void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
		{
			// Collects the numeric values of this item in a fresh summary and merges it into
			// ParentInfo at the end. Elements are written in a fixed order for the caller's XSL
			// processing.
			LogicSummaryInfo mySummaryInfo = new LogicSummaryInfo();

			writer.WriteElementString("id",  Id);
			
			writer.WriteElementString("IName",  Name);
			writer.WriteElementString("IClass", ItemClass);
			writer.WriteElementString("INum",  Num);
			writer.WriteElementString("IPNum",  NumP);
			writer.WriteElementString("INc",  NCFile);

			if(!isStructured)
			{
				// In unstructured output, Quantity is multiplied in place by the main part
				// quantity. Example: 2 per main part and main part quantity 3 give 6. A later call
				// multiplies again.
				Quantity = Quantity * GetMainpartQuantity();
			}
			// Records whether Quantity was scaled to a model-wide count by this call.
			m_bQuantityIsUsedAsSPQuantInModel = !isStructured;
			
			writer.WriteElementString("IQuantity",  Quantity.ToString());
			mySummaryInfo.AddChildValue("IQuantity", Quantity);
			
			writer.WriteElementString("IMainPartNum",  MainPartNum);
			writer.WriteElementString("IDStV",  DStV);
			// XmlConvert writes doubles in a culture-independent form, with a dot as the decimal
			// separator.
			writer.WriteElementString("ILength",  System.Xml.XmlConvert.ToString( Length));
			writer.WriteElementString("IMaterial",  MaterialName);
			writer.WriteElementString("IHoles",  NumHoles.ToString());
			writer.WriteElementString("ILevel",  LevelName);
			writer.WriteElementString("IWeight",  System.Xml.XmlConvert.ToString( TotalWeight));
			mySummaryInfo.AddChildValue("IWeight", TotalWeight);
			writer.WriteElementString("ITotalWeight",  System.Xml.XmlConvert.ToString( TotalWeight));
			mySummaryInfo.AddChildValue("ITotalWeight", TotalWeight);
			writer.WriteElementString("ITotalExactWeight",  System.Xml.XmlConvert.ToString( TotalExactWeight));
			mySummaryInfo.AddChildValue("ITotalExactWeight", TotalExactWeight);
			writer.WriteElementString("ITotalPaint",  System.Xml.XmlConvert.ToString( TotalPaint));
			mySummaryInfo.AddChildValue("ITotalPaint", TotalPaint);
			writer.WriteElementString("IUnitWeight",  System.Xml.XmlConvert.ToString( UnitWeight));
			mySummaryInfo.AddChildValue("IUnitWeight", UnitWeight);
			writer.WriteElementString("IUnitExactWeight",  System.Xml.XmlConvert.ToString( UnitExactWeight));
			mySummaryInfo.AddChildValue("IUnitExactWeight", UnitExactWeight);
			writer.WriteElementString("IPaint",  System.Xml.XmlConvert.ToString( UnitPaint));
			mySummaryInfo.AddChildValue("IPaint", UnitPaint);
			writer.WriteElementString("IUnitPaint", System.Xml.XmlConvert.ToString(UnitPaint));
			mySummaryInfo.AddChildValue("IUnitPaint", UnitPaint);

			// These multiply by GetMainpartQuantity(), so a zero main part quantity counts as
			// one. They also change the fields in place, so a second call scales them again.
			GlobalWeight *= GetMainpartQuantity();
			GlobalExactWeight *= GetMainpartQuantity();
			GlobalPaint *= GetMainpartQuantity();
			GlobalPrice *= GetMainpartQuantity();
			
			writer.WriteElementString("IGlobalWeight",  System.Xml.XmlConvert.ToString( GlobalWeight));
			mySummaryInfo.AddChildValue("IGlobalWeight", GlobalWeight);
			writer.WriteElementString("IGlobalExactWeight",  System.Xml.XmlConvert.ToString( GlobalExactWeight));
			mySummaryInfo.AddChildValue("IGlobalExactWeight", GlobalExactWeight);
			writer.WriteElementString("IGlobalPaint",  System.Xml.XmlConvert.ToString( GlobalPaint));
			mySummaryInfo.AddChildValue("IGlobalPaint", GlobalPaint);
			// GlobalQuantity is written without main part scaling, unlike the global weights,
			// paint and price above.
			writer.WriteElementString("IGlobalQuantity", GlobalQuantity.ToString());
			mySummaryInfo.AddChildValue("IGlobalQuantity", GlobalQuantity);
			writer.WriteElementString("ICoating",  CoatingName);
			writer.WriteElementString("IAnnotation",  Annotation);
			writer.WriteElementString("IRole",  RoleName);
			writer.WriteElementString("ICommodity",  Commodity);
			writer.WriteElementString("IDenotation",  Denotation);
			writer.WriteElementString("IPrice", Price.ToString());
			mySummaryInfo.AddChildValue("IPrice", Price);
			writer.WriteElementString("ITotalPrice", TotalPrice.ToString());
			mySummaryInfo.AddChildValue("ITotalPrice", TotalPrice);
			writer.WriteElementString("IGlobalPrice", GlobalPrice.ToString());
			mySummaryInfo.AddChildValue("IGlobalPrice", GlobalPrice);
			writer.WriteElementString("ISupplier", Supplier);
			writer.WriteElementString("UpdReqUsedIds",  UpdReqUsedIds);
			writer.WriteElementString("IJointName", JointName);
			
			// Runs after every child value has been added, so the parent receives the complete set
			// for this item.
			ParentInfo.AddValuesFrom(mySummaryInfo);
		}

		//global properties
		public string		Id	= "";
		public string		CompoundId = "";
		/// <summary>
		/// Default "-" is the number of an unnumbered item; AddAllEqualParts treats equal Num
		/// strings as the same part.
		/// </summary>
		public string		Num	= "-";
		public string       ItemClass = "";
		public string		NumP	 = "";
		protected string	NumS = "";
		public	string		NCFile = "";
		/// <summary>
		/// kLast means no object kind is set. With it, none of the type-specific sort keys or bolt
		/// checks match.
		/// </summary>
		public eSteelObjects m_nType = eSteelObjects.kLast;
		public BomMainPart	MainPart;
		/// <summary>
		/// Zero is treated as one by GetMainpartQuantity.
		/// </summary>
		public long			m_mainPartQuantity;
		public long			ExplicitQuantity;
		public long         NumHoles;
		protected long		DStVIndex;
		/// <summary>
		/// Item count from the quantity attribute. AddAllEqualParts adds merged counts to it, and
		/// unstructured WriteXml scales it in place.
		/// </summary>
		public long			Quantity;
		public long			XQuantity;
		public string		MainPartId	 = "";
		public string		MainPartNum	= "-";
		public string		Summary	= "";
		public string		Name	= "";
		public string		DStV	= "";
		protected string	PartId	= "";
		protected string[]	EqualParts;
		
		protected string	Type	= "";
		protected string	MaterialKey	= "";
		public string		MaterialName	= "";
		public string       LevelName	= "";
		protected string	RoleKey	= "";
		public string		RoleName	= "";
		public string		DrawingName	= "";
		protected string	CoatingKey	= "";
		public string		CoatingName	= "";
		public string		Annotation	= "";
		public string		Commodity	= "";
		public string		Denotation	= "";
		public string		Supplier	= "";
        public string strXslAssemblyName = "";

		/// <summary>
		/// Null until BuildLexSortingString runs; then it has one entry per sort key, and entries
		/// may be null.
		/// </summary>
		public string[]		strLexSort;
		public string[]		m_ElementID;
		public string[]		m_PreliminaryNum;
		/// <summary>
		/// After the XML constructor this holds ten entries, one per UserAttribute number, each a
		/// string array or null.
		/// </summary>
		public ArrayList	m_userAttr = new ArrayList();
		public bool			bHideFromOutput;
		/// <summary>
		/// Set on items whose counts were folded into another item by AddAllEqualParts.
		/// </summary>
		public bool			bInVis;
		
		public double		Length;
		/// <summary>
		/// Per single item, equal to UnitWeight after the XML constructor.
		/// </summary>
		public double		TotalWeight;
		public double		TotalExactWeight;
		public double		TotalPaint;
		public double		UnitWeight;
		public double		UnitExactWeight;
		public double		UnitPaint;
		/// <summary>
		/// Unit value times Quantity after construction. Merges add to it, and WriteXml multiplies
		/// it by the main part quantity.
		/// </summary>
		public double		GlobalWeight;
		public double		GlobalExactWeight;
		public double		GlobalPaint;
		public double       GlobalQuantity;
		public double		Price;
		public double		TotalPrice;
		public double		GlobalPrice;
		public string		coatingOutside	= "";
		public string		coatingInside  =  "";

		public long			unitNumberOfBolts;
		public long			totalNumberOfBolts;

		public long			unitNumberOfGratingConnectors;
		public long			totalNumberOfGratingConnectors;

		public string       JointName	= "";
		// static properties
		public static BomSorting	SPSorting;
		public static BomSorting	DSorting;
		public bool m_bQuantityIsUsedAsSPQuantInModel;
		/// <summary>
		/// Always four slots, filled from externalName elements or the DStV fallback; the copy
		/// constructor copies exactly four.
		/// </summary>
		public string[] External = new string[4];
		/// <summary>
		/// Comma-separated ids of this part and its equal parts. Empty after the default
		/// constructor.
		/// </summary>
		public string		UpdReqUsedIds;

	}
}
