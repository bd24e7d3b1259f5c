/*
 * Keeps a keyed set of mixed-type attribute values and turns DSTV tag templates into output text.
 * FillTokens copies each entry into a new GenericString as a token plus a string, integer or
 * double entry. EvaluateDstvTagItem has that GenericString expand a tag's template text, formats
 * the result by the tag's type, length and decimals, and records the tag's raw text in
 * EvaluatedDstvTokens. The copy constructor copies the entries into a new dictionary but starts an
 * empty token list.
 */
using System;
using System.Collections.Generic;
using DSCROOTSCOMLib;
using System.Collections;

namespace TorviTo
{
   public class BomLogicAttributeSet
   {
      private Dictionary<string, object> m_Attrs;
      /// <summary>
      /// Raw tag texts, each recorded once, in the order they were first evaluated.
      /// </summary>
      private ArrayList m_EvaluatedDstvTokens;

      public ArrayList EvaluatedDstvTokens
      {
         get { return m_EvaluatedDstvTokens; }
      }

      public BomLogicAttributeSet()
      {
         m_Attrs = new Dictionary<string, object>();
         m_EvaluatedDstvTokens = new ArrayList();
      }
      public BomLogicAttributeSet(BomLogicAttributeSet src)
      {
         if (src != null)
         {
            m_Attrs = new Dictionary<string, object>(src.getDictionary());
         }
         else
         {
            m_Attrs = new Dictionary<string, object>();
         }
         m_EvaluatedDstvTokens = new ArrayList();
      }

      /// <summary>
      /// The first value for a key wins; a later AddAttr with the same key is ignored, while
      /// SetAttr replaces it.
      /// </summary>
      public void AddAttr(string strKey, object data)
      {
         if (!m_Attrs.ContainsKey(strKey))
         {
            m_Attrs.Add(strKey, data);
         }
      }
      /// <summary>
      /// use this when we want to reset a dictionary variable.
      /// if it is not already in the dictionary add it,
      /// else remove it from the dictionary and add it as a new one
      /// </summary>
      public void SetAttr(string strKey, object data)
      {
         if (!m_Attrs.ContainsKey(strKey))
         {
            m_Attrs.Add(strKey, data);
         }
         else
         {
            m_Attrs.Remove(strKey);
            m_Attrs.Add(strKey, data);
         }
      }

      public long Length()
      {
         long lLen = m_Attrs.Count;
         return lLen;
      }

      /// <summary>
      /// A missing key yields null, the same as a key stored with a null value.
      /// </summary>
      public Object Data(string strAtKey)
      {
         Object myObject;
         m_Attrs.TryGetValue(strAtKey, out myObject);
         return myObject;
      }

      /// <summary>
      /// Returns the live dictionary, so changes made through it affect this set.
      /// </summary>
      public Dictionary<string, object> getDictionary()
      {
         return m_Attrs;
      }

      /// <summary>
      /// Null values become empty string entries, Int64 values are narrowed to int, and values of
      /// any other type (e.g. bool or decimal) get a token but no entry.
      /// </summary>
      public void FillTokens(out GenericString _generic)
      {
         _generic = new GenericString();
         foreach (KeyValuePair<string, object> p in m_Attrs)
         {
            string strKey = p.Key;
            _generic.addToken(ref strKey);

            object obj = p.Value;

            if (obj == null)
            {
               string strValue = "";
               _generic.sAddSEntry(ref strKey, ref strValue, default(eEntry));
               continue;
            }

            Type typ = obj.GetType();
            switch (typ.ToString())
            {
               case "System.String":
                  {
                     string strValue = (string)obj;
                     _generic.sAddSEntry(ref strKey, ref strValue, default(eEntry));
                  }
                  break;
               case "System.Int32":
                  {
                     int nValue = (int)obj;
                     _generic.sAddLEntry(ref strKey, ref nValue, default(eEntry));
                  }
                  break;
               case "System.Int64":
                  {
                     long lValue = (long)obj;
                     int nValue = (int)lValue;
                     _generic.sAddLEntry(ref strKey, ref nValue, default(eEntry));
                  }
                  break;
               case "System.Double":
                  {
                     double dValue = (double)obj;
                     string strFormatting = null;
                     _generic.sAddDEntry(ref strKey, ref dValue, default(eEntry), ref strFormatting);
                  }
                  break;
            }
         }
      }

      public string EvaluateDstvTagItem(ref GenericString _GS, ref DstvTag _tag, bool bPutSpaceForEmptyValues)
      {

         string Value = _tag.Value;
         string strValue = "";

         if (string.IsNullOrEmpty(Value))
         {
            return strValue;
         }

         // A "#"-prefixed text is replaced by its TemplateMapping value; when the lookup returns
         // null the raw text is kept.
         if (Value.StartsWith("#", StringComparison.CurrentCulture))
         {
            string tmp = TemplateMapping.FindMappingValue(Value, 0);
            if (tmp != null)
            {
               Value = tmp;
            }
         }

         StringWrap w = new StringWrap();
         w.text = Value;
         _GS.create(w);
         // An unexpanded "%" token, e.g. "%IWidth" coming back unchanged, or a result equal to the
         // text without its first character, yields empty output.
         if ((Value == w.text && Value.StartsWith("%", StringComparison.CurrentCulture)) || (Value.Substring(1) == w.text))
         {
            w.text = "";
         }
         strValue = w.text;


         // Number tags are rounded with Math.Round, which rounds halves to even, and printed in
         // the current culture. With Decimal 2 and Length 5, 12.3456 becomes "12.35" and is passed
         // to Left with 1 + 5 + 2 + 1 = 9. With Decimal 0 and Length 3, 1234.6 becomes "1235" and
         // is passed to Left with 3.
         if ("Number" == _tag.Type)
         {
            if (BomUtils.IsNumeric(strValue))
            {
               double Value1, Value2;
               if (_tag.Decimal > 0)
               {
                  if (Double.TryParse(strValue, out Value1))
                  {
                     double Value01 = Math.Round(Value1, _tag.Decimal);
                     strValue = Value01.ToString();
                     strValue = BomUtils.Left(strValue, 1 + _tag.Length + _tag.Decimal + 1);
                  }
               }
               else
               {
                  if (Double.TryParse(strValue, out Value2))
                  {
                     strValue = Math.Round(Value2).ToString();
                     strValue = BomUtils.Left(strValue, _tag.Length);
                  }
               }
            }
            else
            {
               strValue = "";
            }

            // A result of exactly "0" counts as no value, as does non-numeric text.
            if (strValue == "0")
            {
               strValue = "";
            }
         }
         else
         {
            strValue = BomUtils.Left(strValue, _tag.Length);
         }

         // Empty output becomes a single space when the template asks for spaces.
         if (string.IsNullOrEmpty(strValue))
         {
            if (bPutSpaceForEmptyValues)
               strValue = " ";
         }


         // The raw tag text is recorded before any mapping, not the evaluated result.
         if (!m_EvaluatedDstvTokens.Contains(_tag.Value))
         {
            m_EvaluatedDstvTokens.Add(_tag.Value);
         }

         return strValue;
      }
   }
}
