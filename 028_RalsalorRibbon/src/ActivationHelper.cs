/// <summary>
/// Base of the helper that checks an activation code typed in the registration dialog; the dialog
/// resolves it once so that the helper listens for the codes it publishes.
/// </summary>
internal abstract class ActivationHelper
{
}
