/// <summary>
/// Marks a formatter that writes licence keys; no caller uses a member of it.
/// </summary>
internal interface IKeyFormatter
{
}
