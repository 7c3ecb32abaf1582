/*
 * A company user account; the service matches its Id against file Owner values to find emails.
 */
namespace Norbeza.Cloud.Utilities.Models
{
	public class NorbezaAccount
	{
		public string Id { get; set; }
		public string Email { get; set; }
		public string FullName { get; set; }
	}
}
