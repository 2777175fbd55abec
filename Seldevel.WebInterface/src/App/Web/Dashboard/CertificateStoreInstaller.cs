using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace App.Web.Dashboard
{
    /// <summary>
    /// Installs a PFX file into a Windows certificate store. Opening the store read-write needs
    /// admin rights for LocalMachine.
    /// </summary>
    public static class CertificateStoreInstaller
    {
        public static void InstallCertificate(string certPath, string certPassword, StoreName storeName, StoreLocation storeLocation)
        {
            X509Store store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadWrite);
            store.Add(new X509Certificate2(certPath, certPassword, X509KeyStorageFlags.PersistKeySet | (storeLocation == StoreLocation.LocalMachine ? X509KeyStorageFlags.MachineKeySet : X509KeyStorageFlags.UserKeySet)));
            store.Close();
        }
    }
}
