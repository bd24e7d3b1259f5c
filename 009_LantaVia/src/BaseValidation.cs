/*
 * Defines validators that each check one value and report failure only by throwing an exception
 * whose message describes the problem; returning normally means the value passed. Each override
 * first calls its base Validation, so the checks stack: validators derived from NumericValidation
 * reject non-numeric input before testing the sign, while RangeValidation and
 * ExistsInTableValidation build directly on the empty base check. Most messages are looked up with
 * GeneralHelpers.DatabaseUtilities.GetGUIString by a numeric ID. Every catch block records the
 * exception in the Visual Basic project error state and rethrows it to the caller.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace LantaVia
{
    // Base class for validating input controls against suitable input criteria

    public abstract class BaseValidation
	{
        // Methods
        public BaseValidation()
		{
		}

        /// <summary>
        /// Does nothing. Every override calls it first, so it is the root of each chain and accepts
        /// any value.
        /// </summary>
        public virtual void Validation(object Value)
		{
		}

	}

    public class NumericValidation : BaseValidation
    {
        // Methods
        // Simple numeric type check

        public NumericValidation()
        {
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(RuntimeHelpers.GetObjectValue(Value));
                // IsNumeric accepts numbers and strings that parse as numbers, such as 12 or
                // "3.5". A value like "abc" throws here.
                if (!Microsoft.VisualBasic.CompilerServices.Versioned.IsNumeric(RuntimeHelpers.GetObjectValue(Value)))
                {
                    throw new Exception(GeneralHelpers.DatabaseUtilities.GetGUIString(83251));
                }
            }
            catch (Exception exception)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exception);
                Exception ex = exception;
                throw ex;
            }
        }
    }

    public class NonNegativeValidation : NumericValidation
    {
        // Methods
        public NonNegativeValidation()
        {
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(RuntimeHelpers.GetObjectValue(Value));
                // Runs only after the numeric check has passed. The late-bound comparison converts
                // a numeric string, so "-0.1" throws and "0" passes.
                if (Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectLess(RuntimeHelpers.GetObjectValue(Value), 0d, false))
                {
                    throw new Exception(GeneralHelpers.DatabaseUtilities.GetGUIString(83252));
                }
            }
            catch   (Exception exception)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exception);
                Exception ex = exception;
                throw ex;
            }
        }
    }

    public class GreaterThanZeroValidation : NumericValidation
    {
        // Methods
        public GreaterThanZeroValidation()
        {
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(RuntimeHelpers.GetObjectValue(Value));
                // The test is strictly greater than zero, so 0 fails along with the negatives,
                // while 0.001 passes.
                if (!Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(Microsoft.VisualBasic.CompilerServices.Operators.CompareObjectGreater(RuntimeHelpers.GetObjectValue(Value), 0d, false)))
                {
                    throw new Exception(GeneralHelpers.DatabaseUtilities.GetGUIString(83253));
                }
            }
            catch (Exception exception)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exception);
                Exception ex = exception;
                throw ex;
            }
        }
    }

    public class RangeValidation : BaseValidation
    {
        private const int ID_OUT_OF_RANGE = 20097;

        // Fields
        private double m_Lower;

        private double m_Upper;

        // Checks if Value within a fixed closed interval Lower to Upper


        public RangeValidation(double Lower, double Upper)
        {
            // Equal bounds are rejected too: Lower 5 with Upper 5 throws, so any constructed range
            // has positive width.
            if (Upper <= Lower)
            {
                throw new Exception("Upper value must be greater than the Lower value");
            }
            this.m_Lower = Lower;
            this.m_Upper = Upper;
        }
        public override void Validation(object Value)
        {
            try
            {
                base.Validation(RuntimeHelpers.GetObjectValue(Value));
                // Both ends are inclusive: with Lower 1 and Upper 10, the values 1 and 10 pass
                // while 0.5 and 10.5 throw. No numeric check comes first; the late-bound
                // comparisons convert a string such as "7" themselves.
                if (Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(Microsoft.VisualBasic.CompilerServices.Operators.OrObject(Microsoft.VisualBasic.CompilerServices.Operators.CompareObjectLess(RuntimeHelpers.GetObjectValue(Value), this.m_Lower, false), Microsoft.VisualBasic.CompilerServices.Operators.CompareObjectGreater(RuntimeHelpers.GetObjectValue(Value), this.m_Upper, false))))
                {
                    // Unlike the other validators, this message is composed here from the bounds
                    // converted to text rather than fetched by ID.
                    throw new Exception("Value is outside the range " + Conversions.ToString(this.m_Lower) + " to " + Conversions.ToString(this.m_Upper));
                }
            }
            catch (Exception exception)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exception);
                Exception ex = exception;
                throw ex;
            }
        }
    }

    public class ExistsInTableValidation : BaseValidation
    {
        private const int ID_NOT_IN_TABLE = 20098;

        // Fields
        private string m_TableName;

        private int m_Column;

        /// <summary>
        /// One OdbcTable is created for each validator and reused on every call.
        /// </summary>
        private DSCODBCCOMLib.OdbcTable m_DatabaseTable;

        // Checks if the member Value is valid according to a specific column(Column)
        // in a given database table(TableName)


        public ExistsInTableValidation(string TableName, int Column)
        {
            this.m_TableName = TableName;
            this.m_Column = Column;
            this.m_DatabaseTable = new DSCODBCCOMLib.OdbcTable();
        }
        public override void Validation(object Value)
        {
            try
            {
                base.Validation(RuntimeHelpers.GetObjectValue(Value));
                // The table is made current before the criterion on the configured column is
                // added, and only then does Search run.
                this.m_DatabaseTable.SetCurrent(this.m_TableName);
                this.m_DatabaseTable.AddSearchCriteria(this.m_Column, RuntimeHelpers.GetObjectValue(Value));
                // A negative search result means no row matched Value in the given column.
                if (Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectLess(this.m_DatabaseTable.Search(), 0, false))
                {
                    // The message is looked up by the ID_NOT_IN_TABLE constant rather than by a
                    // literal number.
                    throw new Exception(GeneralHelpers.DatabaseUtilities.GetGUIString(ID_NOT_IN_TABLE));
                }
            }
            catch (Exception exception)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exception);
                Exception ex = exception;
                throw ex;
            }
        }
    }
}
