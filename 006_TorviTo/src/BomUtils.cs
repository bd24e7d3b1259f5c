/*
 * Collects static helpers used across the report code: natural-order string and numeric
 * comparators, a multi-column row comparator built on them, in-place quicksorts for several item
 * types, temp-file path builders, and small string and bit tests. The comparators share one
 * convention: 1 means the first argument belongs before the second in the requested direction, -1
 * means after, and 0 is a tie. Each quicksort partitions around its middle element and moves
 * elements for which the comparator returns 1 to the left, so that sign convention directly fixes
 * the output order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ASTDotNetUI;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Globalization;

namespace TorviTo
{
    internal static class BomUtils
    {
        #region common functions
        public static bool AutomaticTests;

        // this value will be used to hold the original culture to 
        //show the numbers in the current regional settings
        public static System.Globalization.NumberFormatInfo m_OriginalNumberFormat;

        /// <summary>
        /// The collection's string indexer returns null when no attribute has that exact name; the
        /// callers in BomUnits test for that null.
        /// </summary>
        public static XmlAttribute FindAttributeByName(XmlAttributeCollection listNodes, string nodeName)
        {
            return listNodes[nodeName];
        }

        //Utility function that compares a double value with another
        public static int isLower(double d1, double d2, bool bSortUp)
        {
            // Starts from 1, which means d1 < d2 when sorting up; d1 > d2 gives -1 and equality
            // gives 0, and the whole result is negated when bSortUp is false. For example, 2.0 and
            // 5.0 give 1 with bSortUp true and -1 with false. double.Equals treats two NaN values
            // as equal, while a NaN against any other value falls through to 1.
            int nReturn;
            nReturn = 1;
            if (d1.Equals(d2))
            {
                nReturn = 0;
            }
            else if (d1 > d2)
            {
                nReturn = -1;
            }
            if (!bSortUp)
            {
                nReturn = -nReturn;
            }
            return nReturn;
        }

        //Utility function that compares a string with another
        public static int isLower(string s1, string s2, bool bSortUp)
        {
            // These checks and the lone "-" checks below return before bSortUp is applied, so in
            // either direction an empty or null string is placed after any non-empty one, and a
            // lone "-" after any other non-empty string.
            if((s1 == null || s1 == "") && (s2 == null || s2 == ""))
                return 0;
            if(s1 == null || s1 =="")
                return -1;
            if(s2 == null || s2 =="")
                return 1;

            if (s1 == s2) return 0;

            int s1Len = s1.Length;
            int s2Len = s2.Length;
       
            int j = 0;
            int i = 0;

            //handle the only '-' case
            if (1 == s1Len && s1 == "-")
                return -1;

            if (1 == s2Len && s2 == "-")
                return 1;

            // Each pass cuts one run from each string, where a run is a maximal stretch of all
            // digits or all non-digits; j walks s1 and i walks s2. Two digit runs compare as long
            // numbers, so "A2" sorts before "A10" when their leading runs tie; any other pair
            // compares as text with the culture-sensitive CompareTo. The first pair that differs
            // decides the result.
            do
            {
                char char1 = s1[j];
                char char2 = s2[i];

                char[] buf1 = new char[s1Len];
                int bufIndex1 = 0;
                char[] buf2 = new char[s2Len];
                int bufIndex2 = 0;

                // The first character of a run is always taken, and further characters join while
                // their digit status matches buf1[0]. Reaching the end of s1 stops the run with j
                // at s1Len, which also ends the outer loop.
                do
                {
                    buf1[bufIndex1++] = char1;
                    j++;

                    if (j >= s1Len) 
                        break;

                    char1 = s1[j];

                } while (char.IsDigit(char1) == char.IsDigit(buf1[0]));

                do
                {
                    buf2[bufIndex2++] = char2;
                    i++;

                    if (i >= s2Len)
                        break;

                    char2 = s2[i];

                } while (char.IsDigit(char2) == char.IsDigit(buf2[0]));

                string stri = new string(buf1);
                string strj = new string(buf2);

                int cmpRes;

                if (char.IsDigit(buf1[0]) && char.IsDigit(buf2[0]))
                {
                    long numi = 0;
                    long numj = 0;

                    // A run whose text does not parse, for example one too long for a long, is
                    // left at 0 by TryParse and compares as 0.
                    long.TryParse(stri, out numi);
                    long.TryParse(strj, out numj);

                    cmpRes = numi.CompareTo(numj);
                }
                else
                {
                    cmpRes = stri.CompareTo(strj);
                }

                if (cmpRes != 0)
                    return bSortUp ? -cmpRes : cmpRes;

            } while (j < s1Len && i < s2Len);

            // Reached when all compared runs are equal; the shorter string wins. For "A1" and
            // "A1B" with bSortUp true, this returns the sign of 3 - 2, which is 1.
            return bSortUp ? Math.Sign(s2Len - s1Len) : Math.Sign(s1Len - s2Len);
        }
        //Utility function that compares BomItem with another, depending on the weight of all strings of each string array
        public static int BomItemIsLower(string[] s1, string[] s2, BomSorting sorting)
        {
            // Compares two rows cell by cell, using the sort type that sorting.SortType gives for
            // each column, so SortType needs an entry for every column that both rows have. A null
            // row or an empty cell on the s1 side gives -1 and on the s2 side gives 1 before the
            // final kDown flip, so with kUp they go last and with kDown they go first. The first
            // cell pair that is not a tie decides the result.
            int nReturn;
            nReturn = 1;

            if (s1 == null && s2 == null)
            {
                nReturn = 0;
            }
            else if (s1 == null)
            {
                nReturn = -1;
            }
            else if (s2 == null)
            {
                nReturn = 1;
            }
            else
            {
                int nMinLegth, nMaxLength;
                int i;
                nMaxLength = s1.Length;
                nMinLegth = s2.Length;
                nMinLegth = (s2.Length < s1.Length) ? s2.Length : s1.Length;
                nReturn = 0;

                if (s1.Length != s2.Length)
                {
                    if (s1.Length < s2.Length)
                    {
                        nReturn = 1;
                    }
                    else
                    {
                        nReturn = -1;
                    }
                }

                for (i = 0; i < nMinLegth; i++)
                {
                    if ((!string.IsNullOrEmpty(s2[i])) && (!string.IsNullOrEmpty(s1[i])))
                    {
                        switch (sorting.SortType[i])
                        {
                            case eSortType.kAlphaNumeric:
                                {
                                    // For kDown, isLower is called with bSortUp false, the line
                                    // below negates its result, and the final flip negates it
                                    // again. The net effect is that kUp gives 1 when s1 is lower
                                    // and kDown gives 1 when s1 is higher.
                                    nReturn = isLower(s1[i], s2[i], (sorting.direction == eSortingDirection.kUp));
                                    if (sorting.direction == eSortingDirection.kDown)
                                        nReturn = -nReturn;
                                    break;
                                }
                            case eSortType.kNumericOnly:
                                {
                                    double dAlpha = 0, dBeta = 0;
                                    
                                    // double.TryParse uses the current culture and leaves 0 for
                                    // text it cannot parse, so such cells compare as 0.
                                    double.TryParse(s1[i], out dAlpha);
                                    double.TryParse(s2[i], out dBeta);

                                    nReturn = isLower(dAlpha, dBeta, (sorting.direction == eSortingDirection.kUp));

                                    if (sorting.direction == eSortingDirection.kDown)
                                        nReturn = -nReturn;
                                    break;
                                }
                            default:
                                {
                                    // Other sort types use the culture-sensitive CompareTo, mapped
                                    // to 1 when s1 is smaller and -1 when it is larger.
                                    int cmpRes = s1[i].CompareTo(s2[i]);
                                    if (cmpRes > 0) nReturn = -1;
                                    else if (cmpRes < 0) nReturn = 1;
                                    else nReturn = 0;

                                    break;
                                }
                        }
                    }
                    else if (string.IsNullOrEmpty(s1[i]) && string.IsNullOrEmpty(s2[i]))
                    {
                        nReturn = 0;
                    }
                    else if (string.IsNullOrEmpty(s1[i]))
                    {
                        nReturn = -1;
                    }
                    else 
                    {
                        nReturn = 1;
                    }
                    if (nReturn != 0)
                    {
                        break;
                    }
                }
                
            }
            if (sorting.direction == eSortingDirection.kDown)
            {
                nReturn = -nReturn;
            }
            return nReturn;
        }

        //quicksort algorithm to sort a BomLogicGroupDetailDrawing list
        public static void QSortBomLogicGroupDetailDrawings(ArrayList srcArray, int startPos, int endPos, bool bUseSPSorting)
        {
            // Sorts srcArray in place between startPos and endPos, both inclusive, so a whole list
            // is sorted with 0 and Count - 1. The pivot is the middle element's key array, fetched
            // before any swap, so moving that element does not change the pivot. bUseSPSorting
            // true selects BomItem.SPSorting and false selects DSorting.
            int i, j;
            i = startPos;
            j = endPos;
            if (i >= j)
            {
                return;
            }
            string[] x;
            x = ((BomLogicGroupDetailDrawing)srcArray[(startPos + endPos) / 2]).DetailDrawing.strLexSort;

            //sorting type to use
            BomSorting sortType = BomItem.SPSorting;
            if (!bUseSPSorting)
            {
                sortType = BomItem.DSorting;
            }

            do
            {
                while (BomItemIsLower(((BomLogicGroupDetailDrawing)srcArray[i]).DetailDrawing.strLexSort, x, sortType) == 1)
                {
                    i++;
                }
                while (BomItemIsLower(((BomLogicGroupDetailDrawing)srcArray[j]).DetailDrawing.strLexSort, x, sortType) == -1)
                {
                    j--;
                }
                if (i <= j)
                {
                    BomLogicGroupDetailDrawing tempItem;
                    tempItem = ((BomLogicGroupDetailDrawing)(srcArray[i]));
                    srcArray[i] = srcArray[j];
                    srcArray[j] = tempItem;
                    i++;
                    j--;
                }
            } while (i <= j);
            // After partitioning, j < i, and each side is recursed into only when it holds two or
            // more elements; unbalanced partitions deepen the recursion.
            if (startPos < j)
            {
                QSortBomLogicGroupDetailDrawings(srcArray, startPos, j, bUseSPSorting);
            }
            if (i < endPos)
            {
                QSortBomLogicGroupDetailDrawings(srcArray, i, endPos, bUseSPSorting);
            }
        }

        public static void QSortBomLogicItems(ArrayList srcArray, int startPos, int endPos)
        {
            // Same partition scheme as above, always ordered by BomItem.SPSorting on each item's
            // m_myItem keys.
            int i, j;
            i = startPos;
            j = endPos;
            if (i >= j)
            {
                return;
            }
            string[] x;
            x = ((BomLogicItem)srcArray[(startPos + endPos) / 2]).m_myItem.strLexSort;
            do
            {
                while (BomItemIsLower(((BomLogicItem)srcArray[i]).m_myItem.strLexSort, x, BomItem.SPSorting) == 1)
                {
                    i++;
                }
                while (BomItemIsLower(((BomLogicItem)srcArray[j]).m_myItem.strLexSort, x, BomItem.SPSorting) == -1)
                {
                    j--;
                }
                if (i <= j)
                {
                    BomLogicItem tempItem;
                    tempItem = ((BomLogicItem)(srcArray[i]));
                    srcArray[i] = srcArray[j];
                    srcArray[j] = tempItem;
                    i++;
                    j--;
                }
            } while (i <= j);
            if (startPos < j)
            {
                QSortBomLogicItems(srcArray, startPos, j);
            }
            if (i < endPos)
            {
                QSortBomLogicItems(srcArray, i, endPos);
            }
        }

        //quicksort algorithm to sort a BomItem array
        public static void QSortBomItems(BomItem[] srcArray, int startPos, int endPos, ref BomItem swapItem, bool bUseDSorting)
        {
            // The flag here works the other way from QSortBomLogicGroupDetailDrawings: true
            // selects DSorting. swapItem is only scratch space for swaps; after return it holds
            // the element swapped last, or its old value if nothing was swapped.
            int i, j;
            i = startPos;
            j = endPos;
            if (i >= j)
            {
                return;
            }
            string[] x;
            x = srcArray[(startPos + endPos) / 2].strLexSort;

            //sorting type to use
            BomSorting sortType = BomItem.SPSorting;
            if (bUseDSorting)
            {
                sortType = BomItem.DSorting;
            }

            do
            {
                while (BomItemIsLower(srcArray[i].strLexSort, x, sortType) == 1)
                {
                    i++;
                }
                while (BomItemIsLower(srcArray[j].strLexSort, x, sortType) == -1)
                {
                    j--;
                }
                if (i <= j)
                {
                    swapItem = srcArray[i];
                    srcArray[i] = srcArray[j];
                    srcArray[j] = swapItem;
                    i++;
                    j--;
                }
            } while (i <= j);
            if (startPos < j)
            {
                QSortBomItems(srcArray, startPos, j, ref swapItem, bUseDSorting);
            }
            if (i < endPos)
            {
                QSortBomItems(srcArray, i, endPos, ref swapItem, bUseDSorting);
            }
        }
        //quicksort algorithm to sort a BomAssembly array
        public static void QSortAssemblies(BomAssembly[] srcArray, int startPos, int endPos, ref BomAssembly swapItem)
        {
            // Orders assemblies by Name with isLower sorting up, so names follow the digit-aware
            // natural order and empty names end up last.
            int i, j;
            i = startPos;
            j = endPos;
            if (i >= j)
            {
                return;
            }
            string x;
            x = srcArray[(startPos + endPos) / 2].Name;
            do
            {
                while (isLower(srcArray[i].Name, x, true) == 1)
                {
                    i++;
                }
                while (isLower(srcArray[j].Name, x, true) == -1)
                {
                    j--;
                }
                if (i <= j)
                {
                    swapItem = srcArray[i];
                    srcArray[i] = srcArray[j];
                    srcArray[j] = swapItem;
                    i++;
                    j--;
                }
            } while (i <= j);
            if (startPos < j)
            {
                QSortAssemblies(srcArray, startPos, j, ref swapItem);
            }
            if (i < endPos)
            {
                QSortAssemblies(srcArray, i, endPos, ref swapItem);
            }
        }
        //quicksort algorithm to sort a BomMainPart array
        public static void QSortMainParts(BomMainPart[] srcArray, int startPos, int endPos, ref BomMainPart swapItem)
        {
            // Uses each main part's m_strMPLexSort keys under BomMainPart.MPSorting.
            int i, j;
            i = startPos;
            j = endPos;
            if (i >= j)
            {
                return;
            }
            string[] x;
            x = srcArray[(startPos + endPos) / 2].m_strMPLexSort;
            do
            {
                while (BomItemIsLower(srcArray[i].m_strMPLexSort, x, BomMainPart.MPSorting) == 1)
                {
                    i++;
                }
                while (BomItemIsLower(srcArray[j].m_strMPLexSort, x, BomMainPart.MPSorting) == -1)
                {
                    j--;
                }
                if (i <= j)
                {
                    swapItem = srcArray[i];
                    srcArray[i] = srcArray[j];
                    srcArray[j] = swapItem;
                    i++;
                    j--;
                }
            } while (i <= j);
            if (startPos < j)
            {
                QSortMainParts(srcArray, startPos, j, ref swapItem);
            }
            if (i < endPos)
            {
                QSortMainParts(srcArray, i, endPos, ref swapItem);
            }
        }

        public static string GetProcessXMLFullPath()
        {
            // Exactly four characters are cut from the end of the configured name, whatever its
            // extension, before the process id and .xml are appended. For example, Data.xml and
            // process 1234 give Data1234.xml in the temp folder, so processes running at the same
            // time use separate files.
            string sSource = Path.GetTempPath() + TorviTo.Properties.Settings.Default.XmlDataSource;
            sSource = sSource.Remove(sSource.Length - 4);
            sSource = sSource + Process.GetCurrentProcess().Id.ToString() + ".xml";

            return sSource;
        }

        public static string GetGrWmfTempFullPath(int nIndex)
        {
            // Example: process 1234 and nIndex 2 give grWmfTemp_1234_2.wmf in the temp folder; the
            // index keeps several files of one process apart.
            string tempFile = Path.GetTempPath() + "grWmfTemp_" + Process.GetCurrentProcess().Id.ToString() + "_" + nIndex.ToString() + ".wmf";
            return tempFile;
        }

        /// <summary>
        /// Returns at most the first length characters. A length of 0 returns an empty string even
        /// for null text, because the length test short-circuits; a positive length with null text
        /// throws.
        /// </summary>
        public static string Left(string text, int length)
        {
            // Check for invalid length
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length", length,
                  "length must be > 0");
            }
            else if (length == 0 || text.Length == 0)
            {
                return "";
            }
            else if (text.Length <= length)
            {
                return text;
            }
            else
            {
                return text.Substring(0, length);
            }
        }

        public static bool IsNumeric(string str)
        {
            // Accepts only ASCII digits, '.' and ','. It neither counts separators nor allows
            // signs, so "1.2,3" is true and "-5" is false, and an empty string is true because the
            // loop never runs. A null string throws.
            bool bReturn = true;
            string okChars = "0123456789.,";
            for (int i = 0; i < str.Length; i++)
            {
                if (!okChars.Contains(str.Substring(i, 1)))
                {
                    bReturn = false;
                    break;
                }
            }
            return bReturn;
        }

        public static bool IsItemPresent(int nVisibleItemsMask, int nObj)
        {
            // Tests bit nObj of the mask: mask 5, binary 101, gives true for nObj 0 and 2 and
            // false for 1. C# uses only the low five bits of an int shift count, so nObj 32 tests
            // bit 0 again.
            return !((nVisibleItemsMask & (1 << nObj)) == 0);
        }
        #endregion

    }
}
