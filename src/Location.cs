/// <summary>
/// Four internal positions, with middle as the 0 default.
/// </summary>
internal enum location {
    middle, left, right, back
}
