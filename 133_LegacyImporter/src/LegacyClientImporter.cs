/*
 * Copies each legacy client of the project into a shop customer and saves it through a REST
 * customer-save call that shares the project importer's session. ImportClients walks the client
 * list in order and stops after the current client once cancellation is requested. ClientImported
 * fires for every client visited, including ones later skipped, so listeners see progress over the
 * whole list. Within one run, customers are deduplicated by trimmed, lower-cased email, so the
 * first client with a given address wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace LegacyImporter
{
    public class LegacyClientImporter
    {
        #region Fields

        /// <summary>
        /// Holds the normalized emails already saved in the current run; ImportClients resets it.
        /// </summary>
        List<string> importedEmails;

        ZalvaRo.NGRestShopSaveCustomer restSaveCustomer;

        #endregion Fields


        #region Properties

        public LegacyProjectImporter ProjectImporter { get; private set; }

        #endregion Properties


        #region Constructors

        public LegacyClientImporter(LegacyProjectImporter projectImporter)
        {
            this.ProjectImporter = projectImporter;
            this.restSaveCustomer = new ZalvaRo.NGRestShopSaveCustomer()
            {
                Session = projectImporter.Session
            };
        }

        #endregion Constructors


        #region Events

        public delegate void ClientImportedDelegate(LegacyClient client);

        public event ClientImportedDelegate ClientImported;

        #endregion Events


        #region Methods

        public void ImportClients()
        {
            // A fresh list per run, so calling ImportClients again imports every address again.
            importedEmails = new List<string>();

            foreach (LegacyClient client in ProjectImporter.Project.Clients)
            {
                ImportClient(client);

                if (ProjectImporter.Token.IsCancellationRequested) return;
            }
        }


        void OnClientImported(LegacyClient client)
        {
            if (ClientImported != null)
            {
                ClientImported.Invoke(client);
            }
        }


        void ImportClient(LegacyClient client)
        {
            // Raised before any filtering, so clients that are skipped are still reported.
            OnClientImported(client);

            string email = client.Email.Trim().ToLower();

            // Clients whose raw Email is empty are skipped and never added to the list.
            if (client.Email != "" && !importedEmails.Contains(email))
            {
                // Country keeps at most its first two characters in upper case, so "de" or "deu"
                // gives "DE" and an empty value stays empty. Address1 joins street and number with
                // a single space.
                var localClient = new ZalvaRo.NGShopCustomer()
                {
                    Email = client.Email,
                    Password = client.Password,
                    Salutation = client.Salutation,
                    FirstName = client.Firstname,
                    LastName = client.Lastname,
                    Company = client.Company,
                    Address1 = client.Street + " " + client.StreetNumber,
                    Zip = client.Zip,
                    City = client.City,
                    Country = client.Country.Substring(0, Math.Min(2, client.Country.Length)).ToUpperInvariant(),
                    Rating = client.Reliability,
                    CreatedBy = "converter"
                };

                // Each optional value is written only when its target custom field name is
                // configured and the value is non-empty. The newsletter flag is written only when
                // true, so false leaves that field unset.
                if (ProjectImporter.CustomFieldPhone != "" && client.Phone != "")
                {
                    localClient.CustomFields[ProjectImporter.CustomFieldPhone] = client.Phone;
                }
                if (ProjectImporter.CustomFieldCellPhone != "" && client.Cellphone != "")
                {
                    localClient.CustomFields[ProjectImporter.CustomFieldCellPhone] = client.Cellphone;
                }
                if (ProjectImporter.CustomFieldFax != "" && client.Fax != "")
                {
                    localClient.CustomFields[ProjectImporter.CustomFieldFax] = client.Fax;
                }
                if (ProjectImporter.CustomFieldNewsletter != "" && client.Newsletter)
                {
                    localClient.CustomFields[ProjectImporter.CustomFieldNewsletter] = ZalvaRo.NG.BoolToString(true);
                }
                if (ProjectImporter.CustomField1 != "" && client.Custom1 != "")
                {
                    localClient.CustomFields[ProjectImporter.CustomField1] = client.Custom1;
                }
                if (ProjectImporter.CustomField2 != "" && client.Custom2 != "")
                {
                    localClient.CustomFields[ProjectImporter.CustomField2] = client.Custom2;
                }
                if (ProjectImporter.CustomField3 != "" && client.Custom3 != "")
                {
                    localClient.CustomFields[ProjectImporter.CustomField3] = client.Custom3;
                }
                if (ProjectImporter.CustomField4 != "" && client.Custom4 != "")
                {
                    localClient.CustomFields[ProjectImporter.CustomField4] = client.Custom4;
                }
                if (ProjectImporter.CustomField5 != "" && client.Custom5 != "")
                {
                    localClient.CustomFields[ProjectImporter.CustomField5] = client.Custom5;
                }

                restSaveCustomer.SaveCustomer(localClient);

                // Recorded after saving, so later clients with the same normalized address are
                // skipped.
                importedEmails.Add(email);
            }
        }

        #endregion Methods
    }
}
