/*
 * Checks the licence permission types from the outside. A permission counts only until its expiry
 * date passes, a dates round trip uses the empty string for DateTime.MinValue, a licence document
 * changed after saving is refused on load, and a controller with a new, random storage name
 * reports zero for an unknown permission and empty permission data.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Xunit;
using ZalvaRo.AppPermissions;

namespace Tests
{
    public class AppPermissionsTests
    {
        [Fact]
        public void PermissionCountsOnlyUntilItExpires()
        {
            Assert.Equal(3, new NGAppPermission(3).CurrentValue);
            Assert.Equal(3, new NGAppPermission(3, DateTime.Now.AddDays(1)).CurrentValue);
            Assert.Equal(0, new NGAppPermission(3, DateTime.Now.AddDays(-1)).CurrentValue);
        }

        [Fact]
        public void DatesRoundTripAndEmptyMeansNoExpiry()
        {
            Assert.Equal("", NGAppPermission.DateToString(DateTime.MinValue));
            Assert.Equal(new DateTime(2027, 2, 3), NGAppPermission.StringToDate(NGAppPermission.DateToString(new DateTime(2027, 2, 3))));
            // The round trip above shows that DateToString does not write dotted day.month.year,
            // and such a string comes back as MinValue, the no-expiry value.
            Assert.Equal(DateTime.MinValue, NGAppPermission.StringToDate("03.02.2027"));
        }

        [Fact]
        public void ChangedLicenceFileIsRefused()
        {
            var file = new NGAppPermissionFile("salt") { CustomerName = "A", ProductName = "P" };
            file.Permissions["core"] = new NGAppPermission(1);
            var document = new XDocument();
            file.SaveToDocument(document);
            document.Root.SetAttributeValue("customername", "B");

            var reader = new NGAppPermissionFile("salt");
            // Editing a single attribute after SaveToDocument is enough to fail the load, and the
            // refused file must leave no permission behind in the reader.
            Assert.Throws<InvalidSignatureException>(() => reader.LoadFromDocument(document));
            Assert.Empty(reader.Permissions);
        }

        [Fact]
        public void UnknownPermissionIsZeroAndStorageWithoutLicencesIsEmpty()
        {
            var controller = new NGAppPermissionsController("zalvaro-tests-" + Guid.NewGuid().ToString("N"), "c", "s");
            controller.LoadFromStorage();
            Assert.Equal(0, controller["core"].CurrentValue);
            Assert.Equal("", controller.GetPermissionData());
        }
    }
}
