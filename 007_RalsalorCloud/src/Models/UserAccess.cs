/*
 * Pairs a user name with the file access rights granted to that user.
 */
using Norbeza.Cloud.Utilities.Models;

namespace Ralsalor.Cloud.Models
{
    public class UserAccess
    {
        public string UserName { get; set; }
        public FileAccessRights Rights { get; set; }
    }
}
