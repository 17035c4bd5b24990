/*
 * Exercises import and loading of signed licence files through NGAppPermissionsController. Each
 * test writes files with WriteLicence, either into a temp folder for ImportFile or straight into
 * the storage folder. It then reads them back with LoadStorage and checks permission values and
 * the customer name. Every test instance gets fresh GUID-named folders, so tests never see each
 * other's files, and Dispose deletes both.
 */
using System;
using System.IO;
using Xunit;
using ZalvaRo.AppPermissions;

namespace Tests
{
    /// <summary>
    /// The licence storage LicenseManager and ProjectCentral share. Files are signed with a test
    /// salt, not the product's, in a storage folder of each test's own below CommonApplicationData.
    /// </summary>
    public class LicenseTests : IDisposable
    {
        private const string Salt = "licman-test-salt";
        /// <summary>
        /// A bare folder name handed to the controller; StoragePath is where the tests expect the
        /// controller to keep it, so writing there acts like a file already in storage.
        /// </summary>
        private readonly string storageFolder = "zalvaro-tests-licman-" + Guid.NewGuid().ToString("N");
        private readonly string tempFolder = Path.Combine(Path.GetTempPath(), "zalvaro-tests-licman-" + Guid.NewGuid().ToString("N"));

        private string StoragePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), storageFolder); }
        }

        public LicenseTests()
        {
            Directory.CreateDirectory(tempFolder);
        }

        public void Dispose()
        {
            Directory.Delete(tempFolder, true);
            // The storage folder exists only if a test imported or wrote something into it, so
            // deleting it unconditionally could throw.
            if (Directory.Exists(StoragePath))
            {
                Directory.Delete(StoragePath, true);
            }
        }

        private string WriteLicence(string folder, string name, string product, string customer, string id, NGAppPermission permission)
        {
            var file = new NGAppPermissionFile(Salt) { Product = product, ProductName = "Test", CustomerName = customer };
            // Each file built here carries exactly one permission, keyed by id.
            file.Permissions[id] = permission;
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name + NGAppPermissionFile.ExtensionLic);
            file.SaveToFile(path);
            return path;
        }

        private NGAppPermissionsController LoadStorage(string salt)
        {
            // A new controller per call, so each load reads from disk with no state left over from
            // an earlier import.
            var controller = new NGAppPermissionsController(storageFolder, salt, "");
            controller.LoadFromStorage();
            return controller;
        }

        [Fact]
        public void ImportedLicenceIsLoadedFromStorageWithTheSameSaltOnly()
        {
            // The import runs on its own controller; the load below proves the file was copied
            // into storage.
            new NGAppPermissionsController(storageFolder, Salt, "").ImportFile(WriteLicence(tempFolder, "a", "RALTAVIK Pro 8", "Customer", "core", new NGAppPermission(2)));

            var controller = LoadStorage(Salt);
            Assert.Single(controller.PermissionFiles);
            Assert.Equal(2, controller["core"].CurrentValue);
            Assert.Equal("Customer", controller.CustomerName);
            // The same stored file read with a different salt must yield no files at all.
            Assert.Empty(LoadStorage("another salt").PermissionFiles);
        }

        [Fact]
        public void LicenceForAnotherProductIsRefusedAndIgnored()
        {
            string path = WriteLicence(tempFolder, "a", "Other Product", "Customer", "core", new NGAppPermission(1));
            Assert.Throws<IncompatibleProductExcpetion>(() => new NGAppPermissionsController(storageFolder, Salt, "").ImportFile(path));

            // Written straight into storage to skip ImportFile's check, showing that loading also
            // drops licences for another product.
            WriteLicence(StoragePath, "b", "Other Product", "Customer", "core", new NGAppPermission(1));
            var controller = LoadStorage(Salt);
            Assert.Empty(controller.PermissionFiles);
            // A permission id with no accepted licence reads as 0.
            Assert.Equal(0, controller["core"].CurrentValue);
            Assert.Equal("", controller.CustomerName);
        }

        [Fact]
        public void HigherOfTwoLicencesWins()
        {
            WriteLicence(StoragePath, "a", "RALTAVIK Pro 8", "Customer", "core", new NGAppPermission(3));
            WriteLicence(StoragePath, "b", "RALTAVIK Pro 8", "Customer", "core", new NGAppPermission(1));
            // Two licences for the same id, 3 and 1, combine to 3.
            Assert.Equal(3, LoadStorage(Salt)["core"].CurrentValue);
        }

        [Fact]
        public void CustomerIsTakenOnlyFromALicenceWithCore()
        {
            WriteLicence(StoragePath, "a", "RALTAVIK Pro 8", "Shop only", "shop", new NGAppPermission(1));
            // The core permission is dated yesterday; together with the shop-only licence it still
            // leaves the customer name empty.
            WriteLicence(StoragePath, "b", "RALTAVIK Pro 8", "Expired", "core", new NGAppPermission(1, DateTime.Now.AddDays(-1)));

            var controller = LoadStorage(Salt);
            Assert.Equal(1, controller["shop"].CurrentValue);
            Assert.Equal("", controller.CustomerName);
        }
    }
}
