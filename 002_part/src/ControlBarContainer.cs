/// <summary>
/// Delegate types for methods that take a height, a width, or both, as doubles.
/// </summary>
internal delegate void SetHeightDelegate(double height);

/// <summary>
/// Height comes before width in the parameter order.
/// </summary>
internal delegate void SetSizeDelegate(double height, double width);

internal delegate void SetWidhDelegate(double width);
