namespace Ralsalor.Ribbon.License
{
    /// <summary>
    /// Licence holder details: sent with an online activation and read back as the holder of a
    /// licence.
    /// </summary>
    public class RegistrationInfo
    {
        public string CompanyName { get; set; }
        public string Street { get; set; }
        public string PostCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public bool IsNewsletterActivated { get; set; }
    }
}
