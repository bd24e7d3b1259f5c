/*
 * Turns doubles into text with units for the report. A UnitFormattableString wraps a UnitsManager
 * and calls String.Format with a UnitFormatProvider. That provider returns itself as the custom
 * formatter, so each placeholder reaches Format together with its format text. A format that
 * begins with a unit name such as Distance or Stress goes to UnitsManager.GetDisplayString.
 * GetDisplayString fills a fresh unit object from the wrapped IUnitsManager and returns the shown
 * value followed by the unit symbol. Other formats fall back to ordinary numeric formatting with
 * some trimming, and GetFactor and GetSymbol use the same type-to-unit mapping to return only the
 * factor or the symbol.
 */
using System;
using AstSTEELAUTOMATIONLib;
using Microsoft.Win32;


namespace EC3JointDesign
{
  /// <summary>
  /// class allowing to format unit(meter,centimeter...)
  /// </summary>
  class UnitFormatProvider : IFormatProvider, ICustomFormatter
  {
    /// <summary>
    /// Every Format call uses this manager. The property below lets it be replaced after
    /// construction, and the next formatted value then uses the new one.
    /// </summary>
    private UnitsManager m_UM;

    public UnitFormatProvider(UnitsManager UM)
    {
      this.m_UM = UM;
    }

    public UnitsManager UnitsManager { get { return this.m_UM; } set { this.m_UM = value; } }

    #region IFormatProvider

    /// <summary>
    /// String.Format asks for an ICustomFormatter, and returning this sends every placeholder
    /// through Format below. Any other request, including one for NumberFormatInfo, gets null, so
    /// the numeric ToString calls in Format fall back to the current culture.
    /// </summary>
    public object GetFormat(Type service)
    {
      if (service == typeof(ICustomFormatter))
      {
        return this;
      }
      return null;
    }

    #endregion

    #region ICustomFormatter

    /// <summary>
    /// Branch order matters because prefixes are tested with StartsWith, so a longer name that
    /// shares a prefix must be excluded earlier or tested first. Each unit branch unboxes arg as
    /// double, so a boxed int or float there throws InvalidCastException. A format beginning
    /// "MomentInertia" is taken by the Moment branch; only "kMomentInertia" reaches the inertia
    /// branch.
    /// </summary>
    public string Format(string format, object arg, IFormatProvider provider)
    {
      string result = null;
      // String.Format passes a null format for a placeholder with no format part, such as {0};
      // that case goes to the else branch at the end.
      if (format != null)
      {
        if (format.StartsWith("Distance"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kDistance, (double)arg); 
        }
        else if (format.StartsWith("Angle"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kAngle, (double)arg); 
        }
        else if (format.StartsWith("Weight") && !format.StartsWith("WeightPerDistance"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kWeight, (double)arg); 
        }
        else if (format.StartsWith("Area") && !format.StartsWith("AreaPerDistance"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kArea, (double)arg); 
        }
        else if (format.StartsWith("Volume"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kVolume, (double)arg); 
        }
        else if (format.StartsWith("Force"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kForce, (double)arg); 
        }
        else if (format.StartsWith("Moment"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kMoment, (double)arg); 
        }
        else if (format.StartsWith("WeightPerDistance"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kWeightPerDistance, (double)arg); 
        }
        else if (format.StartsWith("AreaPerDistance"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kAreaPerDistance, (double)arg); 
        }
        else if (format.StartsWith("Stress"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kStress, (double)arg); 
        }
        else if (format.StartsWith("SectionModulus"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kSectionModulus, (double)arg); 
        }
        else if (format.StartsWith("kMomentInertia"))
        {
          result = this.UnitsManager.GetDisplayString(UnitType.kMomentInertia, (double)arg); 
        }
        else if (format.StartsWith("RotationalStiffness"))
        {
          // GetDisplayString maps kRotationalStiffness to the moment unit, so the result is the
          // moment display string with "/rad" appended.
          result = this.UnitsManager.GetDisplayString(UnitType.kRotationalStiffness, (double)arg)+"/rad"; 
        }
        else if (arg is IFormattable)
        {
          // element is not a UnitType
          if (format.StartsWith("Nrad"))
            {

              // Nrad formats take their number of decimals from the precision of the angle unit,
              // not from the format text.
              IUnit Unit = (IUnit)new DSCROOTSCOMLib.UnitClass();

              m_UM.ASUnitsManager.getUnitOfAngle(Unit);

              int prec = Unit.getPrecision();
              int nbDigits=0;
              // Counts the divisions by ten until the precision reaches 1. A precision of 100
              // becomes 10 and then 1, so nbDigits is 2 and the format is "N2"; a precision of 1
              // gives "N0".
              while(prec !=1)
              {
                  prec/=10;
                  nbDigits++;
              }
              string formatStr = "N";
              // N0 on a small count gives plain digits, so Insert appends them to "N" to build a
              // standard numeric format string.
              string precision = nbDigits.ToString("N0", provider);
              string rad = formatStr.Insert(formatStr.Length, precision);
              // Unlike the trimmed path below, this keeps the group separators and decimal mark of
              // the current culture.
              result = ((IFormattable)arg).ToString(rad, provider);
            }
            else
          {
            // Formats that match no unit prefix go to the value's own ToString with the same
            // provider; "N" formats are written as "F" ones, the same digits with no group
            // separator, so 1,234.5 comes out as "1234.5".
            result = ((IFormattable)arg).ToString(format.StartsWith("N") ? "F" + format.Substring(1) : format, provider);

            // For "N" formats trailing zeros and then a dangling separator are removed, so 12.500
            // becomes "12.5" and 3.000 becomes "3". The trim runs only when a '.' or ',' is
            // present, so integers such as "100" keep their zeros. Commas, the decimal separator
            // of some cultures, then become dots.
            if (format.StartsWith("N"))
            {
              if ((result.Split('.')).Length > 1 || (result.Split(',')).Length > 1)
              {
                result = result.TrimEnd('0');
                result = result.TrimEnd('.');
                result = result.TrimEnd(',');
              }
              result = result.Replace(",",".");
            }
          }
        }
        else if (arg != null)
        {
          // An object that is not IFormattable ignores the format and uses its plain ToString; a
          // null arg here leaves result null.
          result = arg.ToString();
        }
      }
      else
      {
        // With no format, a null arg becomes an empty string and any other value uses its default
        // ToString.
        result = string.Format("{0}", arg);
      }
      return result;
    }
    #endregion
  }

