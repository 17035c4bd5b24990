/*
 * Plain record of one shop client row, filled by LegacyProjectController.LoadClients. Password
 * holds the hashed column's value when the clients table has one, otherwise the plain password
 * column; text fields are null for empty cells, and Newsletter and Reliability fall back to false
 * and 0.
 */
namespace LegacyImporter
{
    public class LegacyClient
    {
        public int ClientId { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }

        public string Salutation { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string Company { get; set; }

        public string Street { get; set; }

        public string StreetNumber { get; set; }

        public string Zip { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Phone { get; set; }

        public string Cellphone { get; set; }

        public string Fax { get; set; }

        public bool Newsletter { get; set; }

        public int Reliability { get; set; }

        public string Custom1 { get; set; }
        public string Custom2 { get; set; }
        public string Custom3 { get; set; }
        public string Custom4 { get; set; }
        public string Custom5 { get; set; }
    }
}
