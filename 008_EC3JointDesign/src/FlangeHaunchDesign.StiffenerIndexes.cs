/*
 * Works out which gaps between bolt rows (IntermedDistRows) carry a stiffener on the column side,
 * and which gaps are referenced on the end-plate side. getStiffenerIndexes handles the cap plate,
 * three column stiffeners, the intermediate stiffener, the Morris stiffener and the ribs in that
 * order. For each one it sums row gaps until a running distance passes a limit, then writes
 * position, thickness and weld into that gap's row of stiffenerDataCol. A later stiffener
 * overwrites a taken gap only when its position is smaller, so the order of the blocks shapes the
 * result. The method reads m_dTopSecOff and the other geometry fields, which must be set before
 * the call, and it writes m_dDistFromPlTopToMorrisStiff as a side effect.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;

namespace EC3JointDesign
{
	public partial class FlangeHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
	{

		#region Private Methods

		/// <summary>
		/// Both output lists hold each gap index at most once and come back sorted ascending. Row i
		/// of stiffenerDataCol holds, for gap i, the stiffener position measured within that gap,
		/// its thickness and its weld size; rows not listed in indexCol stay zero. The two out
		/// indexes stay -1 when no intermediate or Morris stiffener is placed on the column side.
		/// </summary>
		private void getStiffenerIndexes(EC3JointDesign.FlangeHaunchDesign.JointFillerData fillerData, EC3JointDesign.RectangularBoltPattern BoltPattern, 
										 out ArrayList indexCol, out double[,] stiffenerDataCol, out ArrayList indexEp,
										 out int nMorrisStiffIndex, out int nIntermStiffIndex )
		{
			nMorrisStiffIndex = -1;
			nIntermStiffIndex = -1;

			double dVertDistBetwPlAndMBTopFl = 
				getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, true);
			double dVertDistBetwPlAndMBBottomFl = 
				getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, false);

			indexCol = new ArrayList();
			indexEp=new ArrayList();

			// One row per gap index from 0 to nv; any placement index above nv, for example a
			// large nRibStartFrom, throws IndexOutOfRangeException.
			stiffenerDataCol = new double[BoltPattern.nv+1,3];

			// -----------------------------------------------------------
			//----- Cap plate
			// -----------------------------------------------------------
			if ( fillerData.nCapPlateType != 0 )
			{
				// A positive distance puts the cap plate in gap 0, at a negative position equal to
				// that distance plus half the plate thickness.
				if ( dVertDistBetwPlAndMBTopFl > 0 )
				{
					stiffenerDataCol[0,0] = -dVertDistBetwPlAndMBTopFl - fillerData.dCapPlateThickness/2;
					stiffenerDataCol[0,1] = fillerData.dCapPlateThickness;
					stiffenerDataCol[0,2] = fillerData.dWeldCapPlateFlange;

					indexCol.Add(0);
				}
				else
				{
					// Otherwise the first gap whose cumulative end passes the distance is chosen.
					// For example, gaps {40, 70, 70} and a distance of -100 give 40 < 100, then
					// 110 > 100, so gap 1; if no sum passes it, gap 0 is kept.
					int iCap = 0;
					double dInterDistCap = BoltPattern.IntermedDistRows[0];
					if ( dInterDistCap < -dVertDistBetwPlAndMBTopFl )
					{
						for ( int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++ )
						{
							dInterDistCap += BoltPattern.IntermedDistRows[iRow];
							if ( dInterDistCap > -dVertDistBetwPlAndMBTopFl )
							{
								iCap = iRow;
								break;
							}
						}
					}
					if ( !indexCol.Contains(iCap) )
					{
						stiffenerDataCol[iCap,0] = -dVertDistBetwPlAndMBTopFl - fillerData.dCapPlateThickness/2;
						stiffenerDataCol[iCap,1] = fillerData.dCapPlateThickness;
						stiffenerDataCol[iCap,2] = fillerData.dWeldCapPlateFlange;

						indexCol.Add(iCap);
					}
				}
			}

			// -----------------------------------------------------------
			//----- First column stiffener
			// -----------------------------------------------------------

			if ( fillerData.nColumnStiff1Type!=0 )
			{
				// A negative top offset puts this stiffener into gap 0 without a search.
				if ( m_dTopSecOff<0 )
				{
					double dPos = m_dTopSecOff+fillerData.dColumnStiff1Thickness/2;
					// Justification 1 shifts the centred position by half the thickness and 2 by
					// the full thickness, subtracting here but adding for the second and third
					// stiffeners; any other value keeps it centred.
					switch ( fillerData.nJustification1 )
					{
						case 1:
							dPos-=fillerData.dColumnStiff1Thickness/2;
							break;
						case 2:
							dPos-=1.0 * fillerData.dColumnStiff1Thickness;
							break;
						default:
							break;
					}
					if ( !indexCol.Contains(0) )
					{
						stiffenerDataCol[0,0] = dPos;
						stiffenerDataCol[0,1] = fillerData.dColumnStiff1Thickness;
						stiffenerDataCol[0,2] = fillerData.dWeldStiffFlange;

						indexCol.Add(0);
					}
					else if ( stiffenerDataCol[0,0] > dPos ||  Math.Abs(stiffenerDataCol[0,0]) > dPos)
					{
						// On an occupied gap 0 the smaller position wins; the absolute-value test
						// also lets this stiffener replace a negative cap-plate position whose
						// magnitude exceeds dPos.
						stiffenerDataCol[0,0] = dPos;
						stiffenerDataCol[0,1] = fillerData.dColumnStiff1Thickness;
						stiffenerDataCol[0,2] = fillerData.dWeldStiffFlange;
					}
				}
				else
				{
					int index1 = 0;
					double dInterDist1 = BoltPattern.IntermedDistRows[0];
					if ( dInterDist1 < m_dTopSecOff )
					{
						for ( int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++ )
						{
							dInterDist1 += BoltPattern.IntermedDistRows[iRow];
							if ( dInterDist1 > m_dTopSecOff )
							{
								// Taking the last gap back off leaves dInterDist1 as the distance
								// to the start of gap index1 rather than its end.
								dInterDist1 -= BoltPattern.IntermedDistRows[(int)iRow];
								index1 = iRow;
								break;
							}
						}
					}
					// Offset into the gap plus half the thickness. Gaps {40, 70, 70}, m_dTopSecOff
					// 100 and thickness 10 give index1 1 and start 40, so dPos1 = 100 - 40 + 5 =
					// 65, then 60 for justification 1 or 55 for 2. If no sum passes the offset,
					// index1 stays 0 while dInterDist1 is the sum of all gaps.
					double dPos1 = m_dTopSecOff - dInterDist1 + fillerData.dColumnStiff1Thickness / 2; 
					switch ( fillerData.nJustification1 )
					{
						case 1:
							dPos1-=fillerData.dColumnStiff1Thickness/2;
							break;
						case 2:
							dPos1-=1.0 * fillerData.dColumnStiff1Thickness;
							break;
						default:
							break;
					}
					if ( !indexCol.Contains(index1) )
					{
						stiffenerDataCol[index1, 0] = dPos1;
						stiffenerDataCol[index1, 1] = fillerData.dColumnStiff1Thickness;
						stiffenerDataCol[index1, 2] = fillerData.dWeldStiffFlange;

						indexCol.Add(index1);
					}
					else if ( stiffenerDataCol[index1,0] > dPos1 )
					{
						// Where the gap is already taken, the entry with the smaller position is
						// kept.
						stiffenerDataCol[index1,0] = dPos1;
						stiffenerDataCol[index1,1] = fillerData.dColumnStiff1Thickness;
						stiffenerDataCol[index1,2] = fillerData.dWeldStiffFlange;
					}
				}
			}
	
			// -----------------------------------------------------------
			//----- Second column stiffener
			// -----------------------------------------------------------


			if ( fillerData.nColumnStiff2Type!=0 && fillerData.nColumnStiffeningType==0 )
			{
				int index2 = 0;
				// Considered only when nColumnStiffeningType is 0; the limit is the secondary beam
				// height plus top offset less this stiffener's own thickness, and the gap search
				// matches the first stiffener's.
				double dLimit2 = m_dSecBeamHeight+m_dTopSecOff - fillerData.dColumnStiff2Thickness;
				double dInterDist2 = BoltPattern.IntermedDistRows[0];
				if(dInterDist2 < dLimit2)
				{
					for(int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
					{
						dInterDist2 += BoltPattern.IntermedDistRows[(int)iRow];
						if(dInterDist2 > dLimit2){
							dInterDist2 -= BoltPattern.IntermedDistRows[(int)iRow];
							index2 = iRow;
							break;
						}
					}
				}
				// For example, a limit of 300 falling in a gap that starts at 250, with thickness
				// 10, gives 300 - 250 + 5 = 55 before justification.
				double dPos2 = dLimit2 - dInterDist2 + fillerData.dColumnStiff2Thickness / 2; 
				switch ( fillerData.nJustification2 )
				{
					case 1:
						dPos2+=fillerData.dColumnStiff2Thickness/2;
						break;
					case 2:
						dPos2+=1.0 * fillerData.dColumnStiff2Thickness;
						break;
					default:
						break;
				}
				if ( !indexCol.Contains(index2) )
				{
					stiffenerDataCol[index2,0] = dPos2;
					stiffenerDataCol[index2,1] = fillerData.dColumnStiff2Thickness;
					stiffenerDataCol[index2,2] = fillerData.dWeldStiffFlange;

							indexCol.Add(index2);
				}
				else if ( stiffenerDataCol[index2,0] > dPos2 )
				{
					stiffenerDataCol[index2,0] = dPos2;
					stiffenerDataCol[index2,1] = fillerData.dColumnStiff2Thickness;
					stiffenerDataCol[index2,2] = fillerData.dWeldStiffFlange;

				}
			}
	
			// -----------------------------------------------------------
			//----- Third column stiffener
			// -----------------------------------------------------------

			if ( fillerData.nColumnStiff3Type!=0 )
			{
				int index3 = 0;
				// The limit also adds m_dHaunchHeight, so this stiffener is found further along
				// the pattern than the second one.
				double dLimit3 = m_dSecBeamHeight + m_dTopSecOff + m_dHaunchHeight - fillerData.dColumnStiff3Thickness;
				double dInterDist3 = BoltPattern.IntermedDistRows[0];
				if(dInterDist3 < dLimit3)
				{
					for(int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
					{
						dInterDist3 += BoltPattern.IntermedDistRows[(int)iRow];
						if(dInterDist3 > dLimit3)
						{
							dInterDist3 -= BoltPattern.IntermedDistRows[(int)iRow];
							index3 = iRow;
							break;
						}
					}
				}
				double dPos3 = dLimit3 - dInterDist3 + fillerData.dColumnStiff3Thickness / 2; 
				switch ( fillerData.nJustification3 )
				{
					case 1:
						dPos3+=fillerData.dColumnStiff3Thickness/2;
						break;
					case 2:
						dPos3+=1.0 * fillerData.dColumnStiff3Thickness;
						break;
					default:
						break;
				}
				if ( !indexCol.Contains(index3) )
				{
					stiffenerDataCol[index3,0] = dPos3;
					stiffenerDataCol[index3,1] = fillerData.dColumnStiff3Thickness;
					stiffenerDataCol[index3,2] = fillerData.dWeldStiffFlange;

					indexCol.Add(index3);
				}
				else if ( stiffenerDataCol[index3,0] > dPos3 )
				{
					stiffenerDataCol[index3,0] = dPos3;
					stiffenerDataCol[index3,1] = fillerData.dColumnStiff3Thickness;
					stiffenerDataCol[index3,2] = fillerData.dWeldStiffFlange;
				}
			}

			// -----------------------------------------------------------
			//----- Intermediate stiffener
			// -----------------------------------------------------------

			if ( fillerData.nS2Present == 1)
			{
				int indexS2 = 0;
				// The intermediate stiffener's distance is counted from the top offset, so
				// m_dTopSecOff is added before the search.
				double dLimitS2 = fillerData.dS2TopDistance + m_dTopSecOff;

				double dInterDistS2 = BoltPattern.IntermedDistRows[0];
				if(dInterDistS2 < dLimitS2)
				{
					for(int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
					{
						dInterDistS2 += BoltPattern.IntermedDistRows[(int)iRow];
						if(dInterDistS2 > dLimitS2)
						{
							dInterDistS2 -= BoltPattern.IntermedDistRows[(int)iRow];
							indexS2 = iRow;
							break;
						}
					}
				}
				// nS2Side 0 places it only on the column side, 1 only on the end-plate side, and
				// any other value on both.
				if ( fillerData.nS2Side!=1 )
				{
					if ( !indexCol.Contains(indexS2) )
					{
						stiffenerDataCol[indexS2,0] = dLimitS2 - dInterDistS2 + fillerData.dS2Thickness / 2; 
						stiffenerDataCol[indexS2,1] = fillerData.dS2Thickness;
						stiffenerDataCol[indexS2,2] = fillerData.dWeldStiffFlange;

						indexCol.Add(indexS2);
					}
					else if ( stiffenerDataCol[indexS2,0] > dLimitS2 - dInterDistS2 + fillerData.dS2Thickness / 2 )
					{
						stiffenerDataCol[indexS2,0] = dLimitS2 - dInterDistS2 + fillerData.dS2Thickness / 2; 
						stiffenerDataCol[indexS2,1] = fillerData.dS2Thickness;
						stiffenerDataCol[indexS2,2] = fillerData.dWeldStiffFlange;
					}
					// Set whenever the stiffener is on the column side, even if an earlier
					// stiffener kept that gap's data.
					nIntermStiffIndex = Convert.ToInt32(indexS2);
				}
				if ( fillerData.nS2Side!=0 )
				{
					// indexEp is still empty at this point, so no duplicate check is made.
					indexEp.Add(indexS2);
				}
			}
			// -----------------------------------------------------------
			//----- Morris stiffener
			// -----------------------------------------------------------

			m_dDistFromPlTopToMorrisStiff = 0;

			// m_dDistFromPlTopToMorrisStiff has just been reset, so it stays 0 unless this block
			// runs; it needs stiffening type 1 and a non-zero Morris thickness.
			if ( fillerData.nColumnStiffeningType == 1 && !Utils.Equals(fillerData.dMorrisThickness, 0) )
			{
				int numInnerBolts = getNumberOfOuterBolts(BoltPattern, true, false);
				int numOuterBolts = getNumberOfOuterBolts(BoltPattern, false, false);
				int indexOfMorrisStiff = 0;

				// With numInnerBolts 0, the requested nMorrisStartFrom is capped at nv minus
				// numOuterBolts and the stiffener is centred in that gap.
				if ( numInnerBolts == 0 )
				{
					if ( fillerData.nMorrisStartFrom > BoltPattern.nv - numOuterBolts )
						indexOfMorrisStiff = BoltPattern.nv - numOuterBolts;
					else
						indexOfMorrisStiff = fillerData.nMorrisStartFrom;

					if ( !indexCol.Contains(indexOfMorrisStiff) )
					{
						stiffenerDataCol[indexOfMorrisStiff,0] = BoltPattern.IntermedDistRows[(int)indexOfMorrisStiff]/2;
						stiffenerDataCol[indexOfMorrisStiff,1] = fillerData.dMorrisThickness;
						stiffenerDataCol[indexOfMorrisStiff,2] = fillerData.dWeldStiffFlange;

						indexCol.Add(indexOfMorrisStiff);
					}
					else if ( stiffenerDataCol[indexOfMorrisStiff,0] > 
						BoltPattern.IntermedDistRows[(int)indexOfMorrisStiff]/2 )
					{
						stiffenerDataCol[indexOfMorrisStiff,0] = 
							BoltPattern.IntermedDistRows[(int)indexOfMorrisStiff]/2;
						stiffenerDataCol[indexOfMorrisStiff,1] = fillerData.dMorrisThickness;
						stiffenerDataCol[indexOfMorrisStiff,2] = fillerData.dWeldStiffFlange;
					}
					// Distance from the plate top is the gaps before the index plus half the
					// chosen gap. For example, gaps {40, 70, 70} and index 2 give 40 + 70 + 35 =
					// 145, before half the Morris thickness is added at the end.
					for ( int iRow = 0; iRow < indexOfMorrisStiff; ++iRow )
					{
						m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[iRow];
					}
					m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[(int)indexOfMorrisStiff]/2;
					nMorrisStiffIndex = Convert.ToInt32(indexOfMorrisStiff);
				}
				else if ( fillerData.nMorrisStartFrom == 0 )
				{
					// With nMorrisStartFrom 0 the stiffener follows the top offset. When
					// m_dTopSecOff is not positive nothing is stored and nMorrisStiffIndex stays
					// -1, yet the distance still receives half the thickness.
					if ( m_dTopSecOff>0 )
					{
						double dSumOfIntermDis = BoltPattern.IntermedDistRows[0];
						double tempIntermDist = dSumOfIntermDis;
						if(dSumOfIntermDis < m_dTopSecOff)
						{
							for(int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
							{
								dSumOfIntermDis += BoltPattern.IntermedDistRows[(int)iRow];
								if(dSumOfIntermDis > m_dTopSecOff){
									dSumOfIntermDis -= BoltPattern.IntermedDistRows[(int)iRow];
									tempIntermDist = BoltPattern.IntermedDistRows[(int)iRow];
									indexOfMorrisStiff = iRow;
									break;
								}
							}
						}

						if ( !indexCol.Contains(indexOfMorrisStiff) )
						{
							// The stored position is the length of the gap remaining past the
							// offset. Gaps {40, 70, 70} and m_dTopSecOff 100 give gap 1 starting
							// at 40, so 70 - (100 - 40) = 10.
							stiffenerDataCol[indexOfMorrisStiff,0] = 
								tempIntermDist-(m_dTopSecOff-dSumOfIntermDis);
							stiffenerDataCol[indexOfMorrisStiff,1] = 
								fillerData.dMorrisThickness;
							stiffenerDataCol[indexOfMorrisStiff,2] = 
								fillerData.dWeldStiffFlange;

							indexCol.Add(indexOfMorrisStiff);
						}
						else
						{
							// The extra index-0 test lets the Morris stiffener replace a negative
							// cap-plate position whose magnitude is larger.
							if ( stiffenerDataCol[indexOfMorrisStiff,0] >
								tempIntermDist-(m_dTopSecOff-dSumOfIntermDis)
								||
								(indexOfMorrisStiff==0 && Math.Abs(stiffenerDataCol[indexOfMorrisStiff,0]) >
								tempIntermDist-(m_dTopSecOff-dSumOfIntermDis)) )
							{
								stiffenerDataCol[indexOfMorrisStiff,0] = 
									tempIntermDist-(m_dTopSecOff-dSumOfIntermDis);
								stiffenerDataCol[indexOfMorrisStiff,1] = 
									fillerData.dMorrisThickness;
								stiffenerDataCol[indexOfMorrisStiff,2] = 
									fillerData.dWeldStiffFlange;
							}
						}
						// The distance field still uses the gap midpoint rather than the stored
						// position: in the example above, 40 + 35 = 75.
						for ( int iRow = 0; iRow < indexOfMorrisStiff; ++iRow )
						{
							m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[iRow];
						}
						m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[(int)indexOfMorrisStiff]/2;
						nMorrisStiffIndex = Convert.ToInt32(indexOfMorrisStiff);
					}
				}
				else
				{
					// The requested start is clamped between the first gap whose midpoint passes
					// m_dTopSecOff and nv less both bolt counts; if the lower bound exceeds the
					// upper, the lower wins because it is tested first.
					int firstPossibleEntry = 1;
					int lastPossibleEntry = BoltPattern.nv - numInnerBolts - numOuterBolts;
					double dSumOfIntermDis = BoltPattern.IntermedDistRows[0];
					if( dSumOfIntermDis < m_dTopSecOff )
					{
						for(int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
						{
							// Adding half a gap, testing, then adding the other half compares each
							// gap's midpoint with the offset. Gaps {40, 70, 70} with offset 80
							// give 75, then 110 and 145, so firstPossibleEntry is 2; if gap 0
							// alone reaches the offset it stays 1.
							dSumOfIntermDis += BoltPattern.IntermedDistRows[(int)iRow]/2;
							if( dSumOfIntermDis > m_dTopSecOff)
							{
								firstPossibleEntry = iRow;
								break;
							}
							dSumOfIntermDis += BoltPattern.IntermedDistRows[(int)iRow]/2;
						}
					}
					if ( fillerData.nMorrisStartFrom < firstPossibleEntry )
					{
						indexOfMorrisStiff = firstPossibleEntry;
					}
					else if ( fillerData.nMorrisStartFrom > lastPossibleEntry )
					{
						indexOfMorrisStiff = lastPossibleEntry;
					}
					else
					{
						indexOfMorrisStiff = fillerData.nMorrisStartFrom;
					}
					
					if ( !indexCol.Contains(indexOfMorrisStiff) )
					{
						stiffenerDataCol[indexOfMorrisStiff,0] = BoltPattern.IntermedDistRows[indexOfMorrisStiff]/2;
						stiffenerDataCol[indexOfMorrisStiff,1] = fillerData.dMorrisThickness;
						stiffenerDataCol[indexOfMorrisStiff,2] = fillerData.dWeldStiffFlange;

						indexCol.Add(indexOfMorrisStiff);
					}
					else if ( stiffenerDataCol[indexOfMorrisStiff,0] > 
						BoltPattern.IntermedDistRows[indexOfMorrisStiff]/2 )
					{
						stiffenerDataCol[indexOfMorrisStiff,0] = 
							BoltPattern.IntermedDistRows[indexOfMorrisStiff]/2;
						stiffenerDataCol[indexOfMorrisStiff,1] = fillerData.dMorrisThickness;
						stiffenerDataCol[indexOfMorrisStiff,2] = fillerData.dWeldStiffFlange;
					}
					for ( int iRow = 0; iRow < indexOfMorrisStiff; ++iRow )
					{
						m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[iRow];
					}
					m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[(int)indexOfMorrisStiff]/2;
					nMorrisStiffIndex = Convert.ToInt32(indexOfMorrisStiff);
				}
				// Half the Morris thickness is added in every Morris branch, including the one
				// that stores nothing.
				m_dDistFromPlTopToMorrisStiff += fillerData.dMorrisThickness / 2;
			}
			// -----------------------------------------------------------
			//----- Rib stiffener
			// -----------------------------------------------------------

			if ( fillerData.nCreateRib == 1 && !Utils.Equals(fillerData.dRibThickness, 0) 
				&& fillerData.nColumnStiffeningType == 1 )
			{

				// Ribs fill gap nRibStartFrom and the following nRibNumber - 1 gaps at their
				// midpoints, and only where a gap is still free; unlike the other stiffeners they
				// never replace existing data.
				if ( !indexCol.Contains(Convert.ToInt32(fillerData.nRibStartFrom)) )
				{
					stiffenerDataCol[Convert.ToInt32(fillerData.nRibStartFrom),0] = 
						BoltPattern.IntermedDistRows[Convert.ToInt32(fillerData.nRibStartFrom)]/2;
					stiffenerDataCol[Convert.ToInt32(fillerData.nRibStartFrom),1] = 
						fillerData.dRibThickness;
					stiffenerDataCol[Convert.ToInt32(fillerData.nRibStartFrom),2] = 
						fillerData.dWeldStiffFlange;
					indexCol.Add(Convert.ToInt32(fillerData.nRibStartFrom));
				}
				for ( int iRow = 1; iRow < fillerData.nRibNumber; ++iRow )
				{
					if ( !indexCol.Contains(Convert.ToInt32(fillerData.nRibStartFrom+iRow)) )
					{
						stiffenerDataCol[Convert.ToInt32(fillerData.nRibStartFrom+iRow),0] = 
							BoltPattern.IntermedDistRows[Convert.ToInt32(fillerData.nRibStartFrom+iRow)]/2;
						stiffenerDataCol[Convert.ToInt32(fillerData.nRibStartFrom+iRow),1] = 
							fillerData.dRibThickness;
						stiffenerDataCol[Convert.ToInt32(fillerData.nRibStartFrom+iRow),2] = 
							fillerData.dWeldStiffFlange;
						indexCol.Add(Convert.ToInt32(fillerData.nRibStartFrom+iRow));
					}
				}
			}

			// ----------------------------------------------
			// End plates shall always been referenced
			// ----------------------------------------------

			if ( m_dTopSecOff < 0 )
			{
				// A negative top offset always references gap 0 on the end plate.
				if ( !indexEp.Contains(0) )
				{
					indexEp.Add(0);
				}
			}
			else
			{
				// Here only the index of the gap whose cumulative end passes the limit is needed,
				// so no start distance is kept.
				int index = 0;
				double dLimit = m_dTopSecOff;
				double dInterDist = BoltPattern.IntermedDistRows[0];
				if(dInterDist < dLimit)
				{
					for(int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
					{
						dInterDist += BoltPattern.IntermedDistRows[(int)iRow];
						if(dInterDist > dLimit)
						{
							index = iRow;
							break;
						}
					}
				}

				if ( !indexEp.Contains(index) )
				{
					indexEp.Add(index);
				}
			}
			
			// First column stiffener
			{
			int index1 = 0;
			// References the gap containing the secondary beam height plus top offset less its
			// flange thickness.
			double dLimit1 = m_dSecBeamHeight+m_dTopSecOff - m_dSecBeamFlangeThick;
			double dInterDist1 = BoltPattern.IntermedDistRows[0];
			if(dInterDist1 < dLimit1)
			{
				for(int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
				{
					dInterDist1 += BoltPattern.IntermedDistRows[(int)iRow];
					if(dInterDist1 > dLimit1)
					{
						index1 = iRow;
						break;
					}
				}
			}
			if ( !indexEp.Contains(index1) )
			{
				indexEp.Add(index1);
			}
			}
	
			// Third column stiffener
			{
			int index3 = 0;
			// References the gap containing the haunch limit, which is height plus offset plus
			// haunch height, less half m_dHaunchFlange.
			double dLimit3 = m_dSecBeamHeight + m_dTopSecOff + m_dHaunchHeight-m_dHaunchFlange/2;
			double dInterDist3 = BoltPattern.IntermedDistRows[0];
			if(dInterDist3 < dLimit3)
			{
				for(int iRow = 1; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
				{
					dInterDist3 += BoltPattern.IntermedDistRows[(int)iRow];
					if(dInterDist3 > dLimit3)
					{
						index3 = iRow;
						break;
					}
				}
			}
			if ( !indexEp.Contains(index3) )
			{
				indexEp.Add(index3);
			}
			}

			// Sorting puts both lists in ascending gap order whatever order the stiffeners were
			// added in.
			indexEp.Sort();
			indexCol.Sort();
		}
		#endregion

	}
}
