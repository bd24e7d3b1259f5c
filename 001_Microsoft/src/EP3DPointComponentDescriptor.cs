/*
 * Describes one coordinate of a 3D point. The display name is the inherited DisplayName plus a
 * suffix, and the value is a managed copy of the native coordinate string taken in setData.
 */
using System.Text;
using System.Runtime.InteropServices;

internal partial class EP3DPointComponentDescriptor : EPDoubleDescriptor
{
    unsafe std.basic_string* m_PointCoordinate;
    string m_coordinate;
    string m_dispName;

    unsafe public EP3DPointComponentDescriptor(ParamCoordinator* propertyData, IPropInteractionInterface* aPropInteractionInterface, string aDispNameSuffix) : base(propertyData, aPropInteractionInterface)
    {
        // If building the name throws, the sentry stays false, so base.Dispose(true) runs before
        // the exception leaves the constructor.
        bool _Sentry = false;
        try
        {
            // base.DisplayName is read here, before this class's own DisplayName override can
            // return m_dispName.
            m_dispName = base.DisplayName + aDispNameSuffix;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                base.Dispose(true);
            }
        }
    }

    private void ___Dispose()
    {
    }

    /// <summary>
    /// Keeps the native pointer and converts the string once. GetValue then returns the cached
    /// copy, so later changes to the native string are not seen until setData runs again.
    /// </summary>
    virtual unsafe public void setData(std.basic_string* aCoordinate)
    {
        System.Text.StringBuilder b = null;
        m_PointCoordinate = aCoordinate;
        b = new System.Text.StringBuilder();
        ConvertStringToSB(aCoordinate, b);
        m_coordinate = b.ToString();
    }

    public override object GetValue(object component)
    {
        object b = m_coordinate;
        return b;
    }

    public override string DisplayName { get { string b = m_dispName; return (string)b; }}

    /// <summary>
    /// The finally block makes sure base disposal runs even if this class's own cleanup throws.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
        if (b)
        {
            try
            {
                ___Dispose();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
