/// <summary>
/// A point component's value is the coordinate text handed to setData; an edit is written back there.
/// </summary>
internal partial class EP3DPointComponentDescriptor
{
    protected override unsafe void StoreValue(object value)
    {
        ConvertStringToWstr(m_PointCoordinate, (string)value);
        m_coordinate = (string)value;
    }
}
