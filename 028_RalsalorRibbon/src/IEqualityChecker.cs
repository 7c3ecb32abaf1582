/// <summary>
/// Compares a stored value with the value expected for this machine.
/// </summary>
internal interface IEqualityChecker
{
    bool AreEqual(object value, object expected);
}
