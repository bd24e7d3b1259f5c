/*
 * Holds one DSTV tag read from a data row: its key, run name, type, editable flag, length, decimal
 * count and value, of which only the value can be changed afterwards. Null text columns become
 * empty strings, and null numeric columns stay zero. The copy constructor duplicates every field.
 */
using System;
using System.Data;

namespace TorviTo
{
  public class DstvTag
  {
    public DstvTag(DataRow row)
    {
      // The key is parsed from its text form, so the column may hold any type, and unparsable text
      // leaves the key at 0.
      Int32.TryParse(row[DstvDbFieldName.Key].ToString(), out m_nKey);

      m_strRunName = "";
      if (!row.IsNull(DstvDbFieldName.Runname))
        m_strRunName = (string)row[DstvDbFieldName.Runname];

      m_strType = "";
      if (!row.IsNull(DstvDbFieldName.Type))
        m_strType = (string)row[DstvDbFieldName.Type];

      // Unlike the other numeric columns, this one uses a direct cast, so the stored value must be
      // a boxed Int32.
      if (!row.IsNull(DstvDbFieldName.Editable))
        m_nEditable = (int)row[DstvDbFieldName.Editable];

      if (!row.IsNull(DstvDbFieldName.Length))
        Int32.TryParse(row[DstvDbFieldName.Length].ToString(), out m_nLength);

      if (!row.IsNull(DstvDbFieldName.Decimal))
        Int32.TryParse(row[DstvDbFieldName.Decimal].ToString(), out m_nDecimal);

      m_strValue = "";
      if (!row.IsNull(DstvDbFieldName.Value))
        m_strValue = (string)row[DstvDbFieldName.Value];
    }
    public DstvTag(DstvTag source)
    {
      m_nKey = source.Key;
      m_strRunName = source.RunName;
      m_strType = source.Type;
      m_nEditable = source.Editable;
      m_nLength = source.Length;
      m_nDecimal = source.Decimal;
      m_strValue = source.Value;
    }

    public int Key
    {
      get { return m_nKey; }
    }
    public string RunName
    {
      get { return m_strRunName; }
    }
    public string Type
    {
      get { return m_strType; }
    }
    public int Editable
    {
      get { return m_nEditable; }
    }
    public bool isEditable
    {
      // Any nonzero value counts as editable, not only 1.
      get { return m_nEditable == 0 ? false : true;}
    }
    public int Length
    {
      get { return m_nLength; }
    }
    public int Decimal
    {
      get { return m_nDecimal; }
    }
    public string Value
    {
      get { return m_strValue; }
      set { m_strValue = value; }
    }

    private int m_nKey;
    private string m_strRunName;
    private string m_strType;
    private int m_nEditable;  // 0 - no, 1 - yes
    private int m_nLength;
    private int m_nDecimal;
    private string m_strValue;
  }
}