  /// <summary>
  /// a string which formats unit(meter,centimeter...)
  /// </summary>
  /// 
  public class UnitFormattableString
  {
    private UnitsManager m_UnitsManager;
    private string m_Str;
    public UnitFormattableString(UnitsManager UM, string Str)
    {
      this.m_Str = Str;
      this.UnitsManager = UM;
    }
    public UnitFormattableString(UnitsManager UM)
    {
      this.UnitsManager = UM;
    }

    public UnitsManager UnitsManager { get { return this.m_UnitsManager; } set { this.m_UnitsManager = value; } }

    /// <summary>
    /// Each call builds a new provider from the UnitsManager held at that moment, so a placeholder
    /// such as {0:Distance} uses the current units. Arguments for unit placeholders must be boxed
    /// doubles.
    /// </summary>
    public string Format(string format, params object[] args)
    {
      UnitFormatProvider formatProvider = new UnitFormatProvider(this.UnitsManager);
      string ret = String.Format(formatProvider, format, args);
      return ret;
    }
  }

  /// <summary>
  /// Generic class allowing unit formatting in any element of the node editor
  /// </summary>
  public class UnitsManager
  {
    private IUnitsManager m_ASUnitsManager;
    public IUnitsManager ASUnitsManager { get { return this.m_ASUnitsManager; } set { this.m_ASUnitsManager = value; } }
    /// <summary>
    /// Method allowing to dusplay a double value with unit
    /// e.q: Distance= 9.414121 meter --> 9.41 m
    /// </summary>
    /// <param name="type">unit type (distance,angle,weight,...)</param>
    /// <param name="value">value to convert</param>
    /// <returns>a string display value with unit</returns>
    public string GetDisplayString(UnitType type, double value)
    {
      // The getUnitOf call that matches type fills this new unit object; a UnitType with no case
      // below leaves it as created.
      IUnit unit = (IUnit)new DSCROOTSCOMLib.UnitClass();
      double Valeur=value;
      
      switch (type)
      {
        case UnitType.kDistance:
          {
            this.ASUnitsManager.getUnitOfDistance(unit);
            break;
          }
        case UnitType.kAngle:
          {
            this.ASUnitsManager.getUnitOfAngle(unit);
            break;
          }
        case UnitType.kWeight:
          {
            this.ASUnitsManager.getUnitOfWeight(unit);
            break;
          }
        case UnitType.kArea:
          {
            this.ASUnitsManager.getUnitOfArea(unit);
            break;
          }
        case UnitType.kVolume:
          {
            this.ASUnitsManager.getUnitOfVolume(unit);
            break;
          }
        case UnitType.kForce:
          {
            this.ASUnitsManager.getUnitOfForce(unit);
            break;
          }
        case UnitType.kMoment:
          {
            this.ASUnitsManager.getUnitOfMoment(unit);
            break;
          }
        case UnitType.kWeightPerDistance:
          {
            this.ASUnitsManager.getUnitOfWeightPerDistance(unit);
            break;
          }
        case UnitType.kAreaPerDistance:
          {
            this.ASUnitsManager.getUnitOfAreaPerDistance(unit);
            break;
          }
        case UnitType.kStress:
          {
            this.ASUnitsManager.getUnitOfStress(unit);
            // Stress values are scaled by 1000 before display only, so 0.25 is shown as the
            // display string of 250 in the stress unit. GetFactor and GetSymbol do not apply this
            // scaling.
            Valeur *= 1000;
            break;
          }
        case UnitType.kSectionModulus:
          {
            this.ASUnitsManager.getUnitOfSectionModulus(unit);
            break;
          }
        case UnitType.kMomentInertia:
          {
            this.ASUnitsManager.getUnitOfMomentInertia(unit);
            break;
          }
       
        case UnitType.kRotationalStiffness:
          {
            // Rotational stiffness uses the moment unit here; the formatter adds the per-radian
            // suffix.
            this.ASUnitsManager.getUnitOfMoment(unit);
            break;
          }
     
      }
      // The symbol is appended with no space, straight after the display string built with
      // precision argument 1.
      return unit.getDisplayString(Valeur, 1) + unit.getSymbol();
    }
    /// <summary>
    /// Method allowing to get the factor of a kind of an unit
    /// </summary>
    /// <param name="type">The kind of unit we want to know the factor</param>
    /// <returns>Factor double</returns>
    public double GetFactor(UnitType type)
    {
      // Uses the same type-to-unit mapping as GetDisplayString, including the moment unit for
      // rotational stiffness, but with no stress scaling.
      IUnit unit = (IUnit)new DSCROOTSCOMLib.UnitClass();
      switch (type)
      {
        case UnitType.kDistance:
          {
            this.ASUnitsManager.getUnitOfDistance(unit);
            break;
          }
        case UnitType.kAngle:
          {
            this.ASUnitsManager.getUnitOfAngle(unit);
            break;
          }
        case UnitType.kWeight:
          {
            this.ASUnitsManager.getUnitOfWeight(unit);
            break;
          }
        case UnitType.kArea:
          {
            this.ASUnitsManager.getUnitOfArea(unit);
            break;
          }
        case UnitType.kVolume:
          {
            this.ASUnitsManager.getUnitOfVolume(unit);
            break;
          }
        case UnitType.kForce:
          {
            this.ASUnitsManager.getUnitOfForce(unit);
            break;
          }
        case UnitType.kMoment:
          {
            this.ASUnitsManager.getUnitOfMoment(unit);
            break;
          }
        case UnitType.kWeightPerDistance:
          {
            this.ASUnitsManager.getUnitOfWeightPerDistance(unit);
            break;
          }
        case UnitType.kAreaPerDistance:
          {
            this.ASUnitsManager.getUnitOfAreaPerDistance(unit);
            break;
          }
        case UnitType.kStress:
          {
            this.ASUnitsManager.getUnitOfStress(unit);
            break;
          }
        case UnitType.kSectionModulus:
          {
            this.ASUnitsManager.getUnitOfSectionModulus(unit);
            break;
          }
        case UnitType.kMomentInertia:
          {
            this.ASUnitsManager.getUnitOfMomentInertia(unit);
            break;
          }
        case UnitType.kRotationalStiffness:
          {
            this.ASUnitsManager.getUnitOfMoment(unit);
            break;
          }

      }
      return unit.getFactor();
    }
    /// <summary>
    /// Method allowing to get the symbol of a kind of an unit
    /// </summary>
    /// <param name="type">The kind of unit we want to know the symbol</param>
    /// <returns>Symbol string</returns>
    public string GetSymbol(UnitType type)
    {
      // Uses the same mapping as GetFactor and returns only the symbol text of the chosen unit.
      IUnit unit = (IUnit)new DSCROOTSCOMLib.UnitClass();
      switch (type)
      {
        case UnitType.kDistance:
          {
            this.ASUnitsManager.getUnitOfDistance(unit);
            break;
          }
        case UnitType.kAngle:
          {
            this.ASUnitsManager.getUnitOfAngle(unit);
            break;
          }
        case UnitType.kWeight:
          {
            this.ASUnitsManager.getUnitOfWeight(unit);
            break;
          }
        case UnitType.kArea:
          {
            this.ASUnitsManager.getUnitOfArea(unit);
            break;
          }
        case UnitType.kVolume:
          {
            this.ASUnitsManager.getUnitOfVolume(unit);
            break;
          }
        case UnitType.kForce:
          {
            this.ASUnitsManager.getUnitOfForce(unit);
            break;
          }
        case UnitType.kMoment:
          {
            this.ASUnitsManager.getUnitOfMoment(unit);
            break;
          }
        case UnitType.kWeightPerDistance:
          {
            this.ASUnitsManager.getUnitOfWeightPerDistance(unit);
            break;
          }
        case UnitType.kAreaPerDistance:
          {
            this.ASUnitsManager.getUnitOfAreaPerDistance(unit);
            break;
          }
        case UnitType.kStress:
          {
            this.ASUnitsManager.getUnitOfStress(unit);
            break;
          }
        case UnitType.kSectionModulus:
          {
            this.ASUnitsManager.getUnitOfSectionModulus(unit);
            break;
          }
        case UnitType.kMomentInertia:
          {
            this.ASUnitsManager.getUnitOfMomentInertia(unit);
            break;
          }
        case UnitType.kRotationalStiffness:
          {
            this.ASUnitsManager.getUnitOfMoment(unit);
            break;
          }

      }
      return unit.getSymbol();
    }
    /// <summary>
    /// All three getters above call the wrapped IUnitsManager on every call, so it must be set
    /// before any of them is used.
    /// </summary>
    public UnitsManager(IUnitsManager ASUnitsManager)
    {
      this.ASUnitsManager = ASUnitsManager;
    }

  }
}
