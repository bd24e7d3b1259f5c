namespace EC3JointDesign
{
    /// <summary>Values of the flange-haunch joint parameter EndPlateLength.</summary>
    public enum ePlateLengthSetting { PLATE_LENGTH_AUTOMATIC, PLATE_LENGTH_CONTINUE_ABOVE, PLATE_LENGTH_CONTINUE_BELOW }

    /// <summary>Values of the flange-haunch joint parameter EndPlateWidth.</summary>
    public enum ePlateWidthSetting { PLATE_WIDTH_AUTOMATIC }

    /// <summary>Values of the haunch type joint parameter: none, a cut I section, a hollow section.</summary>
    public enum eHaunchType { HAUNCH_TYPE_NONE, HAUNCH_TYPE_I_SECTION, HAUNCH_TYPE_RHS_SHS_CHS }
}
